using UnityEngine;
using System.Collections.ObjectModel;
using elnovik;
using belratia.client;
using excel = elnovik.excel;

/// <summary>
/// One level entry in a group grid. It shows a stage mission's hero, fight count, stars and
/// rewards, and opens troop selection on click.
/// </summary>
public class UILevelElement : MonoBehaviour {
    public UILabel labMissionName;
    public UILabel labMissionCount;
    public UISprite uiColorBg;
    public UISprite icoHero;
	public UISprite icoType;

    public ClientMission mission;
    public UISprite[] stars;
	public UIMessageWindow[] items;
	
	public UILabel labLevel;

	public LevelGroupElment gpElment;
    public UILevelGroup winLevelGroup;
	public UISprite icoMissionTarget;
	                                       
    public void Refresh(ClientMission _mission)
    {
        mission = _mission;
        // Only stage missions are drawn; any other mission returns and leaves the previous content
        // in place.
        if (mission == null || mission.record.completeFactor != excel.Mission.CompleteFactor.WinStage) return;
        
        string stageId = mission.record.completeFactorParams[0];
        // completeFactorParams[0] is the stage id. The stage's first hero supplies the name, icon,
        // colour and level.
        string heroID = excel._ExcelSet.Instance.stage.Items[stageId].heroes[0];
		
		// Re-enabled here because OnClick disables it once troop selection opens.
		if(!collider.enabled) collider.enabled = true;
        
        string missionId = MissionHelper.Instance.current.record.completeFactorParams[0];
        
		// Compares this mission's id with the first param of the current mission.
		icoMissionTarget.enabled = (mission.id == missionId);
		
        labMissionName.text = ClientHero.GetHeroName(heroID);
        // e.g. "2/5": fights used out of the maximum.
        labMissionCount.text = mission.FightCount.ToString() + "/" + mission.record.maxFightCount.ToString();
        icoHero.spriteName = ClientHero.GetHeroRes(heroID);
        uiColorBg.color = ClientHero.UIColor(heroID);
        labLevel.text = ClientHero.GetHeroLevel(heroID).ToString();

		// A mission in state none is shown as locked: unknown name, lock card and grey background.
		// The type icon and stars are hidden below.
		if(mission.state == Mission.State.Locked){
			labMissionName.text = "???";
			icoHero.spriteName = "BgCardLock";
			uiColorBg.color = Color.gray;
		}
		
		// Runs after the sprite may have been swapped for the lock card.
		icoHero.MakePixelPerfect();
		
		icoType.spriteName = TypeIcoEx(mission);
		icoType.enabled = (mission.state!=Mission.State.Locked);

        //显示评价星级
        int starCount = mission.RankStar;
        for (int i = 0; i < stars.Length; i++ )
        {
			stars[i].enabled = mission.state!=Mission.State.Locked;
            if(i<starCount){
                stars[i].spriteName = "IcoStar1-fg";
            }
            else{
                stars[i].spriteName = "IcoStar1-bg";
            }
        }

        //显示物品
        string rewardID = (string)excel._ExcelSet.Instance.stage.Items[stageId].rewardPack;
        ReadOnlyCollection<excel.MaterialGroup.Item> roItems =
            excel._ExcelSet.Instance.materialGroup.Items[rewardID].slots;
        // Slots map by index onto the item widgets, and slots beyond items.Length are ignored.
        // Empty, "null" or unknown materials skip the slot without opening it.
        for (int i = 0; i < items.Length; i++)
        {
            if (roItems.Count > i)
            {
                if (roItems[i].material == "null" || string.IsNullOrEmpty(roItems[i].material)) continue;

                bool exist = excel._ExcelSet.Instance.material.Items.ContainsKey(roItems[i].material);
                if (!exist){ AppLog.DebugFormat("material id:{0} not exist!!", roItems[i].material); continue;}

                excel.Material lab = excel._ExcelSet.Instance.material.Items[roItems[i].material];
                items[i].icoMes.spriteName = lab.icon;
                items[i].labMes.text = UITextLib.Text(lab.name);
                items[i].Open();
            }
        }
    }

    /// <summary>
    /// The checks run in order: action power, fight limit, then whether troop selection is already
    /// open. Any failure returns with the collider still enabled.
    /// </summary>
    void OnClick()
    {
        UIMessage.SelectedShow(gameObject);
        
        // The scroll position is saved before the checks, so it is kept even when the click is
        // refused.
        ClientOption.SetLevelPanelDestance(gpElment.GroupID, winLevelGroup.dragPanel.transform.localPosition.x);
    	
		excel.Stage stage = excel._ExcelSet.Instance.stage.Items[mission.record.completeFactorParams[0]];
		if(AccountSet.Instance.self.actionPower < stage.actionPower){
			UIManager.instance.winActionInfo.ShowMes(false);
			return;
		}
		if(mission.FightCount>=mission.record.maxFightCount){
			UIMessage.instance.SendMes(UITextLib.Text("ui_ReachedMaxFightCount"));
			return;
		}
		
		if(UIManager.instance.garrisonRoot.state != UIWindow.State.Closed) return;
		
        if (mission != null && mission.state != Mission.State.Locked && mission.record.completeFactor == excel.Mission.CompleteFactor.WinStage)
        {
        	UIManager.instance.garrisonRoot.garrison = mission.owner.encounterGarrison;
        	UIManager.instance.garrisonRoot.stageID = mission.record.completeFactorParams[0];
        	// Confirming troop selection sends the operate request for this mission.
        	UIManager.instance.garrisonRoot.confirmAction = ()=>{ OnConfirmOperate(); };
   			UIManager.instance.garrisonRoot.Open();
			
			ScenesManager.instance.lastBattleMission = mission;
            
			// Blocks repeat clicks; Refresh turns it back on.
			if(collider.enabled) collider.enabled = false;
        }
    }

    void OnConfirmOperate()
    {
        Client.instance.gsMission.RequestOperate(mission);
    }
    
    /// <summary>
    /// Icon chosen by the stage's action power: 1, 2, or any other value.
    /// </summary>
    public static string TypeIcoEx(Mission mission){
    	
    	excel.Stage stage = excel._ExcelSet.Instance.stage.Items[mission.record.completeFactorParams[0]];
    	if (stage.actionPower == 1) return "Ico_BattleType2";
		else if (stage.actionPower == 2) return "Ico_BattleType1";
        else return "Ico_BattleType3";
    }

    public static string TypeIcoHero(Mission mission)
    {
		excel.Stage stage = excel._ExcelSet.Instance.stage.Items[mission.record.completeFactorParams[0]];
		if (stage.actionPower == 1) return "Ico_BattleType2";
		else if (stage.actionPower == 2) return "Ico_BattleType1";
		else return "Ico_BattleType3";
    }

    /// <summary>
    /// Icon chosen by completion factor; stage missions are split further by stage type.
    /// </summary>
    public static string TypeIco(Mission mission)
    {
        switch (mission.record.completeFactor)
        {
            case excel.Mission.CompleteFactor.WinStage:
				excel.Stage stage = excel._ExcelSet.Instance.stage.Items[mission.record.completeFactorParams[0]];
			    if (stage.type == StageType.normal) return "Ico_BattleType1";
			    else if (stage.type == StageType.elite) return "Ico_BattleType2";
				else return "Ico_BattleType3";
            case excel.Mission.CompleteFactor.HaveHero:
				return "btMissionHero";
            case excel.Mission.CompleteFactor.HaveMaterial:
				return "btMissionItem";
			  case excel.Mission.CompleteFactor.March:
				  return "btMissionMarch";
            default :
				return "btMissionReach";
        }
    }
}
