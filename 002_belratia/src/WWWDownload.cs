using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One WWW request run on an object of its own, kept across scene loads and destroyed when the
/// request ends.
/// </summary>
public class WWWDownload : MonoBehaviour
{
    public static WWWDownload New()
    {
        GameObject go = new GameObject("WWWDownload");
        DontDestroyOnLoad(go);
        return go.AddComponent<WWWDownload>();
    }

    /// <summary>
    /// Reports progress every frame while loading, then hands the request to onComplete, or to
    /// onFail when it ended with an error.
    /// </summary>
    public void Download(string url, DownloadOneComplete onComplete, Action<WWW> onProgress = null, DownloadOneFail onFail = null)
    {
        StartCoroutine(Load(url, onComplete, onProgress, onFail));
    }

    IEnumerator Load(string url, DownloadOneComplete onComplete, Action<WWW> onProgress, DownloadOneFail onFail)
    {
        WWW www = new WWW(url);
        while (!www.isDone)
        {
            if (onProgress != null)
            {
                onProgress(www);
            }
            yield return null;
        }
        if (!string.IsNullOrEmpty(www.error))
        {
            AppLog.ErrorFormat("Download {0}: {1}", url, www.error);
            if (onFail != null)
            {
                onFail(www);
            }
        }
        else if (onComplete != null)
        {
            onComplete(www);
        }
        Destroy(gameObject);
    }
}
