// Plain stand-in for the HUD Text add-on of NGUI (HUDText, UIFollowTarget): nothing is drawn.
using UnityEngine;

public class HUDText : MonoBehaviour
{
	// Shows obj (a text or a number) in color, for stayDuration seconds before it fades.
	public void Add(object obj, Color c, float stayDuration)
	{
	}
}

public class UIFollowTarget : MonoBehaviour
{
	// The world object the widget stays over; there is no screen to project to. Only the code sets it.
	[HideInInspector] public Transform target;
}
