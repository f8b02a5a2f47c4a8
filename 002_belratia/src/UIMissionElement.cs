using UnityEngine;
using elnovik;
using belratia.client;
using excel = elnovik.excel;

public class UIMissionElement : MonoBehaviour {
	public UICheckbox uiCheck;
    public UILabel labMissionName;
	public UISprite background;
	public UISprite icoFinishReady;
    public ClientMission mission { get; private set; }

	public GameObject objContent;
	
	ClientAccount account{
		get { return AccountSet.Instance.self; }
	}

    public void Refresh(ClientMission _mission)
    {
        mission = _mission;
		
		// A null mission hides the content and returns.
		objContent.SetActive(mission!=null);
		if(mission==null)
			return;
		
		// Title prefix: an index above 1000 gets type 03, the current mission type 01, any other
		// 02.
		string title = UITextLib.Text("ui_TaskType02");
		if(_mission.record.index > 1000){
			title = UITextLib.Text("ui_TaskType03");
		}else if( MissionHelper.Instance.current == _mission){
			title = UITextLib.Text("ui_TaskType01");
		}
		
        labMissionName.text = string.Format("{0}{1}", title, UITextLib.Text(mission.record.name));
		icoFinishReady.enabled = mission.finishReady;
    }

	/// <summary>
	/// Stage missions always go through troop selection, even when finish-ready. Others finish
	/// directly if ready, otherwise return to the main screen.
	/// </summary>
	void OnClick_Operate(){
		var factor = mission.record.completeFactor;
		switch(factor){
		case excel.Mission.CompleteFactor.WinStage:
			UIManager.instance.garrisonRoot.garrison = account.encounterGarrison;
			UIManager.instance.garrisonRoot.stageID = mission.record.completeFactorParams[0];
			UIManager.instance.garrisonRoot.confirmAction = ()=> OnConfirmOperate();
            UIManager.instance.garrisonRoot.Open();
			return;
		default:
			if(mission.finishReady){
				OnConfirmOperate();
			}
			else{
				//通过UI回到主界面
				SceneBase.instance.BackToMain();
			}
			break;
		}
	}

    void OnConfirmOperate()
    {
        Client.instance.gsMission.RequestOperate(mission);
    }

	public void SelectElement(){
		OnClick();
	}
	
    void OnClick()
    {
		// Does nothing without a scene instance. Otherwise it notifies the focus, highlights the
		// entry and checks the box.
		if(SceneBase.instance!=null){
			SceneBase.currentFocus.OnSelectElement(mission);
			UIMessage.SelectedShow(gameObject);
			uiCheck.isChecked = true;
		}
    }
	
	/// <summary>
	/// Green while checked, white otherwise.
	/// </summary>
	void OnActive(bool isChecked){
		if(isChecked) background.color = Color.green;
		else background.color = Color.white;
	}
}
