using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The local folders of the application and the data bundle: data files kept under LocalDataDir
/// by the same names as the Resources assets they stand in for.
/// </summary>
public class BundleManager
{
    /// <summary>
    /// Raised when the local resources have been checked, after which the data bundle may be read.
    /// </summary>
    public event Action initComplete;

    string _webUrl;
    int _serverVersion;

    public string LocalDataDir
    {
        get { return LocalDir("data"); }
    }

    public string LocalDownloadDir
    {
        get { return LocalDir("download"); }
    }

    public string LocalObbDir
    {
        get { return LocalDir("obb"); }
    }

    /// <summary>
    /// A folder under the persistent data path, made when missing, with a trailing separator so
    /// that file names can be appended.
    /// </summary>
    static string LocalDir(string name)
    {
        string dir = Path.Combine(Application.persistentDataPath, name) + "/";
        PathUtility.CreateDirIfNotExist(dir);
        return dir;
    }

    /// <summary>
    /// Makes the local folders; throws when they cannot be made.
    /// </summary>
    public void Init()
    {
        // Reading each folder makes it.
        AppLog.InfoFormat("Local folders: {0} {1} {2}", LocalDataDir, LocalDownloadDir, LocalObbDir);
    }

    /// <summary>
    /// The root url of the resources on the web.
    /// </summary>
    public void InitWebUrl(string url)
    {
        _webUrl = url;
    }

    /// <summary>
    /// The version code the server reports.
    /// </summary>
    public void InitSVer(int version)
    {
        _serverVersion = version;
    }

    /// <summary>
    /// Readies the data bundle's folder; false when it cannot be made.
    /// </summary>
    public bool InitDataBundle()
    {
        try
        {
            return Directory.Exists(LocalDataDir);
        }
        catch (Exception e)
        {
            AppLog.ErrorFormat("Data bundle: {0}", e.Message);
            return false;
        }
    }

    /// <summary>
    /// Brings the local resources up to date, reporting each step, then raises initComplete and
    /// calls onDone. The code names no resource file to fetch, so the batch is empty.
    /// </summary>
    public void CheckLocalResource(Action<DTask> onStep, Action onDone)
    {
        DTask task = new DTask(0);
        AppLog.DebugFormat("Resources of version {0} from {1}: {2}/{3}", _serverVersion, _webUrl, task.CompleteTaskCount, task.TotalTaskCount);
        if (onStep != null)
        {
            onStep(task);
        }
        if (initComplete != null)
        {
            initComplete();
        }
        if (onDone != null)
        {
            onDone();
        }
    }

    /// <summary>
    /// The data bundle's copy of the asset when it has one (name plus .txt, .xml or .bytes under
    /// LocalDataDir), else the Resources asset of that name; null when neither is a text asset.
    /// </summary>
    public TextAsset Load(string name)
    {
        foreach (string ext in new string[] { ".txt", ".xml", ".bytes" })
        {
            string file = LocalDataDir + name + ext;
            if (File.Exists(file))
            {
                return new TextAsset(File.ReadAllText(file));
            }
        }
        return Resources.Load(name) as TextAsset;
    }

    /// <summary>
    /// A local file as a url that WWW can read; a url is returned as it is.
    /// </summary>
    public static string GetReadableLocalFile(string path)
    {
        if (path.Contains("://"))
        {
            return path;
        }
        return "file://" + path;
    }
}
