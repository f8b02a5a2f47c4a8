using UnityEngine;
using elnovik;
using cslib;
using excel = elnovik.excel;

public class UILevelSummary : UIWindow {
	public Scene_Level sceneRoot;
	public UILabel labTitle;
    public UISprite icoBossHero;
	public UILabel labStory;
	public UISprite icoHideLevel;
	public UISlider pbLevelProcess;
	public UILabel labLevelProcess;
	public UILabel labHideLevelTimes;
	public UIButton btStory;
	
	MissionFaction curFaction;
	int curPercent;
	
	public override void RefreshInfo(){
        // Percent drives the bar, e.g. 45 gives 0.45. At 100 or more the story button appears.
        curPercent = sceneRoot.GetCurLevelPercent();
        curFaction = sceneRoot.curLevel.faction;
        
		labTitle.text = UITextLib.Text(curFaction.record.name);
		
		labLevelProcess.text = string.Format("{0}%", curPercent);
		pbLevelProcess.sliderValue = 1f*curPercent/100;
        icoHideLevel.spriteName = curPercent >= 100 ? "ButtonHiddenMissonClose" : "ButtonHiddenMissonClose";
		
		btStory.gameObject.SetActive(curPercent >= 100);
	}
	
	protected override void OnOpen(){
		// Background text always shows. Main text is added when the current level is at least 100,
		// and branch text when the percent is at least 100.
		excel.MissionFaction faction = excel._ExcelSet.Instance.missionFaction.Items[sceneRoot.curLevel.factionID];
		if(faction!=null){
			labStory.text = UITextLib.Text(faction.background)+"\r\n";
			if(sceneRoot.GetCurLevel() >= 100) labStory.text += UITextLib.Text(faction.mainString)+"\r\n";
			if(sceneRoot.GetCurLevelPercent() >= 100) labStory.text += UITextLib.Text(faction.branchString)+"\r\n";
            icoBossHero.spriteName = faction.icon;
		}
	}
	
	void OnClick_ShowStory(){
		sceneRoot.BackUI();
		// The story number is the level index plus one; index 0 opens story 1.
		UIManager.instance.winStory.ShowStory(sceneRoot.curLevel.index+1);
	}
}
