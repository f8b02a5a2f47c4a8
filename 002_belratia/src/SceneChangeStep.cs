using System;
using UnityEngine;
using cslib;

/// <summary>
/// Full scene switch behind a loading window. The step finishes only when OnSceneLoaded sees the
/// loaded level name match sceneName.
/// </summary>
public class SceneChangeStep : SceneStep
{
	//加载场景时展示的界面
	private UILoadingWindow loadingWindow;
	
	public SceneChangeStep(string scene_name, Action finish_action) : base(scene_name, finish_action){}
	
	protected override void OnQueue()
	{
		base.OnQueue();
		Client.instance.SuspendResponse();
	}
	
	protected override void OnEnter()
	{
		base.OnEnter();

		//设置客户端进入后台通信模式
		//后台模式只保持必要的协议通信，而停止应用逻辑层的更新
		//从而在后台模式下可以最大限度的节省系统资源
		Client.instance.backgroudService = true;

		//进入场景的特殊逻辑
		ScenesManager.instance.currentScene = sceneName;
		
		//区分进入的是战斗场景，还是非战斗场景
		if (sceneName == "Login")
		{
			// Login keeps whatever music is already playing.
			loadingWindow = ScenesManager.instance.winLoginLoading;
		}
		else if(sceneName == "BattleUI")
		{
			//设置背景音乐
			ScenesManager.instance.SetSceneMusic(ScenesManager.SceneMusicType.Battle);
			
			//打开战斗加载场景界面
			loadingWindow = ScenesManager.instance.winBattleLoading;
		}
		else
		{
			//设置背景音乐
			ScenesManager.instance.SetSceneMusic(ScenesManager.SceneMusicType.Normal);
			//打开加载场景界面
			loadingWindow = ScenesManager.instance.winLoading;
		}
	
		// Every branch assigns loadingWindow, so this relies on ScenesManager having all three
		// windows set.
		loadingWindow.Open();
	}

	protected override void OnLeave()
	{
		base.OnLeave();
		
		//获取场景基础组件，创建场景基础对象
		if( SceneBaseRoot.sceneBase != null)
			SceneBase.instance = SceneBaseRoot.sceneBase;

		//离开场景的特殊逻辑
		if(loadingWindow == ScenesManager.instance.winLoading)
			loadingWindow.Close();
		
		if(finishAction != null)
		{
			finishAction();
		}
		
		Client.instance.ResumeResponse();
		Client.instance.backgroudService = false;
	}
	
	public override void OnSceneLoaded()
	{
		// The name check ignores load callbacks for any other scene.
		if (Application.loadedLevelName == sceneName)
		{
			finished = true;
		}
	}
}
