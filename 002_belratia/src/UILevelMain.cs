using UnityEngine;
using elnovik;
using belratia.client;
using cslib;
using excel = elnovik.excel;

public class UILevelMain : UIWindow {
	public UILabel labFactionName;
	public UILabel labAction;
	public UISlider sldAction;
	
	public GameObject btNext;
	public GameObject btBack;
	public GameObject btStory;
    public ClientMissionFaction nextFaction;
	public ClientAccount account;
	
	/// <summary>
	/// These subscriptions are removed in OnClosed. nextFaction is kept so the same object is
	/// unsubscribed later.
	/// </summary>
	protected override void OnOpen(){
		account = AccountSet.Instance.current;
		account.attributes.changedEvent += OnAccountChanged;
        nextFaction = (SceneBase.instance as Scene_Level).nextFaction;
        if (nextFaction != null) nextFaction.stateEvent += OnFactionStateChanged;
    }
	
	protected override void OnClosed(){
		account.attributes.changedEvent -= OnAccountChanged;
        if (nextFaction != null) nextFaction.stateEvent -= OnFactionStateChanged;
    }

    private void OnFactionStateChanged()
    {
        UpdateButtons();
    }

	private void UpdateButtons()
    {
        // Each button shows only where the level scene reports that the move is possible.
        btBack.SetActive((SceneBase.instance as Scene_Level).Back());
        btNext.SetActive((SceneBase.instance as Scene_Level).Next());
	}

	void OnAccountChanged(Attributes attributes, byte key, object oldValue, object newValue){
		// Only changes to action refresh the window.
		if(key==(byte)elnovik.Account.SyncKey.actionPower){
			RefreshInfo();
		}
	}

	protected override void OnOpened(){
		// When the current mission is ready to finish, the notice and the mission window appear
		// after opening.
		if(MissionHelper.Instance.current.finishReady){
			UIManager.instance.winMessageBox.SendMes_MissionFinishReady(MissionHelper.Instance.current);
			UIManager.instance.winMission.Show(MissionHelper.Instance.current);
		}
	}

    public override void RefreshInfo()
    {
		var account = AccountSet.Instance.self;
		var vip = excel._ExcelSet.Instance.vip.Items[ account.vip.ToString() ];
        labAction.text = string.Format("{0}/{1}", account.actionPower, vip.action);
        // 1f forces float division; 30 of 60 gives 0.5.
        sldAction.sliderValue = 1f*account.actionPower / vip.action;
		var curLevel = (SceneBase.instance as Scene_Level).curLevel;
		// The faction name and buttons wait until a level is set.
		if (curLevel == null) return;
		labFactionName.text = UITextLib.Text(curLevel.faction.record.name);
		UpdateButtons();
    }
	
	void OnClick_OpenActionMes(GameObject sender){
		UIMessage.SelectedShow(sender);
		UIManager.instance.winActionInfo.ShowMes(AccountSet.Instance.self.actionPower>0);
	}
}
