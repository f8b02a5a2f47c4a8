/*
 * Runs an app self-update check when the component wakes. It reads a bundled XML config, waits out
 * a stored interval unless the update is forced, then downloads a server XML describing the latest
 * version, its resources and any binary patches. If the server version code is higher than the
 * installed one, it either installs an already downloaded APK or downloads one. The download is a
 * patch when one matches the installed APK, otherwise the full APK. Patches are applied to build a
 * new APK before installing. Otherwise it syncs resource bundles and moves to the login state.
 * Download and install paths are kept in PlayerPrefs so an older APK can be deleted on a later
 * run.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;


class AutoUpdateApk : MonoBehaviour
{

    /// <summary>
    /// Durations are in milliseconds; CheckUpdates multiplies them by 10 to match its
    /// 100-microsecond clock.
    /// </summary>
    public static long MINUTE = 1000L * 60;
    public static long HOUR = 60L * MINUTE;
    public static long DAY = 24L * MINUTE;
    /// <summary>
    /// Defaults to 3 hours (10,800,000 ms). Config in SetupVariables or SetUpdateInterval
    /// overwrites it, and being static the value outlives this component.
    /// </summary>
    private static long UPDATE_INTERVAL = 3L*HOUR;
    private static string LAST_UPDATE_KEY = "last_update";
    /// <summary>
    /// Loaded from PlayerPrefs in SetupVariables, in DateTime ticks divided by 1000.
    /// </summary>
    private static long last_update = 0L;

    protected static string PATCH_FILE_KEY = "patch_file";
    protected static string UPDATE_FILE_KEY = "update_file";
    protected static string LAST_UPDATE_FILE_KEY = "last_update_file";

    public TextAsset updateXml;
    public UIWindow uiMainWin;
    public GameObject uiLoading;
    public UILabel uiLog;
    public UILabel uiPercent;
    public UISlider uiProgress;
    /// <summary>
    /// Filled from the bundled updateXml by LoadConfig; supplies the check URL, force flag and
    /// interval.
    /// </summary>
    GameUpdate _localGameUpdate = new GameUpdate();
    /// <summary>
    /// Filled from the server response in CheckServerVersion; supplies version codes, download URLs
    /// and patches.
    /// </summary>
    GameUpdate _romoteGameUpdate = new GameUpdate();

    /// <summary>
    /// Null means not yet looked up; LocalApkPath caches whatever FindApkPath returns, including an
    /// empty string.
    /// </summary>
    private string _localApkPath = null;
    private string UPDATE_URL
    {
        get
        {
            return _localGameUpdate.url + "?ver=" + LocalVersionCode;
        }
    }
    private string RESOURCE_URL
    {
        get
        {
            // The server's url attribute takes precedence; rurl is the fallback resource root.
            if (!string.IsNullOrEmpty(_romoteGameUpdate.url))
            {
                return _romoteGameUpdate.url;
            }

            return _romoteGameUpdate.rurl;
        }
    }
    private int LocalVersionCode
    {
        get { return Singleton<PluginTool>.Instance.GetVersionCode(); }
    }
    private string LocalApkPath
    {
        get
        {
            if (_localApkPath == null)
            {
                _localApkPath = Singleton<PluginTool>.Instance.FindApkPath(LocalVersionCode);
            }
            return _localApkPath;
        }
    }

    /// <summary>
    /// Hashes the installed APK on every read; returns an empty string when no APK path was found.
    /// </summary>
    private string LocalApkMd5
    {
        get
        {
            string hex = string.Empty;
            string path = LocalApkPath;
            if (!string.IsNullOrEmpty(path))
            {
                hex = Singleton<PluginTool>.Instance.MD5Hex(path);
            }
            AppLog.InfoFormat("Apk:{0} md5:{1}", path, hex);
            return hex;
        }
    }

    private string NewApkName
    {
        get { return _romoteGameUpdate.version.app_name; }
    }

    private bool ForceUpdate
    {
        get { return _localGameUpdate.force_update; }
    }

    private long UpdateInterval
    {
        get { return _localGameUpdate.update_interval; }
    }

    private int ServerVersionCode
    {
        get { return _romoteGameUpdate.version.code; }
    }

    private int ServerResourceCode
    {
        get { return _romoteGameUpdate.version.rcode; }
    }

    /// <summary>
    /// Rescanned on every access. A patch is chosen only if it goes from the installed code to the
    /// server code. If it lists an Md5, that must equal the installed APK's hash, else the scan
    /// continues. Patches without Md5 are accepted on the code match alone. Null when nothing
    /// matches.
    /// </summary>
    private GamePatch Patch
    {
        get
        {
            int fromCode = LocalVersionCode;
            foreach (GamePatch v in _romoteGameUpdate.patchs)
            {
                if (v.fromCode == fromCode && v.toCode == ServerVersionCode)
                {
                    bool isChecked = string.IsNullOrEmpty(v.md5);
                    AppLog.DebugFormat("L:{0} S:{1}", LocalApkMd5, v.md5);
                    if (!isChecked && v.md5 == LocalApkMd5)
                    {
                        return v;
                    }
                    else if (isChecked)
                    {
                        return v;
                    }
                }
            }
            return null;
        }
    }


    private string PatchUrl
    {
        get
        {
            if (Patch != null)
            {
                return GetWebAddress(Patch.url);
            }
            return string.Empty;
        }
    }


    private string WebRootUrl
    {
        get
        {
            return _romoteGameUpdate.rurl;
        }
    }
    private string AppUrl
    {
        get
        {
            return GetWebAddress(_romoteGameUpdate.version.app_url);
        }
    }

    /// <summary>
    /// Values containing "://" are used as is. Relative ones are joined onto the server rurl with
    /// Path.Combine.
    /// </summary>
    private string GetWebAddress(string url)
    {
        if (url.Contains("://"))
        {
            return url;
        }
        return Path.Combine(WebRootUrl, url);
    }

    /// <summary>
    /// Returns false when no object named "Main Camera" exists. A second call does not add a
    /// duplicate component.
    /// </summary>
    public static bool InstallAutoUpdate()
    {
        GameObject go = GameObject.Find("Main Camera");
        if (go == null)
        {
            return false;
        }
		if (go.GetComponent<AutoUpdateApk>() == null)
        {
            go.AddComponent<AutoUpdateApk>();
        }
        return true;
    }

    /// <summary>
    /// Without an assigned updateXml the local config keeps its defaults: empty URLs, no forced
    /// update, interval 0.
    /// </summary>
    void LoadConfig()
    {
        if (updateXml != null)
        {
            string xmlContent = updateXml.text;
            StringReader reader = new StringReader(xmlContent);
            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                xmlDoc.Load(reader);
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
            }
            _localGameUpdate.Load(xmlDoc.DocumentElement);
        }
    }

    /// <summary>
    /// Returns false, after showing a box whose buttons both quit, when BundleManager fails to
    /// initialise. A configured interval of 0 leaves the default in place.
    /// </summary>
    bool SetupVariables()
    {
        last_update = System.Convert.ToInt64(PlayerPrefs.GetString(LAST_UPDATE_KEY, "0"));
         
        if (UpdateInterval != 0)
        {
            UPDATE_INTERVAL = UpdateInterval;
        }
        try
        {
            Singleton<BundleManager>.Instance.Init();
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message, this);
            MessageBoxBuilder.Show(NGUITools.GetRoot(gameObject), e.Message, OnQuit, OnQuit);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Must run after _romoteGameUpdate is loaded, since both values come from the server response.
    /// </summary>
    void SetupNetVariables()
    {
        Singleton<BundleManager>.Instance.InitWebUrl(RESOURCE_URL);
        Singleton<BundleManager>.Instance.InitSVer(ServerVersionCode);
    }

    void Awake()
    {
        // Config has to load before SetupVariables because the interval override is read from it.
        LoadConfig();

        if (!SetupVariables())
        {
            UIMessage.instance.SendMes(UITextLib.Text("Update_Msg_NoInternet"), 5f);
            return;
        }
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            UIMessage.instance.SendMes(UITextLib.Text("Update_Msg_NoInternet"), 5f);
            return;
        }

        // A config force_update above 0 skips the interval wait.
        CheckUpdates(ForceUpdate);
    }

    void OnDestroy()
    {
        // Also persists PlayerPrefs writes that are not saved explicitly, such as the timestamp in
        // CheckUpdates and the cleared key in ClearLastApkPath.
        PlayerPrefs.Save();
    }

    void Update()
    {
    }

    public void SetUpdateInterval(long interval)
    {
        UPDATE_INTERVAL = interval;
        Debug.Log((string.Format("set update interval is:{0}", interval)));
    }

    public void CheckUpdatesManually() {
        CheckUpdates(true);
    }

    /// <summary>
    /// The clock and interval share one unit. Ticks are 100 ns, so Ticks/1000 counts 100
    /// microseconds, and ms × 10 is the same unit. With 3 hours, the check runs once now exceeds
    /// last_update by 108,000,000.
    /// </summary>
    void CheckUpdates(bool forced)
    {
        long now = System.DateTime.Now.Ticks / 1000L;
        Debug.Log((string.Format("now:{0} last:{1} delta:{2}", now, last_update, now - last_update)));
        if (forced || last_update + UPDATE_INTERVAL * 10L < now)
        {
            // The timestamp is stored before the request starts, so a failed check still counts
            // toward the interval.
            last_update = now;
            PlayerPrefs.SetString(LAST_UPDATE_KEY, last_update.ToString());
            StartCoroutine(CheckUpdateTask());
        }
        else
        {
            if (uiMainWin != null)
            {
                uiMainWin.Open();
            }
            // Skipped check: local resources are still verified, with no step callback, before
            // switching to login.
            Singleton<BundleManager>.Instance.CheckLocalResource(null, () => Client.instance.ChangeState(elnovik.GameState.Type.login));

            GetComponent<UIWindow>().Close();
        }
    }

    void DebugResult(string str)
    {
        uiLog.text = (str);
        AppLog.DebugFormat(str);
    }

    void ShowProgress(float percent)
    {
        uiProgress.sliderValue = percent;
        uiPercent.text = string.Format("{0}{1}%", UITextLib.Text("Update_Tips_Progress"), (int)(percent * 100));
    }

    void LoadingProgress(WWW www)
    {
        if (www != null)
            ShowProgress(www.progress);
    }

    void LoadingFileFailed(WWW www)
    {
        if (www != null)
        {
            Debug.LogError(string.Format("Load:{0} - err:{1}", www.url, www.error));
            MessageBoxBuilder.Show(null, www.error + " " + www.url, OnQuit, OnQuit);
        }
    }

    void PatchProgress(float progress)
    {
        uiProgress.sliderValue = progress;
        uiPercent.text = string.Format("{0}%", (int)(progress * 100));
    }


    #region check update

    private IEnumerator CheckUpdateTask()
    {
        this.DebugResult(UITextLib.Text("Update_Tips_CheckUpdate"));

        // Waits one frame so the status label is drawn before the download starts.
        yield return new WaitForEndOfFrame();

        WWWDownload com = WWWDownload.New();
        com.Download(UPDATE_URL, CheckServerVersion, LoadingProgress, LoadingFileFailed);
    }

    /// <summary>
    /// Animates the bar from 0.1 to 1.0 in 0.01 steps, one per frame (about 90 frames), then opens
    /// the main window and goes to login.
    /// </summary>
    IEnumerator SkipCover()
    {
        yield return new WaitForEndOfFrame();
        this.DebugResult(string.Format(UITextLib.Text("Update_Tips_CheckVersion")));

        float percent = 0.1f;
        while (percent < 1.0f)
        {
            percent += 0.01f;
            ShowProgress(percent);
            yield return new WaitForEndOfFrame();
        }
        this.DebugResult(UITextLib.Text("Update_Tips_LastestVersion"));

        if (uiMainWin != null)
        {
            uiMainWin.Open();
        }
        Client.instance.ChangeState(elnovik.GameState.Type.login);
    }

    void CheckServerVersion(WWW www)
    {
        this.DebugResult(string.Format(UITextLib.Text("Update_Tips_CheckVersion")));

        if (www != null)
        {
            string xml = www.text;
            AppLog.DebugFormat(xml);
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(xml);
            XmlElement root = xmlDoc.DocumentElement;

            // The server XML is parsed without a try block, so malformed text throws out of this
            // callback.
            _romoteGameUpdate.Load(root);
            SetupNetVariables();
            Debug.Log(string.Format("SVer:{0} LVer:{1}", ServerVersionCode, LocalVersionCode));
            if (ServerVersionCode > LocalVersionCode)
            {
                Debug.Log(Application.internetReachability);

                // Any connection other than local area network asks the user first; confirming
                // downloads, cancelling quits.
                if (Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork)
                {
                    uiLoading.SetActive(false);
                    string msg = UITextLib.Text("Update_Msg_Warning");
                    MessageBoxBuilder.Show(gameObject, msg, OnConfirm, OnCancel);
                }
                else
                {
                    OnConfirm(null);
                }
            }
            else
            {
                // Up to date: resource bundles are synced with progress via OnStep, then SkipCover
                // hands over to login. The previous APK recorded in PlayerPrefs is deleted.
                Singleton<BundleManager>.Instance.CheckLocalResource(this.OnStep, () =>
                {
                    StartCoroutine(SkipCover());
                });
                ClearLastApkPath();
            }
        }
    }
    #endregion

    public void OnStep(DTask d)
    {
        if (d == null)
        {
            Debug.Log("Task is Null");
            return;
        }
        // The tips text takes completed and total task counts as its two format arguments.
        string msg = string.Format(UITextLib.Text("Update_Tips_Resources"), d.CompleteTaskCount, d.TotalTaskCount);
        this.DebugResult(msg);
        this.ShowProgress(d.Progress);
    }

    #region Download NewApk
    /// <summary>
    /// An APK for the server version already on the device is installed directly instead of
    /// downloaded again.
    /// </summary>
    void OnConfirm(GameObject sender)
    {
        Debug.Log("OnConfirm");
        uiLoading.SetActive(true);
        string apkPath = Singleton<PluginTool>.Instance.FindApkPath(ServerVersionCode);
        if (string.IsNullOrEmpty(apkPath))
        {
            DownloadNewApk();
        }
        else
        {
            StartCoroutine(InstallApk(apkPath));
        }
    }

    void DownloadNewApk()
    {
        DownLoadItTask(GetDownloadUrl());
    }

    string GetDownloadMsg(int size)
    {
        string apk = LocalApkPath;
        if (string.IsNullOrEmpty(apk) || string.IsNullOrEmpty(PatchUrl))
        {
            return string.Format(UITextLib.Text("Update_Msg_DownloadNewApk"), Extension.GetHumanReadSize((uint)size));
        }
        return string.Format(UITextLib.Text("Update_Msg_DownloadPatch"), Extension.GetHumanReadSize((uint)size));
    }

    string GetDownloadTips()
    {
        string apk = LocalApkPath;
        if (string.IsNullOrEmpty(apk) || string.IsNullOrEmpty(PatchUrl))
        {
            return UITextLib.Text("Update_Tips_DownloadNewApk");
        }
        return UITextLib.Text("Update_Tips_DownloadPatch");
    }

    /// <summary>
    /// A patch is used only when both the installed APK path and a matching patch URL exist;
    /// otherwise the full APK URL. GetDownloadMsg and GetDownloadTips make the same choice for
    /// their texts.
    /// </summary>
    string GetDownloadUrl()
    {
        string apk = LocalApkPath;
        string patch = PatchUrl;
		
        if (string.IsNullOrEmpty(apk) || string.IsNullOrEmpty(patch))
        {
            return AppUrl;
        }

        return patch;
    }

    void OnQuit(GameObject go)
    {
        Application.Quit();
    }

    void OnCancel(GameObject sender)
    {
        Debug.Log("OnCancel");
        OnQuit(sender);
    }

	
    /// <summary>
    /// The local file takes the URL's file name, appended directly to LocalDownloadDir.
    /// </summary>
    void HttpDownloadItTask(string url)
    {
        string file = Path.GetFileName(url);
        string local = Singleton<BundleManager>.Instance.LocalDownloadDir + file;
        HttpDownload h = HttpDownload.New();
        h.DownLoad(url, local, this.HttpDownloadTaskBefore, this.HttpDownloadTaskComplete, this.HttpDownloadTaskUpdate, this.HttpDownloadTaskFailed);
    }

    /// <summary>
    /// Called before the body is fetched. Too little free space shows a box where either button
    /// quits. Otherwise the download resumes only when the user confirms the size prompt; declining
    /// quits.
    /// </summary>
    void HttpDownloadTaskBefore(HttpDownload load)
    {
        long size = load.ContentLength;
        long availableSize = Singleton<PluginTool>.Instance.GetAvailableExternalMemorySize(Singleton<BundleManager>.Instance.LocalDownloadDir);
        if (availableSize < size)
        {
            MessageBoxBuilder.Show(null, UITextLib.Text("tips_sdcard_exception1"), (GameObject go) =>
            {
                Application.Quit();
            }, (GameObject go) =>
            {
                Application.Quit();
            });
        }
        else
        {
            string msg = GetDownloadMsg((int)load.ContentLength);
            MessageBoxBuilder.Show(null, msg, (GameObject go) =>
            {
                DebugResult(GetDownloadTips());
                load.ContinueDownload();
            }, OnQuit);
        }
    }

    void HttpDownloadTaskFailed(HttpDownload load)
    {
        MessageBoxBuilder.Show(null, UITextLib.Text("tips_net_exception1"), OnQuit, OnQuit);
        Debug.LogError(load.ErrorMessage);
    }
    void HttpDownloadTaskComplete(HttpDownload load)
    {
        Debug.Log("Load File Complete:" + load.Url);
        string url = load.Url;
        string file = load.LocalFile;
        // The download type is told apart by URL: the full APK URL installs, anything else is
        // treated as a patch.
        if (url == AppUrl)
        {
            StartCoroutine(InstallApk(file));
        }
        else
        {
            StartCoroutine(PatchApk(file));
        }
    }

    void HttpDownloadTaskUpdate(HttpDownload load)
    {
        this.ShowProgress(load.Progress);
    }

    void DownLoadItTask(string url)
    {
        this.HttpDownloadItTask(url);
    }

    /// <summary>
    /// Saves a WWW download as "temp.apk" in the download folder, replacing an existing file, then
    /// installs or patches by the same URL test as HttpDownloadTaskComplete.
    /// </summary>
    void DownloadFileAction(WWW www)
    {
        this.DebugResult(UITextLib.Text("Update_Tips_DownloadedFile"));
        if (www == null)
        {
            Debug.LogError("PatchAction www is null");
            return;
        }

        string patchName = "temp.apk";
        string tempFile = Singleton<BundleManager>.Instance.LocalDownloadDir + patchName;

        Debug.Log("Write File:" + tempFile);
        byte[] abyte = www.bytes;
        
        try
        {
            if (File.Exists(tempFile))
            {
                File.Delete(tempFile);
            }
            FileStream stream = new FileStream(tempFile, FileMode.Create, FileAccess.Write);
            stream.SetLength(abyte.Length);
            stream.Write(abyte, 0, abyte.Length);
            stream.Flush();
            stream.Close();
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
            MessageBoxBuilder.Show(NGUITools.GetRoot(gameObject), e.Message);
            return;
        }
        Debug.Log("Write File [success]:" + tempFile);

        if (www.url == AppUrl)
        {
            StartCoroutine(InstallApk(tempFile));
        }
        else
        {
            StartCoroutine(PatchApk(tempFile));
        }
    }
    #endregion

    #region Patch
    /// <summary>
    /// The rebuilt APK is named after the server's app name. The patch path is saved to PlayerPrefs
    /// until patching completes.
    /// </summary>
    IEnumerator PatchApk(string patchFile)
    {
        yield return new WaitForSeconds(1);

        string apkPath = LocalApkPath;
        string newApkPath = Singleton<BundleManager>.Instance.LocalDownloadDir + NewApkName;
        SavePatchPath(patchFile);
        StartCoroutine(this.PatchApk2(apkPath, newApkPath, patchFile));
    }

    IEnumerator PatchApk2(string apkPath, string newApkPath, string patchFile)
    {
        yield return new WaitForEndOfFrame();
        // ApplyPatch runs on its own new GameObject and reports back through the three callbacks.
        GameObject go = new GameObject("ApplyPatch");
        ApplyPatch com = go.AddComponent<ApplyPatch>();
        com.Apply(apkPath, newApkPath, patchFile, this.ApplyPatchProgress, this.ApplyPatchComplete, this.ApplyPatchFailed);
    }

    void ApplyPatchProgress(ApplyPatch ap)
    {
        DebugResult(UITextLib.Text("Update_Tips_InstallPatch"));
        this.PatchProgress(ap.Progress);
    }

    /// <summary>
    /// Clears the saved patch path and deletes the patch file before installing the rebuilt APK.
    /// </summary>
    void ApplyPatchComplete(ApplyPatch ap)
    {
        DebugResult(UITextLib.Text("Update_Tips_InstalledPatch"));
        SavePatchPath(string.Empty);
        PathUtility.DeleteFileIfExist(ap.PatchFile);
        StartCoroutine(InstallApk(ap.NewFile));
    }

    void ApplyPatchFailed(ApplyPatch ap)
    {
        MessageBoxBuilder.Show(null, UITextLib.Text("tips_sdcard_exception2"), OnQuit, OnQuit);
    }

    #endregion

    /// <summary>
    /// Records the APK path before handing it to the plugin installer, so a later run can clean it
    /// up.
    /// </summary>
    IEnumerator InstallApk(string apkFile)
    {
        DebugResult(UITextLib.Text("Update_Tips_InstallApk"));
        yield return new WaitForSeconds(1);
        SaveApkPath(apkFile);
        Singleton<PluginTool>.Instance.InstallApk(apkFile);
    }

    void SavePatchPath(string path)
    {
        PlayerPrefs.SetString(PATCH_FILE_KEY, path);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Shifts the previous path into the last-file key unless it already equals it. E.g. with
    /// update A and last empty, saving B gives update B and last A.
    /// </summary>
    void SaveApkPath(string path)
    {
        string oldPath = PlayerPrefs.GetString(UPDATE_FILE_KEY);
        string lastPath = PlayerPrefs.GetString(LAST_UPDATE_FILE_KEY);
        PlayerPrefs.SetString(UPDATE_FILE_KEY, path);
        if (string.CompareOrdinal(oldPath, lastPath) != 0)
        {
            PlayerPrefs.SetString(LAST_UPDATE_FILE_KEY, oldPath);
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Deletes the file recorded as the last update and clears the key; the empty-string write is
    /// persisted by OnDestroy.
    /// </summary>
    void ClearLastApkPath()
    {
        string lastPath = PlayerPrefs.GetString(LAST_UPDATE_FILE_KEY);
        if (!string.IsNullOrEmpty(lastPath))
        {
            PathUtility.DeleteFileIfExist(lastPath);
        }
        PlayerPrefs.SetString(LAST_UPDATE_FILE_KEY, string.Empty);
    }

    internal class GameUpdate
    {
        public string url = string.Empty;
        public string rurl = string.Empty;
        public bool force_update = false;
        public long update_interval;
        public GameVersion version;
        public List<GamePatch> patchs;

        public GameUpdate()
        {
            version = new GameVersion();
            patchs = new List<GamePatch>();
        }

        /// <summary>
        /// Every attribute is optional, and a missing one leaves the current value. force_update
        /// counts as true for any integer above 0. Patches are appended to the existing list, not
        /// replacing it.
        /// </summary>
        public void Load(XmlElement elm)
        {
            if (elm.HasAttribute("url"))
            {
                url = elm.Attributes["url"].Value;
            }
            if (elm.HasAttribute("rurl"))
            {
                rurl = elm.Attributes["rurl"].Value;
            }

            if (elm.HasAttribute("force_update"))
            {
                force_update = System.Convert.ToInt32(elm.Attributes["force_update"].Value) > 0;
            }
            if (elm.HasAttribute("update_interval"))
            {
                update_interval = System.Convert.ToInt64(elm.Attributes["update_interval"].Value);
            }

            foreach (XmlElement child in elm.ChildNodes)
            {
                if (child.Name == "version")
                {
                    version.Load(child);
                }
                else if (child.Name == "patchs")
                {
                    XmlNodeList nodelist = child.GetElementsByTagName("patch");
                    foreach (XmlElement n in nodelist)
                    {
                        GamePatch p = new GamePatch();
                        p.Load(n);
                        patchs.Add(p);
                    }
                }
            }
        }
    }

    internal class GameVersion
    {
        public int code = 0;
        public int rcode = 0;
        public string app_name = string.Empty;
        public string app_url = string.Empty;

        public GameVersion()
        {
        }

        /// <summary>
        /// Reads only the code, rcode, name and app_url child elements; others are ignored.
        /// </summary>
        public void Load(XmlElement elm)
        {
            foreach (XmlElement child in elm.ChildNodes)
            {
                if (child.Name == "code")
                {
                    code = System.Convert.ToInt32(child.InnerText);
                }
                else if (child.Name == "rcode")
                {
                    rcode = System.Convert.ToInt32(child.InnerText);
                }
                else if (child.Name == "name")
                {
                    app_name = child.InnerText;
                }
                else if (child.Name == "app_url")
                {
                    app_url = child.InnerText;
                }
            }
        }
    }

    internal class GamePatch
    {
        //        <patchs>
        //            <patch FromCode="29" ToCode="30">setup-1.3.0.29-30.apk</patch>
        //        </patchs>
        public int fromCode = 0;
        public int toCode = 0;
        public string md5;
        public string url;

        public GamePatch()
        {
        }

        /// <summary>
        /// Md5 stays null when the attribute is absent, which the Patch lookup treats as needing no
        /// hash check. The element text becomes the patch URL, absolute or relative to rurl.
        /// </summary>
        public void Load(XmlElement elm)
        {
            if (elm.HasAttribute("FromCode"))
            {
                fromCode = System.Convert.ToInt32(elm.Attributes["FromCode"].Value);
            }
            if (elm.HasAttribute("ToCode"))
            {
                toCode = System.Convert.ToInt32(elm.Attributes["ToCode"].Value);
            }
            if (elm.HasAttribute("Md5"))
            {
                md5 = elm.Attributes["Md5"].Value;
            }
            url = elm.InnerText;
        }
    }
}
