using System;
using cslib;
using UnityEngine;

public class SceneStep : Step
{
	public string sceneName { get; set; }
	public Action finishAction { get; set; }
	
	public SceneStep(string scene_name, Action finish_action)
	{
		sceneName = scene_name;
		finishAction = finish_action;

		// On lack-level devices the shader cache is cleared every time a scene step is
		// constructed, including for steps that are never run.
		if (Client.DeviceLevel == DeviceLevel.lack)
		{
			Handheld.ClearShaderCache();
		}
	}


	public virtual void OnSceneLoaded() { }
}
