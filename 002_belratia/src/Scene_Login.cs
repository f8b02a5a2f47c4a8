using System.Collections;

using UnityEngine;

using belratia.client;
using elnovik.excel;

/// <summary>
/// Login screen. Update re-reads the connection and login state every frame and rebuilds the
/// buttons to match.
/// </summary>
public class Scene_Login : SceneBase {
    public UIWindow winMain;
    public UIWindow winRelogin;
    public UIWindow winFeedBack;

    public UILabel labBtnStart;
    public UIButtonMessage mesBtnStart;
    public GameObject btnRelogin;
    public GameObject btnLogoff;
    public GameObject btnMember;
    public UILabel labPlayerName;

    GsLogin gsLogin { get { return Client.instance.gsLogin; } }

    // ======== enter game ========

	// Use this for initialization
	void Start () {
        // Set before StartScene so the main scene knows it is entered from login.
        Scene_Main.isBeginning = true;
        StartScene();
        Client.instance.JavaRequest_GcReady();
	}

    /// <summary>
    /// The main window opens before the first button state is applied, a frame later.
    /// </summary>
    protected override IEnumerator InitScene() {
        winMain.Open();
        yield return new WaitForEndOfFrame();
        ProcessConnect();
    }

    /// <summary>
    /// A deactivated first account blocks login. Otherwise the default account id is used. With no
    /// account, uint.MaxValue stands for an id no account has.
    /// </summary>
    void StartGame() {
        if (gsLogin.headList.Count > 0) {
            if (gsLogin.headList[0].accountState == elnovik.Account.AccountState.DeActivate) {
                UIMessage.instance.SendMes("DeActivate");
                return;
            }
            gsLogin.Login(((cslib.Account)gsLogin.defaultHead).id);
        } else {
            gsLogin.Login(uint.MaxValue);   // 不存的账号ID
        }
        
        // 登录过程禁用Login界面的按钮点击
        UIMessage.SetUIWidgets(btnRelogin, false);
        // Login buttons stay disabled from here. StartGame itself never re-enables them.
        UIMessage.SetUIWidgets(mesBtnStart.gameObject, false);
    }

    void Connect() {
        Client.instance.Connect();
    }

	// Update is called once per frame
	void Update () {
        if (_quitGame > 0f) { _quitGame -= Time.deltaTime; }
        ProcessConnect();
        ProcessInuput();
	}

    void ProcessConnect() {
        // Connected splits three ways: platform login pending (gcUserNumId null), account query
        // running, or ready. Other net states leave the screen unchanged.
        switch (Client.instance.NetState) {
            case PhotonClient.ClientState.Connecting:
                StateConnecting();
                break;
            case PhotonClient.ClientState.Connected:
                if (gsLogin.gcUserNumId == null) {
                    StateGcLogin();
                } else {
                    if (gsLogin.quering) {
                        StateQuering();
                    } else {
                        StateReady();
                    }
                }
                break;
            case PhotonClient.ClientState.Disconnected:
                StateDisconnected();
                break;
        }
    }

    void StateConnecting() {
        labPlayerName.text = UITextLib.Text("ui_Prompt_Connecting");
        mesBtnStart.gameObject.SetActive(false);
        btnRelogin.gameObject.SetActive(false);
        btnLogoff.gameObject.SetActive(false);
        btnMember.gameObject.SetActive(false);
    }

    void StateGcLogin() {
        labPlayerName.text = UITextLib.Text("ui_Prompt_GcLogin");
        mesBtnStart.gameObject.SetActive(false);
        btnRelogin.gameObject.SetActive(false);
        btnLogoff.gameObject.SetActive(false);
        btnMember.gameObject.SetActive(false);
    }
    void StateQuering() {
        labPlayerName.text = UITextLib.Text("ui_Prompt_QueringAccount");
        mesBtnStart.gameObject.SetActive(false);
        btnRelogin.gameObject.SetActive(false);
        btnLogoff.gameObject.SetActive(false);
        btnMember.gameObject.SetActive(false);
    }

    /// <summary>
    /// One button serves both start and reconnect, by switching functionName between StartGame and
    /// Connect.
    /// </summary>
    void StateReady() {
        if (gsLogin.headList.Count == 0) {    // 无账号
            labBtnStart.text = UITextLib.Text("ui_Bname_StartGame");
        } else {                            // 有账号
            labBtnStart.text = UITextLib.Text("ui_Prompt_ContinueGame");
            if (gsLogin.headList[0].accountState == elnovik.Account.AccountState.DeActivate) {
                labBtnStart.text = "DeActivate";
            }
        }
        labPlayerName.text = string.Empty;
        mesBtnStart.functionName = "StartGame";
        mesBtnStart.gameObject.SetActive(true);
        // Relogin is offered only in the Windows player.
        btnRelogin.gameObject.SetActive(Application.platform == RuntimePlatform.WindowsPlayer);
        btnLogoff.gameObject.SetActive(Client.instance.gcHasLogoff);
        btnMember.gameObject.SetActive(Client.instance.gcHasMember);
    }

    void StateDisconnected() {
        labPlayerName.text = UITextLib.Text("ui_Prompt_Disconnected");
        labBtnStart.text = UITextLib.Text("ui_Prompt_Connect");
        mesBtnStart.functionName = "Connect";
        mesBtnStart.gameObject.SetActive(true);
        btnRelogin.gameObject.SetActive(false);
        btnLogoff.gameObject.SetActive(false);
        btnMember.gameObject.SetActive(false);
    }

    /// <summary>
    /// Same 3-second double-press window as on the cover screen.
    /// </summary>
    float _quitGame;
    void ProcessInuput() {
        if (Input.GetKeyUp(KeyCode.Escape)) { BackUI(); }
    }

    /// <summary>
    /// From main: the platform exit dialog, or a double press to quit. From relogin: back to main,
    /// with buttons refreshed at once. Back is ignored on any other window.
    /// </summary>
    public override void BackUI() {
        if (currentFocus == winMain) {
            if (Client.instance.gcHasQuitConfirm) {
                Client.instance.JavaRequest_GcExit();
                return;
            }
            if (_quitGame > 0f) {
                Application.Quit();
            } else {
                UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_ExitGame"), 3f);
                _quitGame = 3f;
            }
            return;
        }
        if (currentFocus == winRelogin) {
            winMain.Open();
            ProcessConnect();
            return;
        }
    }

    public void OnClick_Logoff(object sender) {
        Client.instance.JavaRequest_GcLogoff();
    }
    public void OnClick_Member(object sender) {
        Client.instance.JavaRequest_GcMember();
    }
}
