using UnityEngine;
using System.Collections;

public class FxController : MonoBehaviour {

	/// <summary>
	/// Destroys this object stayTime seconds later; deactivating it first stops the coroutine.
	/// </summary>
	public void AutoDestroy(float stayTime) {
		StartCoroutine(DelayDestroy(stayTime));
	}

	private IEnumerator DelayDestroy(float time) {
		yield return new WaitForSeconds(time);
		NGUITools.Destroy(gameObject);
	}
}
