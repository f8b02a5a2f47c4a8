using UnityEngine;
using belratia.client;
using elnovik;
using System;
using elnovik.xml;

/// <summary>
/// Dialog for buying action points with deposit. It also counts down to the next action
/// regeneration.
/// </summary>
public class UIActionInfo : UIWindow
{
    public UILabel lbTimeAction;

    public UILabel lbBuyNum;
    public UILabel lbActionAdd;
    public UILabel lbCost;

    private ClientAccount account
    {
        get { return AccountSet.Instance.self; }
    }

    public void ShowMes (bool actionEnough)
    {
        Open ();
    }

    public override void RefreshInfo ()
    {
        lbTimeAction.text = GetNextAddActonTimeDelay ();
        // Purchases left is the configured maximum minus purchases made. A rate of 0.25 displays
        // as +25%.
        lbBuyNum.text = (_XmlSet.Instance.accountParam.maxRMBActionBuyCount - account.rmbActionBuyCount).ToString();
        lbActionAdd.text = "+" + (int)(_XmlSet.Instance.accountParam.rmbBuyActionCostDepositRate * 100) + "%";
        lbCost.text = account.BuyActionCostDeposit.ToString();
        lbCost.color = account.deposit < account.BuyActionCostDeposit ? Color.red : Color.white;
    }

    void OnClick ()
    {
        if (state == State.Opened) {
            Close ();
        }
    }

    void OnClick_GotoUse ()
    {
        UIManager.instance.winStoreage.Open ();
        OnClick ();
    }

    void OnClick_GotoBuy ()
    {
        UIManager.instance.winStore.displayType = 2;
        UIManager.instance.winStore.Open ();
        OnClick ();
    }

    void OnClick_RMBBuyAction ()
    {
        // With too little deposit, the dialog shows a message, closes and opens the charge page.
        // The purchase count limit is checked only when the deposit is enough.
        if (account.deposit < account.BuyActionCostDeposit) {
            UIMessage.instance.SendMes (UITextLib.Text ("ui_Store_NeedDeposit"));
            Close ();
            Client.instance.JavaRequest_GcShowCharge();
            return;
        }
        if (account.rmbActionBuyCount >= _XmlSet.Instance.accountParam.maxRMBActionBuyCount) {
            UIMessage.instance.SendMes (UITextLib.Text ("ui_NoCountToday"));
            return;
        }
        account.RequestBuyAction ();
        Close ();
    }

    /// <summary>
    /// The countdown label updates every frame, and Escape closes the dialog.
    /// </summary>
    protected override void UpdateInfo ()
    {
        lbTimeAction.text = GetNextAddActonTimeDelay ();

        if(Input.GetKeyUp(KeyCode.Escape))
        {
            Close();
        }
    }

    /// <summary>
    /// 得到下次加行动力的时间
    /// </summary>
    /// <returns>The next add acton time delay.</returns>
    string GetNextAddActonTimeDelay ()
    {
        // Seconds left in the current regen period, counted from local midnight. With restTime 600
        // at 10:03:20 (36200 s), 600 - 200 = 400, shown as 0:6:40 with no zero padding.
        int time = (int)(_XmlSet.Instance.accountParam.restAction.restTime - (DateTime.Now.TimeOfDay.TotalSeconds % _XmlSet.Instance.accountParam.restAction.restTime));
        int H = time / 3600;
        int M = (time % 3600) / 60;
        int S = (time % 3600) % 60;
        return H.ToString () + ":" + M.ToString () + ":" + S.ToString ();
    }
}
