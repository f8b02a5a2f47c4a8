using UnityEngine;
using System.Collections;

public class AssetBundler : MonoBehaviour
{
    private static Texture _tex;

    public static Texture assetTexture
    {
        get { return _tex; }
        private set { _tex = value; }
    }

    /// <summary>
    /// Web players read bundles relative to the data path, Android reads a fixed sdcard folder, and
    /// other platforms use a file URL.
    /// </summary>
    static string baseURL
    {
        get
        {
            if (Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer)
                return Application.dataPath + "/Assetbundles/";
            else
            {
                if (Application.platform == RuntimePlatform.Android)
                    return "file:///mnt/sdcard/Assetbundles/";

                return "file://" + Application.dataPath + "/Assetbundles/";
            }
        }
    }

    public static IEnumerator LoadAssetBundle(string name, System.Action action)
    {
        string path = baseURL + name + ".assetBundles";
        WWW bundle = new WWW(path);

        yield return bundle;

        if (bundle != null && string.IsNullOrEmpty(bundle.error))
        {
            // The asset inside the bundle must have the same name as the bundle.
            _tex = bundle.assetBundle.Load(name) as Texture;

            action();
        }
        else
        {
            NGUIDebug.Log("bundle is null! path :" + path);
            yield break;
        }

        // assetTexture is only valid during the callback. Afterwards it is cleared and the bundle
        // is unloaded with Unload(false).
        if (bundle != null)
        {
            _tex = null;
            bundle.assetBundle.Unload(false);
        }
    }
}
