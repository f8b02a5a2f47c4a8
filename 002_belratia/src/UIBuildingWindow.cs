using UnityEngine;
using elnovik;
using elnovik.excel;
using Building = elnovik.Building;


/// <summary>
/// Command panel for the selected building. Each refresh rebuilds its child windows from the
/// building's state and abilities.
/// </summary>
public class UIBuildingWindow : UIWindow
{
	public	UIWindow	command_Upgrade;
	public	UIWindow	command_SpeedUpable;
	
	public	UIWindow	command_Fell;
	public	UIWindow	command_Smelt;
	public	UIWindow	command_Farm;
	public	UIWindow	command_Produce;
	public	UIWindow	command_Recruit;
	public	UIWindow	command_Train;
	public	UIWindow	command_SummonHero;
	public	UIWindow	command_HeroPractice;
	public	UIWindow	command_PVP;
	public	UIWindow	command_MakeItem;
	public	UIWindow	command_CombinItem;
	public	UIWindow	command_Water;
	public	UIWindow	command_Combine;
	public	UIWindow	command_Move;
	
	public	UISprite	icoUp;
	
	
	public UIWindow winBg;
	public UIWindow winUp;
	public UIWindow winSell;
	public UIWindow winSpeedUp;
	public UIWindow winProduce;
	public UIWindow winRecruit;
	public UIWindow winTrain;
	public UIWindow winCombin;
	
	
	public UISprite			icoCombine;
	public UIWindow			winMove;
	
	ClientBuilding curBuilding;
	
	public UIMask uiMask;
	
	protected override void OnOpened ()
	{
		uiMask.enabled = true;
	}
	
	protected override void OnClosed ()
	{
		uiMask.enabled = false;
	}
	
	public override void RefreshInfo()
	{
		curBuilding = BuildingControler.currentSelected;
		if( curBuilding ==null)
			return;
		// Clear the children first so commands from an earlier selection do not stay open.
		if( winChilds > 0 ) CloseAllChildWindow();
		
		OpenChildWindow( winBg, false );
		
		// Move is offered only when the building's position is a key in buildCirclePosition, and
		// never for the castle.
		if( _ExcelSet.Instance.buildCirclePosition.Items.ContainsKey( curBuilding.position.ToString() ) && curBuilding.type != Building.Type.Castle )
			OpenChildWindow( command_Move, false );
		
		// The plain check decides whether the command appears. The icon uses IsUpgradeable(true),
		// the same check the upgrade panel uses to allow the request.
		if( curBuilding.IsUpgradeable() ){
			OpenChildWindow( command_Upgrade, false );
			if( curBuilding.IsUpgradeable(true) )
				icoUp.spriteName = "icoLvUp_Ok";
			else
				icoUp.spriteName = "icoLvUp_No";
		}
		
		if( curBuilding.IsCombineable(false) ){
			OpenChildWindow( command_Combine, false );
			if( curBuilding.IsCombineable(true) )
				icoCombine.spriteName = "ButtonAccept";
			else
				icoCombine.spriteName = "ButtonReject";
		}
			
	
		// Commands that depend on the state open after the common ones.
		switch( curBuilding.state )
		{
		case Building.State.READY:
			OpenCommand();
			break;
		case Building.State.BUILD:
			// A castle under construction gets the Water command instead of speed-up.
			if( curBuilding.IsSpeedUpable() && curBuilding.type != Building.Type.Castle )
				OpenChildWindow( command_SpeedUpable );
			if( curBuilding.type == Building.Type.Castle )
				OpenChildWindow( command_Water );
				
			break;
		case Building.State.WORK:
		case Building.State.ESTABLISHED:
			if( curBuilding.IsSpeedUpable() ) OpenChildWindow( command_SpeedUpable );
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Only the first matching ability opens its commands. For example, a building that can both
	/// produce and train shows only Produce.
	/// </summary>
	void OpenCommand()
	{
		if( curBuilding.IsProduceable() )
			OpenChildWindow( command_Produce );
		
		else if( curBuilding.IsTraingable() )
			OpenChildWindow( command_Train );
	
		else if( curBuilding.IsFarmable() )
			OpenChildWindow( command_Farm );

		else if( curBuilding.IsFellable() )
			OpenChildWindow( command_Fell );

		else if( curBuilding.IsSmeltable() )
			OpenChildWindow( command_Smelt );

		else if( curBuilding.IsHeroPlatform() )
		{
			OpenChildWindow( command_SummonHero );
			OpenChildWindow( command_HeroPractice );
			OpenChildWindow( command_PVP );
		}
		else if( curBuilding.IsRecruitable() )
			OpenChildWindow( command_Recruit );

		else if( curBuilding.IsDealWithItem())
		{
			OpenChildWindow( command_CombinItem );
			OpenChildWindow( command_MakeItem );
		}
	}
	void OpenProduceWindow()
	{
		CloseAllChildWindow();
		OpenChildWindow( winProduce, false );
	}
	
	void OpenTrainWindow()
	{
		CloseAllChildWindow();
		OpenChildWindow( winTrain, false );
	}
	
	void OpenSpeedupWindow()
	{
		CloseAllChildWindow();
		OpenChildWindow( winSpeedUp, false );
	}
	
	void OpenUpWindow()
	{
		CloseAllChildWindow();
		OpenChildWindow( winUp, false );
	}

	void OpenRecruitWindow()
	{
		CloseAllChildWindow();
		OpenChildWindow( winRecruit, false );
	}


	void OpenSellWindow()
	{
		CloseAllChildWindow();
		OpenChildWindow( winSell, false );
	}

	void GotoHeroPlatform()
	{
		ScenesManager.instance.ChangeSceneTo( "HeroPlatform", null );
	}
	
	void GotoHeroPractice()
	{
		// The level comes from the building's excel entry. Practice needs a level above 1;
		// otherwise a system notice is shown.
		if( _ExcelSet.Instance.building.Items[ curBuilding.excelID ].level > 1)
			Client.instance.RequestChangeState( GameState.Type.practice );
		else
			UIManager.instance.winDisSysterm.Show( UIDisSysterm.SysType.YanWu );
	}

	void GotoHeroTrain()
	{
		// Hero training needs a level above 2.
		if( _ExcelSet.Instance.building.Items[ curBuilding.excelID ].level > 2)
			ScenesManager.instance.ChangeSceneTo("HeroTrain", null );
        else
        {
            UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_HeroTrainLimit"));
        }
	}
	
	void OpenCombineWindow()
	{
		CloseAllChildWindow();
		OpenChildWindow( winCombin, false );
	}
	
	void OpenMoveWindow()
	{
		CloseAllChildWindow();
		OpenChildWindow( winMove, false );
	}
	
	void OpenPVPWindow()
	{
		Client.instance.RequestChangeState( GameState.Type.pvp );
	}
}
