using UnityEngine;

public class DebugObj : MonoBehaviour {
	void Start() {
		// Hidden whenever a Client instance exists, so it only shows when the scene runs without
		// the client.
		if (Client.instance != null) {
			gameObject.SetActive(false);
		}
	}
}
