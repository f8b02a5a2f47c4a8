using UnityEngine;
using elnovik;

public class SceneResManager : MonoBehaviour {

	public UnityEngine.Material[] matScene;
	public Texture[] texNormal;
	public Texture[] texWinter;

	public bool snow = false;
	private GameObject _fxScene;

	void OnEnable() {
		// Solar term indices above 15 count as winter.
		RefreshTextrue(SolarTermBase.index > 15);
		if (snow) {
			SetFx(SolarTermBase.index > 15);
		}
	}

	void OnDisable() {
		// Restores the normal textures on disable so the winter ones do not stay on the materials.
		RefreshTextrue(false);
	}

	/// <summary>
	/// 刷新纹理
	/// </summary>
	/// <param name="isWinter">是否进入冬天了</param>
	private void RefreshTextrue(bool isWinter) {
		if (matScene == null || texNormal == null || texWinter == null) {
			return;
		}

		Texture[] textrues = isWinter ? texWinter : texNormal;
        // Textures pair with materials by index, so both arrays must be non-empty and equally
        // long; otherwise nothing changes.
        if (matScene.Length < 1 || (textrues.Length < 1 || matScene.Length != textrues.Length)) {
			return;
		}

        for (int i = 0; i < matScene.Length; i++) {
			matScene[i].SetTexture("_MainTex", textrues[i]);
		}
    }

	/// <summary>
	/// 冬天可能触发雪花粒子
	/// </summary>
    private void SetFx(bool isWinter) {
		if (isWinter && Camera.main != null) {
			// Parented to the main camera and moved up 27 and forward 30 in its local space, so
			// the snow follows the view.
			_fxScene = NGUITools.AddChild(Camera.main.gameObject, Resources.Load("Fx/fxSnow") as GameObject);
			_fxScene.transform.Translate(new Vector3(0, 27, 30));
		}
	}
}
