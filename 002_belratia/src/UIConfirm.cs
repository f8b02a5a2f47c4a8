using UnityEngine;

public class UIConfirm : UIWindow
{
    public UIButton btnConfirm;
    public UILabel labMessage;

    public System.Action call;

    void Open()
    {
        base.Open();
    }
    void OnClick_Confirm()
    {
        // call may be left unset. Confirming does not close the window by itself.
        if (call != null)
        {
            call();        //执行委托，调用回调(call back)函数
        }
    }
    void OnClick_Close()
    {
        Close();
    }
}
