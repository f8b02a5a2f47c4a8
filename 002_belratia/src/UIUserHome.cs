using UnityEngine;
using belratia.client;
using elnovik;

public class UIUserHome : MonoBehaviour
{
    //jump
    public UIButton btnHome;
    public UIButton btnBBS;
    

    /// <summary>
    /// Each jump button is shown only when the client reports that destination as available. This
    /// is rechecked on every enable.
    /// </summary>
    void OnEnable()
    {
        btnHome.gameObject.SetActive(Client.instance.gcHasHome);
        btnBBS.gameObject.SetActive(Client.instance.gcHasBBS);
    }


    public void OnClick_Home(object sender)
    {
        Client.instance.JavaRequest_GcHome();       
    }

    public void OnClick_BBS(object sender)
    {
        Client.instance.JavaRequest_GcBBS();
    }
}
