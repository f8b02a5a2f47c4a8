using UnityEngine;
using System.Collections.Generic;

using Object = UnityEngine.Object;

public class UIResLibrary : MonoBehaviour {

    Dictionary<string, GameObject> prebDict;

	public UIResLibrary() : base()
	{
		prebDict = new Dictionary<string, GameObject>();
	}

    /// <summary>
    /// Looks first for a child with this name, then for Resources "UIXLOAD/name". The result is
    /// cached, and every call reactivates it.
    /// </summary>
    public GameObject Query(string name)
    {
        if (prebDict.ContainsKey(name))
            return prebDict[name];

        GameObject go = null;
        Transform t = transform.FindChild(name);
        if (t != null)
        {
            go = t.gameObject;
        }
        else
        {
            go = Resources.Load(string.Format("UIXLOAD/{0}", name)) as GameObject;
        }

        prebDict[name] = go;
        go.SetActive(true);
        
        return go;
    }
}
