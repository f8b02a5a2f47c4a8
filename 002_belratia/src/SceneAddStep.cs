using System.Collections;
using System;
using UnityEngine;
using cslib;

/// <summary>
/// Loads a scene additively. The step finishes when the async load completes, not through
/// OnSceneLoaded.
/// </summary>
public class SceneAddStep : SceneStep
{
	public SceneAddStep(string scene_name, Action finish_action) : base(scene_name, finish_action){}
	
	protected override void OnQueue()
	{
		base.OnQueue();
		// Responses are suspended from the moment of queueing, not only while this step runs.
		Client.instance.SuspendResponse();
	}
	
	protected override void OnEnter()
	{
		base.OnEnter();
		
		//设置客户端进入后台通信模式
		//后台模式只保持必要的协议通信，而停止应用逻辑层的更新
		//从而在后台模式下可以最大限度的节省系统资源
		Client.instance.backgroudService = true;

		ScenesManager.instance.StartCoroutine(LoadAdditiveScene());
	}
	
	protected override void OnLeave()
	{
		base.OnLeave();

		// finishAction runs while responses are still suspended and background mode is still on.
		if(finishAction != null)
		{
			finishAction();
		}
		
		Client.instance.ResumeResponse();
		Client.instance.backgroudService = false;
	}

    private IEnumerator LoadAdditiveScene()
    {
        AsyncOperation async = Application.LoadLevelAdditiveAsync(sceneName);
        yield return async;
        finished = true;
    }
}
