// Plain stand-in for the FingerGestures plug-in (fingers, motion events, pinch and twist gestures) and its TBPinchZoom toolbox script: there is no touch screen, so nothing raises these events unless the host does.
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
	public class Finger
	{
		public int Index { get; set; }
		public Vector2 DeltaPosition { get; set; }
	}
}

public class FingerEvent
{
	public FingerGestures.Finger Finger { get; set; }
}

public enum FingerMotionPhase
{
	None,
	Started,
	Updated,
	Ended,
}

// Sent as OnFingerMove to the detector's object.
public class FingerMotionEvent : FingerEvent
{
	public FingerMotionPhase Phase { get; set; }
}

public class FingerMotionDetector : MonoBehaviour { }

public enum ContinuousGesturePhase
{
	None,
	Started,
	Updated,
	Ended,
}

public class ContinuousGesture
{
	public ContinuousGesturePhase Phase { get; set; }
}

// Sent as OnPinch: Delta is the change of the gap between the two fingers.
public class PinchGesture : ContinuousGesture
{
	public float Delta { get; set; }
}

// Sent as OnTwist: DeltaRotation is the change of angle, in degrees.
public class TwistGesture : ContinuousGesture
{
	public float DeltaRotation { get; set; }
}

public class TBPinchZoom : MonoBehaviour
{
	// How far the camera is zoomed in, in percent; no pinch, no zoom.
	public float ZoomAmount { get; set; }
}
