using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using belratia.client;
using elnovik.xml;
using cslib;
using elnovik.excel;


public class UIActivationKey : UIWindow
{
    public UIInput keyInput;

    public UIWindow winFeedback;

    /// <summary>
    /// This subscription is undone in OnClosed. Keep the pair together so the handler is not added
    /// twice on reopen.
    /// </summary>
    public override void Open()
    {
        Client.instance.response[(elnovik.OperationCode.S2C)(elnovik.OperationCode.S2C.activationkey)].Event += ActivationKeyBack;
        base.Open();
    }
    public void OnClick_Submit()
    {
        if (string.IsNullOrEmpty(keyInput.text))
        {
            return;
        }

        // The pattern is unanchored. Any text containing a run of 16 ASCII letters or digits
        // passes, whatever surrounds it.
        if (!Regex.IsMatch(keyInput.text, @"[a-zA-Z0-9]{16}"))
        {
            UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_CodeFormatError"));
            return;
        }

        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        parameters[(byte)0] = keyInput.text;
        Client.instance.SendRequest((byte)elnovik.OperationCode.C2S.activationkey, parameters);
        // The input is cleared as soon as the request is sent, before any reply arrives.
        keyInput.text = string.Empty;
    }
    public void ActivationKeyBack(System.Collections.Generic.Dictionary<byte, object> parameters)
    {
        // The server's reply text, in slot 0, is shown as is.
        UIMessage.instance.SendMes(parameters[(byte)0].ToString());
    }

    protected override void OnClosed()
    {
        Client.instance.response[(elnovik.OperationCode.S2C)(elnovik.OperationCode.S2C.activationkey)].Event -= ActivationKeyBack;
    }

    private void OnClick()
    {
        SceneBase.instance.BackUI();
    }

}
