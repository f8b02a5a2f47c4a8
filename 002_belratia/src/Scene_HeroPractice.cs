using UnityEngine;

using belratia.client;
using elnovik;

public class Scene_HeroPractice : SceneBase {
    public UIWindow winHeroPracticeMain;
    public UIHeroChallenge winHeroChallenge;

    /// <summary>
    /// Field initializer: self refers to whatever AccountSet.Instance.self is when this component
    /// is created.
    /// </summary>
    ClientAccount self = AccountSet.Instance.self;

    GsPractice gsPractice { get { return Client.instance.gsPractice; } }

	// Use this for initialization
	void Start () {
        // The window is registered before StartScene. Responses stay suspended until
        // OnCameraInPlace resumes them.
        gsPractice.window = this;
        StartScene();
        Client.instance.SuspendResponse();
	}

    void OnCameraInPlace() { Client.instance.ResumeResponse(); }
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyUp(KeyCode.Escape)) { BackUI(); }
	}

    public override void BackUI() {
        // 重置挑战界面
        if (currentFocus == UIManager.instance.winStore) {
            currentFocus.Close();
            // Leaving the store resets the stage on the server.
            gsPractice.RequestOperate(OperationCode.C2SChallengeHero.Refresh);
        } else {
            Client.instance.RequestChangeState(GameState.Type.manor);
        }
    }

    /// <summary>
    /// sender must be a GameObject with a UIButton. The button is disabled to stop repeat taps and
    /// is not re-enabled here.
    /// </summary>
    public void StartChallenge(object sender) {
        GameObject go = sender as GameObject;

        if (self.challengeTimes > 0) {
            go.GetComponent<UIButton>().isEnabled = false;
            gsPractice.RequestOperate(OperationCode.C2SChallengeHero.Random);
        } else {
            UIMessage.instance.winHelp.Show("challenge", true);
        }
    }

    /// <summary>
    /// The prompt only informs. The buy flow runs either way, and Retry is sent only from its
    /// callback.
    /// </summary>
    public void RetryChallenge() {
        if (self.GetMaterial("Item_RetryPaper").num <= 0) {
            UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_FightAgain"));
        }
        UIMessage.instance.BuyItemIfNotEnough("Item_RetryPaper", 1, "RMB_RetryPaper", () => {
            gsPractice.RequestOperate(OperationCode.C2SChallengeHero.ReTry);
        });
    }

    public void OnClick_Start(GameObject sender) {
        gsPractice.RequestOperate(OperationCode.C2SChallengeHero.Start);

        // ===== 清空上次战斗标记 =====
        // challengeCone 和 ChallengeWin 共用战斗场景，为防止错误的"重试"功能
        ScenesManager.instance.lastBattleMission = null;
    }

    /// <summary>
    /// Money is checked on the client before the request is sent.
    /// </summary>
    public void ReSetChallenge() {
        if (self.money < self.challengeCostFlush) {
            UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NoMoney"));
            return;
        }
        gsPractice.RequestOperate(OperationCode.C2SChallengeHero.Reset);
    }

    /// <summary>
    /// The UI steps back first, then the cancel request is sent.
    /// </summary>
    public void OnClick_Giveup(object sender) {
        if (SceneBase.instance != null) { SceneBase.instance.BackUI(); }
        gsPractice.RequestOperate(OperationCode.C2SChallengeHero.Giveup);
    }
}
