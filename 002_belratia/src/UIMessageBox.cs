using UnityEngine;
using belratia.client;

public class UIMessageBox : UIWindow
{
    public UILabel lbMes;
	public UISprite ico;


	public void SendMes_MissionFinishReady(ClientMission mission)
	{
		lbMes.text = UITextLib.Text("ui_MessageBox_Title") + UITextLib.Text(mission.record.name);
		// Shown for 2 seconds.
		stayTime = 2.0f;
		Open();
	}

	public void SendMes_ActiveHeroMainSkill(ClientHero hero)
	{
		// Uses the skill in slot 3 of the hero's skill tree.
		lbMes.text = UITextLib.Text ("ui_Messagebox_ActiveSkill") + UITextLib.Text(hero.skillTree[3].Template.name);
		stayTime = 2.0f;
		Open();
	}
}
