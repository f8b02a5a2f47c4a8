using System;
using UnityEngine;
using elnovik;
public class UINetNotifyWindow : UIWindow 
{
    public UILabel label;
    private float timer;

    public void Show()
    {
        this.timer = Client.instance.reconnectTime;
        this.Open();
    }

    public void Hide()
    {
        this.Close();
    }

    private void OnClick_ReturnLoad()
    {
        Client.instance.ChangeState(GameState.Type.login);
        Hide();
    }

    private void Update()
    {
        if (this.timer > 0f)
        {
            timer -= Time.deltaTime;
            // Adds one to the truncated time so the count never shows 0 while still running: 2.4 s
            // left shows 3, 0.2 s shows 1.
            this.label.text = string.Format(UITextLib.Text("ui_Prompt_Net_Broken"),(int)timer + 1);
        }
        else
        {
            this.label.text = UITextLib.Text("ui_NetNotify_Connect");
        }

    }
}
