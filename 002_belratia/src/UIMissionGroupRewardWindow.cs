using UnityEngine;
using System.Collections.Generic;
using elnovik;
using belratia.client;
using excel = elnovik.excel;

public class UIMissionGroupRewardWindow : UIWindow {
    public UIGrid grid;
    public GameObject itemPrefab;
    private string _missionGroupID;
    private string _rewardID;
    GridItemBuffer<RewardElement> itemBuffer = new GridItemBuffer<RewardElement>();

	public LevelGroupElment uiGroupElment;
    protected override void OnOpen()
    {
        // The reward id comes from the group's record, so _missionGroupID must be set before
        // opening.
        excel.MissionGroup miss = excel._ExcelSet.Instance.missionGroup.Items[_missionGroupID];
        if (miss == null) return;
        _rewardID = miss.RewardItemID;
        RefreshReward(_rewardID);
        // Server responses are held while the window is open and resumed in OnClosed.
        Client.instance.SuspendResponse(); 
    }

    protected override void OnClosed()
    {
        Client.instance.ResumeResponse();
        CamCtrl.instance.ResetCam(true); 
		if(uiGroupElment != null)
			uiGroupElment.Refresh();
    }
	
	public override void RefreshInfo(){
		RefreshReward(_rewardID);
	}
	
	void RefreshReward(string rewardPack){
		// One reward element is picked per parsed item.
		List<ResFactorItem> items = new List<ResFactorItem>();
        PackageHelper.Instance.Parse(rewardPack, items, null);
        
		itemBuffer.BeginFill(grid, itemPrefab);
		foreach (ResFactorItem element in items)
		{
            RewardElement uiElem = itemBuffer.Pick();
			uiElem.SetData(element, RewardElement.ShowType.reward);
		}
		itemBuffer.EndFill();
	}

	void OnClick(){
		SceneBase.instance.BackUI();
	}

    public void ShowResult(string grpID)
    {
        // Set before Open because OnOpen reads it.
        _missionGroupID = grpID;
        Open(true);
    }
}
