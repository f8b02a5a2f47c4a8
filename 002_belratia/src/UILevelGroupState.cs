using UnityEngine;
using elnovik;

public class UILevelGroupState : MonoBehaviour {
    public UIFollowTarget follower;
    public UILabel labName;
    public UILabel labLv;
    public GameObject objBox;
    public UISprite[] stars;
	public UISprite icoGuide;
	public UISprite icoSweep;
    //任务组
    public ClientMissionGroup missionGroup;
    public LevelGroupElment uiGroupElment;
    
    /// <summary>
    /// The sweep window receives this group before it opens.
    /// </summary>
    void OpenSweepUI(){
    	UIManager.instance.winSweep.missionGroup = missionGroup;
    	UIManager.instance.winSweep.ShowWindow();
    }
    
    /// <summary>
    /// Sends the reward request and shows the reward window at once, then refreshes the group
    /// element. The current scene must be a Scene_Level.
    /// </summary>
    void AllStarReward(){
		string mgID = missionGroup.id;
		Client.instance.gsMission.RequestGroupReward(mgID);
		UIMissionGroupRewardWindow bwin;
        Scene_Level sceneRoot = (SceneBase.instance as Scene_Level);
        bwin = sceneRoot.winGrpReward;
        bwin.uiGroupElment = uiGroupElment;
        bwin.ShowResult(mgID);
		
		uiGroupElment.Refresh();
    }
}
