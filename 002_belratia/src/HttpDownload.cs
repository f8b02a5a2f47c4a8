using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using UnityEngine;

/// <summary>
/// Downloads one url into a local file over HTTP, on a thread of its own. Once the size is known
/// the before callback decides: the body is fetched only after ContinueDownload. The callbacks run
/// in Update, on the engine's thread; the object is destroyed when the download completes or fails.
/// </summary>
public class HttpDownload : MonoBehaviour
{
    enum Stage { Requesting, Sized, Waiting, Loading, Completed, Failed }

    public string Url { get; private set; }
    public string LocalFile { get; private set; }
    public long ContentLength { get; private set; }
    public string ErrorMessage { get; private set; }

    /// <summary>
    /// The share of the body written so far, from 0 to 1; 0 while the size is unknown.
    /// </summary>
    public float Progress
    {
        get { return ContentLength > 0 ? (float)Interlocked.Read(ref _received) / ContentLength : 0f; }
    }

    Action<HttpDownload> _onBefore;
    Action<HttpDownload> _onComplete;
    Action<HttpDownload> _onUpdate;
    Action<HttpDownload> _onFailed;
    volatile Stage _stage;
    long _received;
    readonly ManualResetEvent _continue = new ManualResetEvent(false);

    public static HttpDownload New()
    {
        GameObject go = new GameObject("HttpDownload");
        DontDestroyOnLoad(go);
        return go.AddComponent<HttpDownload>();
    }

    public void DownLoad(string url, string localFile, Action<HttpDownload> onBefore, Action<HttpDownload> onComplete,
        Action<HttpDownload> onUpdate, Action<HttpDownload> onFailed)
    {
        Url = url;
        LocalFile = localFile;
        _onBefore = onBefore;
        _onComplete = onComplete;
        _onUpdate = onUpdate;
        _onFailed = onFailed;
        _stage = Stage.Requesting;
        Thread thread = new Thread(Run);
        thread.IsBackground = true;
        thread.Start();
    }

    /// <summary>
    /// Lets the body be fetched after the before callback.
    /// </summary>
    public void ContinueDownload()
    {
        _continue.Set();
    }

    void Run()
    {
        try
        {
            using (HttpClient client = new HttpClient())
            using (HttpResponseMessage response = client.GetAsync(Url, HttpCompletionOption.ResponseHeadersRead).Result)
            {
                response.EnsureSuccessStatusCode();
                ContentLength = response.Content.Headers.ContentLength ?? 0;
                _stage = Stage.Sized;
                _continue.WaitOne();
                _stage = Stage.Loading;
                using (Stream body = response.Content.ReadAsStreamAsync().Result)
                using (FileStream file = new FileStream(LocalFile, FileMode.Create, FileAccess.Write))
                {
                    byte[] buffer = new byte[64 * 1024];
                    int read;
                    while ((read = body.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        file.Write(buffer, 0, read);
                        Interlocked.Add(ref _received, read);
                    }
                }
            }
            _stage = Stage.Completed;
        }
        catch (Exception e)
        {
            ErrorMessage = e.GetBaseException().Message;
            _stage = Stage.Failed;
        }
    }

    void Update()
    {
        switch (_stage)
        {
            case Stage.Sized:
                _stage = Stage.Waiting;
                if (_onBefore != null)
                {
                    _onBefore(this);
                }
                break;
            case Stage.Loading:
                if (_onUpdate != null)
                {
                    _onUpdate(this);
                }
                break;
            case Stage.Completed:
                End(_onComplete);
                break;
            case Stage.Failed:
                End(_onFailed);
                break;
        }
    }

    void End(Action<HttpDownload> callback)
    {
        enabled = false;
        if (callback != null)
        {
            callback(this);
        }
        Destroy(gameObject);
    }
}
