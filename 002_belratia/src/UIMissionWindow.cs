using UnityEngine;
using System.Collections.Generic;
using belratia.client;
using elnovik;
using elnovik.excel;
using Building = elnovik.Building;

/// <summary>
/// The button either claims a finished mission's reward or closes and sends the player to the
/// screen where the goal is done.
/// </summary>
public class UIMissionWindow : UIWindow {

	
	public UIGrid targetGrid;
	
	public UIGrid rewardGrid;
	
	public GameObject pbmisTarget;
	
	public GameObject pbmisReward;
	
	public UILabel labMissionName;
	
	public UILabel labMissionDesc;
	
	public UISprite icoHero;
	
	public UILabel labButton;
	
	public UISprite icoFinished;
	
	public UISprite bgButton;
	
	private ClientMission _mission = null;
	
	GridItemBuffer<RewardElement> targetBuffer = new GridItemBuffer<RewardElement>();
	GridItemBuffer<RewardElement> rewardBuffer = new GridItemBuffer<RewardElement>();
	
	ClientAccount self {get { return AccountSet.Instance.self; }}
	
	/// <summary>
	/// _mission is set before Open. RefreshInfo falls back to the current mission only when it is
	/// null.
	/// </summary>
	public void Show(ClientMission mission)
	{
		_mission = mission;
		Open();
	}
	
	#region  <--------------------- 界面控制 ---------------------> 
	
	protected override void OnOpen()
	{
		self.missionEvent += OnMissionEvent;
	}
	
	/// <summary>
	/// Clearing _mission makes a later Open without Show show the current mission.
	/// </summary>
	protected override void OnClosed()
	{
		_mission = null;
		self.missionEvent -= OnMissionEvent;
	}
	
	
	
	public override void RefreshInfo()
	{
		if( _mission == null )
		{
			_mission = MissionHelper.Instance.current;
		}
		
		labMissionName.text = UITextLib.Text( _mission.record.name );
		// The portrait texture is the same for every mission.
		ClientHero.GetHeroTexture("Hero_ZuoCi", icoHero);
		icoHero.enabled = ! _mission.finishReady;
		icoFinished.enabled = _mission.finishReady;
		
		if( _mission.finishReady )
		{
			labMissionDesc.text = string.Empty;
			labButton.text = UITextLib.Text("ui_Prompt_Mission_Finish");
			bgButton.color = Color.green;	
		}
		else
		{
			labMissionDesc.text = UITextLib.Text( _mission.record.description );
			labButton.text = UITextLib.Text("ui_Prompt_Mission_Start");
			bgButton.color = Color.white;	
		}
		
		// A finished mission always shows the button. An unfinished one can be started from here
		// only if it is the current mission.
		if( _mission.finishReady )
		{
			labButton.gameObject.SetActive(true);
			bgButton.gameObject.SetActive(true);
		}
		else
		{
			labButton.gameObject.SetActive( _mission == MissionHelper.Instance.current );
			bgButton.gameObject.SetActive( _mission == MissionHelper.Instance.current );
		}
		
		
		targetBuffer.BeginFill( targetGrid, pbmisTarget );
		foreach( ResFactorItem item in _mission.factorItems )
		{
			RewardElement element = targetBuffer.Pick();
			
			element.SetData( item, RewardElement.ShowType.require );
		}
		targetBuffer.EndFill();
		
		
		
		// Without a reward pack the reward grid is emptied.
		if( _mission.record.rewardPack == null )
		{
			rewardBuffer.BeginFill( rewardGrid, pbmisReward );
			rewardBuffer.EndFill();
			return;
		}
		
		List<ResFactorItem> rewardItems = new List<ResFactorItem>();
		PackageHelper.Instance.Parse( _mission.record.rewardPack, rewardItems, null );
		
		rewardBuffer.BeginFill( rewardGrid, pbmisReward );
		foreach( ResFactorItem item in rewardItems )
		{
			RewardElement element = rewardBuffer.Pick();
			
			element.SetData( item, RewardElement.ShowType.reward );
		}
		rewardBuffer.EndFill();
	}
	
	#endregion
	
