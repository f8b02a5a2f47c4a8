using UnityEngine;
using System.Timers;

/// <summary>
/// Upgrade panel for the selected building. It lists the next level's costs and marks each unmet
/// need in red.
/// </summary>
public class UIBuildingUpWindow : UIWindow {
	public UISprite icoBd;
	public UILabel labName;
	public UILabel labDesc;
	public UILabel labLv;
	public UIButton btUp;
	public UILabel labReqMoney;
	public UILabel labReqWood;
	public UILabel labReqLv;
	
	elnovik.excel.Building _upBuilding;
	string _upId;
	/// <summary>
	/// This only works while a building is selected, since both properties read currentSelected.
	/// </summary>
	ClientAccount account { get { return BuildingControler.currentSelected.owner; } }
	ClientBuilding building{ get { return BuildingControler.currentSelected; } }
	bool _upable;
	
	public override void RefreshInfo()
	{
		if( building == null )
		{
			Close();
			return;
		}
		
		// Only the first level-up target is used, so the template must list at least one.
		_upId = building.template.levelupBuildings[0];
		_upBuilding = ClientBuilding.GetTemplateByID(_upId);
		// This result is cached here. OnClick relies on it, so a change in resources only counts
		// after the next RefreshInfo.
		_upable = building.IsUpgradeable( true );
		
		labName.text = UITextLib.Text( _upBuilding.name );
		labDesc.text = UITextLib.Text( _upBuilding.description );
		icoBd.spriteName = _upBuilding.unityPrefab;
		icoBd.MakePixelPerfect();

		labLv.text = "Lv." + _upBuilding.level;
		labReqLv.text = _upBuilding.requireLevel.ToString();
		// Red marks an unmet need. The same three checks pick the prompt in OnClick.
		if( account.level < _upBuilding.requireLevel )
			UITextLib.MarkText( labReqLv, UITextLib.MarkType.Red );
		else
			UITextLib.MarkText( labReqLv, UITextLib.MarkType.White );
		labReqMoney.text = _upBuilding.buildMoney.ToString();
		if( account.money < _upBuilding.buildMoney )
			UITextLib.MarkText( labReqMoney, UITextLib.MarkType.Red );
		else
			UITextLib.MarkText( labReqMoney, UITextLib.MarkType.White );
		labReqWood.text = _upBuilding.buildWood.ToString();	
		if( account.wood < _upBuilding.buildWood )
			UITextLib.MarkText( labReqWood, UITextLib.MarkType.Red );
		else
			UITextLib.MarkText( labReqWood, UITextLib.MarkType.White );
	}
	
	void OnClick()
	{
		if( _upable && building != null ) 
		{
			building.RequestUpgrade( _upId );
		}
		else
		{
			// Checks run in the order level, money, wood, and only the first unmet one is
			// reported. If all three are met, no message is shown.
			if( account.level < _upBuilding.requireLevel )
				UIMessage.instance.SendMes( UITextLib.Text( "ui_Prompt_NoLv" ) );
			else if( account.money < _upBuilding.buildMoney )
				UIMessage.instance.SendMes( UITextLib.Text( "ui_Prompt_NoMoney" ) );
			else if( account.wood < _upBuilding.buildWood )
				UIMessage.instance.SendMes( UITextLib.Text( "ui_Prompt_NoWood" ) );
		}	
	}
}
