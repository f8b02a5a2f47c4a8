using UnityEngine;

public class VersionName : MonoBehaviour {

    public UILabel lbVer;
    void Start()
    {
        // Falls back to the first UILabel found among the children.
        if (lbVer == null)
        {
            lbVer = gameObject.GetComponentInChildren<UILabel>();
        }

        lbVer.text = Singleton<PluginTool>.Instance.GetVersionName();
    }
}
