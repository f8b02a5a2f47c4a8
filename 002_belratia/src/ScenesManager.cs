using System;
using elnovik;
using UnityEngine;
using cslib;


/// <summary>
/// Survives scene loads and runs queued scene steps one after another from Update.
/// </summary>
public class ScenesManager : MonoBehaviour
{
    
	public string currentScene { get; set; }

    //用于记录最后一次战斗的任务ID，战斗后，摄像机移动到沙盘时用于计时
    public ClientMission lastBattleMission { get; set; }

    //音频源组件
    public AudioSource audioSource;

    //加载界面
    public UILoadingWindow winLoginLoading;
    public UILoadingWindow winLoading;
    public UIBattleLoading winBattleLoading;

	private StepDriver stepDriver = new StepDriver();

	public ScenesManager()
	{
		// instance is set in the constructor, so the last constructed manager wins.
		instance = this;
	}
	
	public static ScenesManager instance { get; private set; }

    public AudioClip musicNormal
    {
        // Each read calls Resources.Load again; nothing is cached.
        get { return Resources.Load("Music/Normal") as AudioClip; }
        private set { }
    }

    public AudioClip musicBattle
    {
        get { return Resources.Load("Music/Battle") as AudioClip; }
        private set { }
    }

    public AudioClip musicMain
    {
        get { return Resources.Load("Music/Main") as AudioClip; }
        private set { }
    }

    //音频IDS
    public enum SceneMusicType
    {
        None,
        //普通场景
        Normal,
        //主城
        Main,
        //战斗场景
        Battle
    }

    void Start()
	{
		currentScene = "Cover";
		DontDestroyOnLoad(this.transform.gameObject);
	}

	void Update()
	{
		stepDriver.Update(Time.deltaTime);
	} 
	
	public void ChangeSceneTo(string sceneName, Action action = null)
	{
		// A request is skipped only when the final queued step targets the same scene. A, then B,
		// then A queues three steps.
		var scene_step = stepDriver.final as SceneStep;
		if( scene_step == null || scene_step.sceneName != sceneName)
			stepDriver.Add(new SceneChangeStep(sceneName, action));
	}
	
	public void OnSceneLoaded()
	{
		// Only the running step is notified.
		var scene_step = stepDriver.current as SceneStep;
		if(scene_step != null)
			scene_step.OnSceneLoaded();
	}
	
	public void AddScene(string sceneName, Action addSceneAction)
	{
		// Additive steps are always queued, with no duplicate check.
		stepDriver.Add(new SceneAddStep(sceneName, addSceneAction));
	}


    public void SetSceneMusic(SceneMusicType type)
    {
        // None leaves the current clip in place, but it is still restarted below.
        switch (type)
        {
            case SceneMusicType.Normal:
                audioSource.clip = musicNormal;
                break;
            case SceneMusicType.Main:
                audioSource.clip = musicMain;
                break;
            case SceneMusicType.Battle:
                audioSource.clip = musicBattle;
                break;
        }

        // Volume is reset to 0.5 on every switch.
        audioSource.volume = 0.5f;
        // Plays unless the Mute option equals 1.
        if (ClientOption.GetOptinValue(ClientOption.OptionName.Mute) != 1)
            audioSource.Play();

        //切换背景音乐后，用ResoureceLoad加载的clip对象不再使用，调用UnloadUnusedAssets释放它们
        musicBattle = null;
        musicNormal = null;
        musicMain = null;
        Resources.UnloadUnusedAssets();
    }
}
