using UnityEngine;
using System.Collections;

/// <summary>
/// Loading screen of a scene change. SceneChangeStep sets ScenesManager.currentScene and opens
/// this window; opening loads that scene and, once it is loaded, reports it to
/// ScenesManager.OnSceneLoaded so the step can finish, and closes.
/// </summary>
public class UILoadingWindow : UIWindow
{
    public UISlider pbLoading;

    string _loadingScene;

    public override void Open()
    {
        base.Open();

        string sceneName = ScenesManager.instance.currentScene;
        // One load per scene change: opening again while that scene loads starts nothing new.
        if (_loadingScene == sceneName)
            return;
        _loadingScene = sceneName;
        // Runs on the scene manager, which survives the load, whatever state this window is in.
        ScenesManager.instance.StartCoroutine(LoadScene(sceneName));
    }

    IEnumerator LoadScene(string sceneName)
    {
        if (pbLoading != null)
            pbLoading.sliderValue = 0f;

        AsyncOperation async = Application.LoadLevelAsync(sceneName);
        // At least one frame passes, so the step that opened this window has entered before it
        // hears of the load.
        do
        {
            yield return null;
            if (pbLoading != null)
                pbLoading.sliderValue = async.progress;
        } while (!async.isDone);

        if (pbLoading != null)
            pbLoading.sliderValue = 1f;
        _loadingScene = null;
        ScenesManager.instance.OnSceneLoaded();
        OnSceneReady();
    }

    /// <summary>
    /// The screen goes with the load (nothing else closes the login one); UIBattleLoading stays.
    /// </summary>
    protected virtual void OnSceneReady()
    {
        Close();
    }
}
