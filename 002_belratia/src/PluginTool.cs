using UnityEngine;

/// <summary>
/// Calls into the Android side of the application (the current activity), for what the engine
/// does not offer: the package's version, the installed and downloaded packages, file checksums,
/// free storage and toasts. Init must run before any other call.
/// </summary>
public class PluginTool
{
    private AndroidJavaClass jc;
    private AndroidJavaObject jo;

    public void Init()
    {
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    public int GetVersionCode()
    {
        return jo.Call<int>("GetVersionCode");
    }

    public string GetVersionName()
    {
        return jo.Call<string>("GetVersionName");
    }

    /// <summary>
    /// The path of the package file of that version code; empty or null when there is none.
    /// </summary>
    public string FindApkPath(int versionCode)
    {
        return jo.Call<string>("FindApkPath", versionCode);
    }

    public void InstallApk(string apkFile)
    {
        jo.Call("InstallApk", apkFile);
    }

    /// <summary>
    /// The MD5 of the file, in hex.
    /// </summary>
    public string MD5Hex(string path)
    {
        return jo.Call<string>("MD5Hex", path);
    }

    /// <summary>
    /// Free bytes on the storage that holds the folder.
    /// </summary>
    public long GetAvailableExternalMemorySize(string path)
    {
        return jo.Call<long>("GetAvailableExternalMemorySize", path);
    }

    public void Toast(string message)
    {
        jo.Call("Toast", message);
    }
}
