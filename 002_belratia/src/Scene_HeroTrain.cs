using UnityEngine;

using belratia.client;

public class Scene_HeroTrain : SceneBase {
    public UIWindow winHeroTrainMain;

    // Use this for initialization
	void Start () {
        // Responses are held from scene start until the camera is in place.
        StartScene();
        Client.instance.SuspendResponse();
	}

    void OnCameraInPlace() {
        winHeroTrainMain.Open();
        Client.instance.ResumeResponse();
    }
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyUp(KeyCode.Escape)) { BackUI(); }
	}

    public override void BackUI() {
        // Back from the main window leaves the scene. From any other window it brings the main
        // window back.
        if (currentFocus == winHeroTrainMain) {     // 主界面点返回，离开场景
            ScenesManager.instance.ChangeSceneTo("Main");
        } else {
            winHeroTrainMain.Open();            // 其他按退出就是唤出主窗口。
        }
    }
}
