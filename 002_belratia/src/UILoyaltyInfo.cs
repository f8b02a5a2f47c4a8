using UnityEngine;
using elnovik.xml;
using System;

/// <summary>
/// Loyalty purchase pop-up: shows the time to the next reset, the gain, and the cost, which turns
/// red when the deposit is too low.
/// </summary>
public class UILoyaltyInfo : UIWindow 
{
    public UILabel lbTimeCD;
    public UILabel lbCost;
    public UILabel lbBuyNum;
    ClientAccount account { get { return AccountSet.Instance.self; } }

    public override void RefreshInfo()
    {
        lbTimeCD.text = GetNextTimeDelay();
        // The rate is a fraction: 0.2 shows "+20%".
        lbBuyNum.text = "+" + (_XmlSet.Instance.accountParam.BuyLoyaltyAddRate*100).ToString() + "%";
        lbCost.text = account.RecoverProsperityAndLoyaltyCost.ToString();
        lbCost.color = account.deposit < account.RecoverProsperityAndLoyaltyCost ? Color.red : Color.white; //消耗不足变红色

    }

    private void OnClick()
    {
        if (state == State.Opened)
        {
            Close();
        }
    }

    private void OnClick_Buy()
    {
        // With too little deposit the window closes and the charge screen opens. With full loyalty
        // it stays open and only shows a tip.
        if (account.deposit < _XmlSet.Instance.accountParam.BuyLoyaltyCost)
        {
            UIMessage.instance.SendMes(UITextLib.Text("ui_Store_NeedDeposit"));
            Close();
            Client.instance.JavaRequest_GcShowCharge();
        }
        else
        {
            if (account.loyalty >= account.loyaltyMax)
            {
                UIMessage.instance.SendMes(UITextLib.Text("ui_WinCenter_Tips"));
                return;
            }
            
            account.RequestBuyLoyalty();
            Close();
        }
        

    }

    /// <summary>
    /// Runs every update so the countdown ticks, and Escape closes the window.
    /// </summary>
    protected override void UpdateInfo()
    {
        lbTimeCD.text = GetNextTimeDelay();
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Close();
        }
    }

    /// <summary>
    /// Seconds until the next multiple of restTime, counted from local midnight. With restTime 3600
    /// at 10:15:30 it shows "0:44:30". Parts are not zero-padded, and restTime must not be zero.
    /// </summary>
    private string GetNextTimeDelay()
    {
        int c = (int)(_XmlSet.Instance.accountParam.restLoyalty.restTime - (DateTime.Now.TimeOfDay.TotalSeconds % _XmlSet.Instance.accountParam.restLoyalty.restTime));
        int h = c / 3600;
        int m = (c % 3600) / 60;
        int s = (c % 3600) % 60;
        return h.ToString() + ":" + m.ToString() + ":" + s.ToString();
    }

}
