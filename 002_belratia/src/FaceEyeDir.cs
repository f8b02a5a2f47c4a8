using UnityEngine;

public class FaceEyeDir : MonoBehaviour {
	void LateUpdate() {
		if (Camera.main) {			
			Quaternion rotation = new Quaternion();
			// Copies the camera's forward direction instead of looking at the camera position, so
			// all such objects stay parallel.
			rotation.SetLookRotation(Camera.main.transform.forward);			
			transform.rotation = rotation;
		}
	}
}
