using UnityEngine;

public class Scene_HeroPlatform : SceneBase {
    public UIHeroPlatFormMain winHeroPlatForm;
    public Transform heroPos;
    public GameObject fxPos;

	// Use this for initialization
	void Start () {
        StartScene();
	}
	
	void OnCameraInPlace() {
        winHeroPlatForm.Open();
	}

	// Update is called once per frame
	void Update () {
        if (Input.GetKeyUp(KeyCode.Escape)) { BackUI(); }
	}

    /// <summary>
    /// Order matters. The delete-hero list is checked first. Any other focused window then returns
    /// to the platform main window, and the base page leaves the scene.
    /// </summary>
    public override void BackUI() {
        if (winHeroPlatForm.winDelHero.winDelHeroList.state == UIWindow.State.Opened) {
            winHeroPlatForm.winDelHero.RefreshInfo();
        } else if (currentFocus != winHeroPlatForm) {
            currentFocus.Close();
            winHeroPlatForm.Open();
        } else if (winHeroPlatForm.winBase.state == UIWindow.State.Opened) {
            // 当处于 BasePage 继续返回就是切换场景
            ScenesManager.instance.ChangeSceneTo("Main");
        } else {
            winHeroPlatForm.RefreshInfo();
        }
    }
}
