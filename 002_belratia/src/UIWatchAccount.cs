using elnovik;
using UnityEngine;

/// <summary>
/// Bar shown while watching another account. Its label depends on the watch mode.
/// </summary>
public class UIWatchAccount : MonoBehaviour {

    public UILabel labName;
    
    ClientAccount account;
    
    public void Show()
    {
        account = AccountSet.Instance.current;
        switch (Client.instance.watchMode)
        {
            // Any watch mode other than these two leaves the label unchanged.
            case WatchMode.friend:
                labName.text = string.Format("[80ff00]{0}[ffffff]", "返回主城");
                break;
            case WatchMode.prey:
                labName.text = string.Format("停止掠夺[ff8000]{0}[ffffff]", account.name);
                break;
        }

        NGUITools.SetActive(gameObject, true);
    }

    public void Hide()
    {        
        NGUITools.SetActive(gameObject, false);
    }

    public void OnClick_Bye(GameObject sender)
    {
        // Leaving is done by requesting a visit to the player's own account.
        Client.instance.RequestVisit(AccountSet.Instance.self.id);
    }
}
