using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// First screen. It keeps the device awake, loads the "Cover" scene asynchronously and shows
/// progress. It also holds the OBB load and download coroutines.
/// </summary>
public class UIStartLogo : MonoBehaviour {
	
	public GUITexture texLogo;
	public GUIText textProgress;
	public ObbSettings obbSettings;
	private AsyncOperation async;
	private float currentNum;
	
	#region Obb Loader
	[Serializable]
	public class ObbSettings
	{
		public string WebRoot;
		public string ObbName;
		public int ObbVersion;
		public string WebUrl()
		{
			return string.Format("{0}/{1}",WebRoot,ObbName);
		}

		public static string GetMainOBBPath() {
			string expPath = GooglePlayDownloader.GetExpansionFilePath();
			return GooglePlayDownloader.GetMainOBBPath(expPath);
		}

		public static string GetExpansionFilePath() {
			return GooglePlayDownloader.GetExpansionFilePath();
		}

		public string LocalUrl()
		{
			return string.Format("{0}", GetMainOBBPath());
		}
	}
	#endregion
	void Awake()
	{
	}

	IEnumerator StartLoadObbs()
	{
		yield return new WaitForSeconds(1f);
		Debug.Log ("Load Obbs:" + obbSettings.LocalUrl ());
		string file = BundleManager.GetReadableLocalFile (obbSettings.LocalUrl ());
		
		// ObbVersion is the cache version. Raising it loads the file again instead of reusing the
		// cached copy.
		WWW www = WWW.LoadFromCacheOrDownload(file,  obbSettings.ObbVersion);
		yield return www;
		// On failure the player is told to restart, and the game is not started.
		if (www.error != null)
		{
			AppLog.ErrorFormat(www.error);
			Singleton<PluginTool>.Instance.Toast("Load Obb Failed!!!Try Restart Game");
			www.Dispose();
		}
		else
		{
			yield return StartCoroutine(StartGame());
		}
	}

	void HttpLoadBefore(HttpDownload http)
	{
		AppLog.DebugFormat("HttpLoadBefore");
		long allSize = http.ContentLength;
		long sdSize = Singleton<PluginTool>.Instance.GetAvailableExternalMemorySize(
			Singleton<BundleManager>.Instance.LocalObbDir);
		// When external storage has less free space than the download, only quitting is offered.
		if (sdSize < allSize)
		{
			MessageBoxBuilder.Show(null,UITextLib.Text("tips_sdcard_exception1"),on_quit,on_quit);
			return;
		}
		string message = string.Format("{0} OF ADDITIONAL CONTENT MUST BE DOWNLOADED BEFORE PLAYING.",
		                               http.ContentLength.GetHumanReadSize());
		// Confirming continues the download. Cancelling quits.
		MessageBoxBuilder.Show(null,message,go => {
			http.ContinueDownload();
		},on_quit);
	}
	
	void HttpLoadComplete(HttpDownload http)
	{
		AppLog.DebugFormat("HttpLoadComplete");
		MessageBoxBuilder.Show(null,"Congratulations!!!Resource download successful, please restart the game.",
		                       on_quit,on_quit);
	}
	
	void HttpLoadUpdate(HttpDownload http)
	{
		AppLog.DebugFormat("HttpLoadUpdate");
		textProgress.text = string.Format("DownLoading：{0:N}%",http.Progress*100);
	}
	
	void HttpLoadFailed(HttpDownload http)
	{
		AppLog.ErrorFormat(http.ErrorMessage);
		MessageBoxBuilder.Show(null,"Lost network connection, please restart the game!", on_quit,on_quit);
	}
	
	IEnumerator StartDownloadObbs()
	{
		AppLog.DebugFormat("StartDownloadObbs():{0}",obbSettings.WebUrl());
		// Empties Unity's whole cache, not only the OBB entry.
		Caching.CleanCache();
		string path = ObbSettings.GetExpansionFilePath();
		Debug.Log ("ExpansionFilePath:" + path);
		// The expansion directory has to exist before the file is written into it.
		PathUtility.CreateDirIfNotExist(path);
		HttpDownload http = HttpDownload.New();
		http.DownLoad(obbSettings.WebUrl(),obbSettings.LocalUrl(),HttpLoadBefore,HttpLoadComplete,HttpLoadUpdate,HttpLoadFailed);
		yield return http;
	}
	#region StartGame
	IEnumerator StartGame()
	{
		// Waits for the end of the frame so the logo is drawn before the load begins.
		yield return new WaitForEndOfFrame();
		async=Application.LoadLevelAsync("Cover");
		yield return async;
	}

	void Start()
	{
		// Keeps the screen from sleeping during a long load or download.
		Screen.sleepTimeout=SleepTimeout.NeverSleep;
		currentNum = 0;
		StartCoroutine(StartGame());
	}

	void Update()
	{
		LoadingLevel ();
	}
	void LoadingLevel()
	{
		if(async!=null)
		{
			// The text is updated only while progress is under 1.
			if(async.progress<1){
				textProgress.text=string.Format("初始化：{0:N}%",async.progress*100);
			}
		}
	}
	#endregion
	void on_quit(GameObject go) {
		Application.Quit();
	}
}
