using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using elnovik;

/// <summary>
/// Level map scene. The current level id is stored in ClientOption, and every level change restarts
/// the scene.
/// </summary>
public class Scene_Level : SceneBase {
    public UIMissionGroupRewardWindow winGrpReward;
    public UILevelMain winLevelMain;
    public UILevelGroup winLevelGp;
    public UIWindow winMission;

    public ClientAccount self { get { return AccountSet.Instance.self; } }
    public Level curLevel { get; private set; }
    public ClientMissionFaction nextFaction {
        get {
            // For example, CurLevelID 2 gives "Faction_Lv3". Returns null when the mission tree
            // has no such faction.
            string id = "Faction_Lv" + (ClientOption.GetOptinValue(ClientOption.OptionName.CurLevelID) + 1);
            if (!self.missionTree.factions.ContainsKey(id)) {
                return null;
            }
            return self.missionTree.factions[id] as ClientMissionFaction;
        }
    }

    // Use this for initialization
    void Start() {
        StartScene();
    }

    /// <summary>
    /// curLevel is reused across restarts. GreatInit replaces its map object, and the main window
    /// opens one frame later.
    /// </summary>
    protected override IEnumerator InitScene() {
        if (curLevel == null) { curLevel = new Level(); }
        curLevel.GreatInit(ClientOption.GetOptinValue(ClientOption.OptionName.CurLevelID));
        yield return new WaitForEndOfFrame();
        winLevelMain.Open();
    }

    // Update is called once per frame
    void Update() {
        // Escape is ignored while the mission chat window has focus.
        if (Input.GetKeyUp(KeyCode.Escape) && currentFocus != UIManager.instance.winMissionChat) { BackUI(); }
    }

    private MissionGroup _curGroup = null;
    /// <summary>
    /// Order matters. A selected group is cancelled first, then mission details return to the map,
    /// then the main window leaves the scene.
    /// </summary>
    public override void BackUI() {
        if (_curGroup != null) {    // 如果正在选地图中--》取消
            OnSelectLevelGroup(null);
            return;
        }

        if (currentFocus == UIManager.instance.winMission) {        // 如果正在关卡详情界面--》返回关卡地图
            winLevelMain.Open();
            return;
        }

        if (currentFocus == winLevelMain) {     // 如果正在主界面--》关闭
            Client.instance.RequestChangeState(GameState.Type.manor);
            return;
        }

        winLevelMain.Open();
    }

    public void GoLevel(int id) {
        ClientOption.SetOptinValue(ClientOption.OptionName.CurLevelID, id);
        StartScene();
    }

    public void OnSelectLevelGroup(LevelGroupElment uiGroup) {
        if (uiGroup != null) {
            _curGroup = uiGroup.mGroup;
            winLevelGp.uiGroupElment = uiGroup;
            winLevelGp.Open();
        } else {
            _curGroup = null;
            CamCtrl.instance.ResetCam(true);
            winLevelMain.Open();
        }
    }

    public MissionGroup GetMissionGroup(string groupID) {
        if (curLevel == null || curLevel.faction == null || curLevel.faction.groups[groupID] == null) { return null; }
        return curLevel.faction.groups[groupID];
    }

    /// <summary>
    /// Only ids 0 to 19 are recognised. Anything else returns 0, the same as level 0.
    /// </summary>
    public static int GetLevelID(string factionID) {
        for (int i = 0; i < 20; i++) {
            if ("Faction_Lv" + i == factionID) {
                return i;
            }
        }
        return 0;
    }

    #region ClientMission
    private void GoToNextLevel() {
        if (Next()) {
            int id = ClientOption.GetOptinValue(ClientOption.OptionName.CurLevelID) + 1;
            ClientOption.SetOptinValue(ClientOption.OptionName.CurLevelID, id);
            SceneBase.instance.StartScene();
        }
    }

    private void BackToLastLevel() {
        if (Back()) {
            int id = ClientOption.GetOptinValue(ClientOption.OptionName.CurLevelID) - 1;
            ClientOption.SetOptinValue(ClientOption.OptionName.CurLevelID, id);
            SceneBase.instance.StartScene();
        }
    }

    public bool Next() {
        if (nextFaction == null) { return false; }
        // A next level exists and is not locked.
        return !(nextFaction.state == Mission.State.Locked);
    }

    public bool Back() {
        // Level 0 has no previous level.
        if (curLevel.index < 1) { return false; }
        return true;
    }
    #endregion

    /// <summary>
    /// Each group scores up to 3 marks. For example, 4 groups with marks 3, 2, 0 and 1 give 6 of
    /// 12, which is 50.
    /// </summary>
    public int GetCurLevelPercent() {
        var groups = curLevel.obj.GetComponentsInChildren<LevelGroupElment>(true);
        var max = groups.Length * 3;
        float mark = 0;
        foreach (var item in groups) {
            mark += item.mark;
        }
        return (int)(mark / max * 100);
    }

    /// <summary>
    /// Percentage of completed groups, not a level number. For example, 3 of 4 completed gives 75.
    /// </summary>
    public int GetCurLevel() {
        var groups = curLevel.obj.GetComponentsInChildren<LevelGroupElment>(true);
        var max = groups.Length;
        float mark = 0;
        foreach (var item in groups) {
            mark += item.mGroup.state == Mission.State.Finished ? 1 : 0;
        }
        return (int)(mark / max * 100);
    }

	#region 新手指导 - 1.添加必要的方法
	public override void DealTutorial( string missionID,TutorialLib.DealType dealType ) {
		switch( dealType ) {
		case TutorialLib.DealType.LoadUI:
			break;
		}
	}
	#endregion

    public class Level {
        public int index;
        public MissionFaction faction;
        public GameObject obj;
        public string factionID;

        /// <summary>
        /// Sets factionID and index first, then destroys the previous map. If the prefab is
        /// missing, obj stays destroyed and faction keeps its old value.
        /// </summary>
        public void GreatInit(int id) {
            factionID = "Faction_Lv" + id;
            index = id;
            string name = "Level_" + id;
            if (obj != null) { UnityEngine.Object.DestroyObject(obj); }
            var prefab = PrefabManager.instance.Query("Level/" + name);
            if (prefab == null) { Debug.LogError("Lost Prefab :" + name); return; }
    
	        obj = UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
			// The faction must exist in the mission tree, or this lookup fails.
			faction = AccountSet.Instance.current.missionTree.factions["Faction_Lv"+ id];
        }
    }
}
