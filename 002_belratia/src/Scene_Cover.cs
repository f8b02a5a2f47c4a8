using UnityEngine;

public class Scene_Cover : SceneBase {
    public UIWindow winCover;
    public UIWindow winUpdate;

    float _quitGame;

    // Use this for initialization
	void Start () {
        winCover.Open();        // 告诉UIManager该场景下的根窗口
        winUpdate.Open();
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyUp(KeyCode.Escape)) { OnKey_Escape(); }
        if (_quitGame > 0f) { _quitGame -= Time.deltaTime; }
	}

    /// <summary>
    /// Uses the platform exit dialog when it has one. Otherwise a second Escape within 3 seconds
    /// quits. The first press shows the prompt and starts the timer that Update counts down.
    /// </summary>
    void OnKey_Escape() {
        if (Client.instance.gcHasQuitConfirm) {
            Client.instance.JavaRequest_GcExit();
        } else {
            if (_quitGame > 0f) {
                Application.Quit();
            } else {
                UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_ExitGame"), 3f);
                _quitGame = 3f;
            }
        }
    }
}
