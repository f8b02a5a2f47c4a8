using UnityEngine;
using elnovik;
using elnovik.excel;

[RequireComponent(typeof(SceneBase))]
public class SceneBaseRoot : MonoBehaviour {

	/// <summary>
	/// Set in Awake to this object's SceneBase; a later root overwrites it.
	/// </summary>
	public static SceneBase sceneBase;

	void Awake() {
		sceneBase = gameObject.GetComponent<SceneBase>();
	}

}