	#region  <--------------------- 事件处理 ---------------------> 
	/// <summary>
	/// finishReady takes priority. The claim request leaves the window open, and the Completed
	/// event closes it. Every other branch closes the window first, then routes by completeFactor.
	/// </summary>
	void OnClick_Operate( GameObject sender )
	{
		if( _mission == null )
			return;
		
		if( _mission.finishReady )
		{
			Client.instance.gsMission.RequestOperate( _mission );
		}
		else if ( _mission.record.completeFactor == elnovik.excel.Mission.CompleteFactor.ExpectMission )		// 前往关卡战场..
		{
			Close ();
			if (ScenesManager.instance.currentScene == "Main" )
			{
				// The first parameter is a mission id looked up in the current account's tree. Its
				// group's faction decides the level stored in CurLevelID before the scene change.
				// Outside Main this branch only closes the window.
				string missionID = _mission.record.completeFactorParams[0];
				ClientMission clientMission = (ClientMission)AccountSet.Instance.current.missionTree.missions[missionID];
				ClientOption.SetOptinValue(ClientOption.OptionName.CurLevelID, Scene_Level.GetLevelID( clientMission.group.faction.id ));
				Client.instance.RequestChangeState( GameState.Type.mission );
			}
		}
		else if ( _mission.record.completeFactor == elnovik.excel.Mission.CompleteFactor.OpenOrdnance )  // 打开兵工厂
		{
			Close ();
			if (ScenesManager.instance.currentScene == "Main" )
			{
				Scene_Main s = SceneBase.instance as Scene_Main;
				s.LookAtBuiliding( Building.Type.ORDNANCE );
			}
			else
			{
				// The flag is static, so it survives the switch to the main scene.
				Scene_Main.goOrdnance = true;
				Client.instance.RequestChangeState( GameState.Type.manor );
			}
		}
		else if ( _mission.record.completeFactor == elnovik.excel.Mission.CompleteFactor.FillHeroPosition )   // 布阵
		{
			Close ();
			if (ScenesManager.instance.currentScene == "Main" )
			{
				Scene_Main s = SceneBase.instance as Scene_Main;
				s.LookAtBuiliding( Building.Type.Hero );
			}
			else
			{
				Client.instance.RequestChangeState( GameState.Type.manor );
			}
		}
		else if ( _mission.record.completeFactor == elnovik.excel.Mission.CompleteFactor.HaveHero )  // 获得英雄
		{
			Close ();
			if (ScenesManager.instance.currentScene == "Main" )
			{
				Scene_Main s = SceneBase.instance as Scene_Main;
				s.LookAtBuiliding( Building.Type.Hero );
			}
			else
			{
				Client.instance.RequestChangeState( GameState.Type.manor );
			}
		}
		else if ( _mission.record.completeFactor == elnovik.excel.Mission.CompleteFactor.AddFriend )  // 添加好友
		{
			Close ();
			UIManager.instance.winNewSystem.Show(UINewSystemWindow.SystemType.Friend);
		}
		else if ( _mission.record.completeFactor == elnovik.excel.Mission.CompleteFactor.OpenFriend )  // 打开好友界面
		{
			Close ();
			UIManager.instance.winFriend.Open();
		}
		else if ( _mission.record.completeFactor == elnovik.excel.Mission.CompleteFactor.OpenShop )  // 打开商店
		{
			Close();
			UIManager.instance.winStore.Open();
		}
		else if ( _mission.record.completeFactor == elnovik.excel.Mission.CompleteFactor.AddAchievements )
		{
			Close();
		}
		else
		{
			Close();
			if (ScenesManager.instance.currentScene == "Main" )
			{
				SceneBase.instance.DealTutorial(_mission.id, TutorialLib.DealType.MissionGuide);
			}
			else
			{
				Client.instance.RequestChangeState( GameState.Type.manor );
			}
		}
	}
	
	/// <summary>
	/// Reacts to any mission reaching Completed, not only the one shown.
	/// </summary>
	void OnMissionEvent( ClientAccount account, elnovik.Mission mission )
	{
		if( mission.state == elnovik.Mission.State.Finished )
		{
			Close();
			if( _mission.finishReady )
			{
				TutorialLib.instance.StartMissionChat(_mission.id, "finished");
				// Each pair of branch task ids opens the same story, 1 to 5. Other ids open none.
				if(_mission.id == "Branch_Task590" || _mission.id == "Branch_Task640")
				{	
					UIManager.instance.winStory.ShowStory( 1 );	
				}
				else if(_mission.id == "Branch_Task600" || _mission.id == "Branch_Task650")
				{
					UIManager.instance.winStory.ShowStory( 2 );	
				}
				else if(_mission.id == "Branch_Task610" || _mission.id == "Branch_Task660")
				{
					UIManager.instance.winStory.ShowStory( 3 );	
				}
				else if(_mission.id == "Branch_Task620" || _mission.id == "Branch_Task670")
				{
					UIManager.instance.winStory.ShowStory( 4 );	
				}
				else if(_mission.id == "Branch_Task630" || _mission.id == "Branch_Task680")
				{
					UIManager.instance.winStory.ShowStory( 5 );	
				}
			}
		}
	}
	#endregion
}
