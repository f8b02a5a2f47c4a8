using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Base for scene controllers. It keeps the static current scene and window focus, and caches
/// windows loaded by name.
/// </summary>
public class SceneBase : MonoBehaviour {
    public static GameObject uiRoot;        // 与SceneRoot不同=它是GUIRoot(地表界面)和WinRoot(窗口层界面)的父类
    public static SceneBase instance;

    Dictionary<string, GameObject> winDict;

    public static UIWindow currentFocus { get; private set; }
    public static UIWindow lastFocus { get; private set; }

    /// <summary>
    /// May run again on the same scene, as Scene_Level.GoLevel does. The window cache is then
    /// cleared and unused assets unloaded before InitScene restarts.
    /// </summary>
    public void StartScene() {
        if (UIMessage.instance != null) { UIMessage.instance.Clear(); }
        instance = this;
        if (!this.enabled) { this.enabled = true; }    // 有时SceneBase脚本可能是被停用的，要重启
        if (!gameObject.activeSelf) { gameObject.SetActive(true); }

        if (winDict == null) {
            winDict = new Dictionary<string, GameObject>();
        } else {
            foreach (var cached in winDict.Values) {
                if (cached != null) { Destroy(cached); }
            }
            winDict.Clear();
            Resources.UnloadUnusedAssets();
        }
        StartCoroutine(InitScene());
    }

    /// <summary>
    /// Only one window holds focus, so focusing closes the current one. Refocusing the window
    /// already in lastFocus leaves lastFocus unchanged.
    /// </summary>
    public static void FocusWindow(UIWindow win) {
        if (currentFocus != null) { currentFocus.Close(); }
        if (lastFocus != win) { lastFocus = currentFocus; }
        currentFocus = win;
    }

    /// <summary>
    /// The first request loads "UI/&lt;scene&gt;/&lt;name&gt;" from Resources, adds it as a child
    /// and caches it. A missing prefab logs an error and returns null.
    /// </summary>
    public T QueryWindow<T>(string name) where T : Component {
        if (winDict.ContainsKey(name)) {
            var go = winDict[name];
            return go.GetComponent<T>();
        } else {
            var winPrefab = Resources.Load("UI/" + ScenesManager.instance.currentScene + "/" + name) as GameObject;
            if (winPrefab != null && gameObject != null) {
                GameObject go = NGUITools.AddChild(gameObject, winPrefab);
                winDict[name] = go;
                return go.GetComponent<T>();
            } else {
                Debug.LogError("Load UIWindow Error as: UI/" + ScenesManager.instance.currentScene + "/" + name);
                return default(T);
            }
        }
    }

    /// <summary>
    /// Default only waits for the end of the frame. Subclasses open their first window here.
    /// </summary>
    protected virtual IEnumerator InitScene() {
        yield return new WaitForEndOfFrame();
    }

    public virtual void BackUI() {
        return;
    }

    public virtual void BackToMain() {
        return;
    }

    public virtual void DealTutorial( string missionID,TutorialLib.DealType dealType ) {
        return;
    }
}
