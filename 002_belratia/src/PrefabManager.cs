using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Caches Resources.Load results by path.
/// </summary>
public class PrefabManager : MonoBehaviour
{

    private Dictionary<string, GameObject> objDict;

    /// <summary>
    /// instance is set in the constructor, so the most recently constructed manager wins.
    /// </summary>
    public PrefabManager()
    {
        instance = this;
        objDict = new Dictionary<string, GameObject>();
    }

    public static PrefabManager instance { get; private set; }

    public GameObject Query(string name)
    {
        if (objDict.ContainsKey(name)){
            return objDict[name];
        }
        GameObject obj = null;
        if (obj == null){
            obj = Resources.Load(name) as GameObject;
        }
        // A null result is cached as well, so a missing path is not loaded again until ClearCach.
        objDict[name] = obj;
        return obj;
    }

    public void ClearCach()
    {
        objDict.Clear();
        // The cache is cleared first, so dropping its references lets UnloadUnusedAssets free
        // those prefabs.
        Resources.UnloadUnusedAssets();
    }
}
