using UnityEngine;
using elnovik;

/// <summary>
/// Window listing the missions of one group and the lowest star rating among them.
/// </summary>
public class UILevelGroup : UIWindow {
    public LevelGroupElment uiGroupElment;
    public GameObject levelPrefab;
    public UIGrid levelGrid;
	public UISprite icoReward;
	public UIButton btnBox;
	public GameObject btnBoxParticleSystem;
    public UIMissionGroupRewardWindow winGrpReward;
    public UIDraggablePanel dragPanel;
    private const int FinishStar = 3;
    public UIStar[] stars;
    public int minStar = 0;
    public bool Finished
    {
        get { return minStar == FinishStar; }
    }

    private MissionGroup missionGroup;

	GridItemBuffer<UILevelElement> levelElementBuffer = new GridItemBuffer<UILevelElement>();

    public override void RefreshInfo()
    {
        if (uiGroupElment == null) return;
        missionGroup = uiGroupElment.mGroup;
		// The saved panel x is negated. A saved x above zero gives a negative distance, which
		// FocusToMIssion ignores.
		FocusToMIssion(-1.0f * ClientOption.GetLevelPanelDestance(uiGroupElment.GroupID));
        // Starts at the maximum and drops to the smallest RankStar; stars 3, 2, 3 give 2. An empty
        // group keeps 3 and counts as finished.
        minStar = FinishStar;
        ClientMission _mission = null;
		
		levelElementBuffer.BeginFill(levelGrid, levelPrefab);
		
        foreach (Mission mission in missionGroup.missions.Values)
        {
            _mission = mission as ClientMission;
            if (mission == null) continue;
			
			UILevelElement lvElm = levelElementBuffer.Pick();
			lvElm.Refresh(mission as ClientMission);
			lvElm.gpElment = uiGroupElment;
			lvElm.winLevelGroup = this;

            if (_mission.RankStar < minStar)
                minStar = _mission.RankStar;
        }
		
		levelElementBuffer.EndFill();
		
        // The first minStar group stars are filled and the rest show the background.
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].fg.enabled = (minStar > i);
            stars[i].bg.enabled = !stars[i].fg.enabled;
        }

		RefreshRewardButton();
    }

    void RefreshRewardButton(){
		NGUITools.SetActive(btnBox.gameObject, false);
		NGUITools.SetActive(icoReward.gameObject, false);
	}

    void OnClick()
    {
        SceneBase.instance.BackUI();
    }

    public void FocusToMIssion(float distance)
    {
        if(distance < 0) return;
        // Springs the panel to x = -distance.
        Vector3 v = new Vector3(-1 * distance, 0f, 0f);
        SpringPanel.Begin(dragPanel.gameObject, v, 6.28f);
    }

	void OnClickReward(){
		// Rewards can be claimed only when every mission has three stars.
		if(!Finished) return;
		
		string mgID = missionGroup.id;
        Client.instance.gsMission.RequestGroupReward(mgID);
        winGrpReward.uiGroupElment = uiGroupElment;
        winGrpReward.ShowResult(mgID);
	}
}
