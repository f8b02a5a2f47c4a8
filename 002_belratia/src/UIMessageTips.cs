using UnityEngine;
using belratia.client;
using elnovik;

/// <summary>
/// Opens the help window with lbMes and the btGo flag on click.
/// </summary>
public class UIMessageTips : MonoBehaviour
{
    public string lbMes;
    public bool btGo;

    void OnClick()
    {
        UIMessage.SelectedShow(gameObject);
        UIMessage.instance.winHelp.Show(lbMes,btGo);
    }


}
