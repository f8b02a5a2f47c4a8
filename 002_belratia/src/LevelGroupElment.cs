using UnityEngine;
using elnovik;
using belratia.client;

/// <summary>
/// A mission group on the level map, named by GroupID. It shows the group's lowest star rating in
/// its state label and opens the group when tapped.
/// </summary>
public class LevelGroupElment : MonoBehaviour
{
    const int FinishStar = 3;

    public string GroupID;
    public UILevelGroupState groupState;

    /// <summary>
    /// The group of the current level with GroupID, or null when that level has none.
    /// </summary>
    public MissionGroup mGroup
    {
        get
        {
            Scene_Level scene = SceneBase.instance as Scene_Level;
            if (scene == null || scene.curLevel == null || scene.curLevel.faction == null)
                return null;
            if (!scene.curLevel.faction.groups.ContainsKey(GroupID))
                return null;
            return scene.curLevel.faction.groups[GroupID];
        }
    }

    /// <summary>
    /// The lowest star rating among the group's missions, 0 to 3. A group with no missions counts
    /// as 3, as in UILevelGroup; a missing group as 0.
    /// </summary>
    public int mark
    {
        get
        {
            MissionGroup group = mGroup;
            if (group == null)
                return 0;
            int minStar = FinishStar;
            foreach (Mission mission in group.missions.Values)
            {
                if (mission.RankStar < minStar)
                    minStar = mission.RankStar;
            }
            return minStar;
        }
    }

    void Start()
    {
        Refresh();
    }

    public void Refresh()
    {
        MissionGroup group = mGroup;
        if (groupState == null || group == null)
            return;

        groupState.missionGroup = group as ClientMissionGroup;
        groupState.uiGroupElment = this;
        if (groupState.follower != null)
            groupState.follower.target = transform;
        groupState.labName.text = UITextLib.Text(group.record.name);

        int star = mark;
        if (groupState.stars != null)
        {
            for (int i = 0; i < groupState.stars.Length; i++)
                groupState.stars[i].spriteName = i < star ? "IcoStar1-fg" : "IcoStar1-bg";
        }
        // The all-star box is offered once every mission has three stars.
        groupState.objBox.SetActive(star == FinishStar);
        // The guide mark sits on the group of the current mission.
        ClientMission current = MissionHelper.Instance.current;
        groupState.icoGuide.enabled = current != null && current.group == group;
    }

    void OnClick()
    {
        Scene_Level scene = SceneBase.instance as Scene_Level;
        if (scene != null && mGroup != null)
            scene.OnSelectLevelGroup(this);
    }
}
