using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using elnovik;
using elnovik.xml;

public class UIMoreDeposit : UIWindow
{
    public UIButton btnBuy;
    public UIButton btnGet;
    public UIButton btnCharge;
    public UILabel labTime;
    public UILabel labDepositThis;//充值部分
    public UILabel labDeposit;//返利部分
    public UILabel labGot;//您已领取
    public UISprite DepositThis;//充值部分
    public UISprite Deposit;//返利部分

    /// <summary>
    /// Read from the account set each time it is used.
    /// </summary>
    private ClientAccount account { get { return AccountSet.Instance.current; } }
    /// <summary>
    /// Read once at construction as well; the offer times and amounts stay as they were when the
    /// component was created.
    /// </summary>
    private ActivityConfig.DepositMore depositMore = _XmlSet.Instance.activityConfig.depositMore;

    public UIMoreDeposit()
    {
    }

    /// <summary>
    /// Picks one of four layouts: bought and claimable today, bought and already claimed today, not
    /// bought inside the offer period, and not bought after or outside it.
    /// </summary>
    public override void RefreshInfo()
    {
        // Amount is spend times percent, truncated to an integer: spend 100 and percent 0.35 show
        // 35.
        this.labDepositThis.text = string.Format("{0}{1}",UITextLib.Text("ui_MoreDep_Deposit"), ((Int32)(depositMore.spend * depositMore.percent)).ToString()); 
        // Multiplies the same truncated amount by moreDeposit: with 35 per unit and moreDeposit 4
        // this shows 140.
        this.labDeposit.text = string.Format("{0}{1}", UITextLib.Text("ui_MoreDep_RestDeposit"), (account.moreDeposit *((Int32)(depositMore.spend * depositMore.percent))).ToString());
        if (account.moreDeposit > 0)//已经购买了
        {
            if (account.moreDepositToday > 0)//今天还能领取奖励
            {
                NGUITools.SetActive(btnGet.gameObject, true);
                NGUITools.SetActive(btnBuy.gameObject, false);
                NGUITools.SetActive(btnCharge.gameObject, false);

                NGUITools.SetActive(labDepositThis.gameObject, true);
                NGUITools.SetActive(labDeposit.gameObject, true);
                NGUITools.SetActive(DepositThis.gameObject, true);
                NGUITools.SetActive(Deposit.gameObject, true);
                NGUITools.SetActive(labTime.gameObject, true);

                NGUITools.SetActive(labGot.gameObject, false);
            }
            else
            {
                NGUITools.SetActive(btnGet.gameObject, false);
                NGUITools.SetActive(btnBuy.gameObject, false);
                NGUITools.SetActive(btnCharge.gameObject, false);

                NGUITools.SetActive(labDepositThis.gameObject, false);
                NGUITools.SetActive(labDeposit.gameObject, true);
                NGUITools.SetActive(DepositThis.gameObject, false);
                NGUITools.SetActive(Deposit.gameObject, true);
                NGUITools.SetActive(labTime.gameObject, true);

                NGUITools.SetActive(labGot.gameObject, true);
            }
        }
        else 
        {
            // Both ends of the offer period are inclusive.
            if (DateTime.Now >= depositMore.beginTime && DateTime.Now <= depositMore.endTime)//没有则如果是活动时间，就像最上面那个布局一样显示按钮
            {
                NGUITools.SetActive(btnGet.gameObject, false);
                NGUITools.SetActive(btnBuy.gameObject, true);
                NGUITools.SetActive(btnCharge.gameObject, true);
                NGUITools.SetActive(labTime.gameObject, true);

                NGUITools.SetActive(labDepositThis.gameObject, false);
                NGUITools.SetActive(labDeposit.gameObject, false);
                NGUITools.SetActive(DepositThis.gameObject, false);
                NGUITools.SetActive(Deposit.gameObject, false);

                NGUITools.SetActive(labTime.gameObject, true);
                NGUITools.SetActive(labGot.gameObject, false);
            }
            else 
            {
                btnGet.gameObject.SetActive(false);
                NGUITools.SetActive(btnBuy.gameObject, false);
                NGUITools.SetActive(btnCharge.gameObject, false);

                NGUITools.SetActive(labDepositThis.gameObject, false);
                NGUITools.SetActive(labDeposit.gameObject, false);
                NGUITools.SetActive(DepositThis.gameObject, false);
                NGUITools.SetActive(Deposit.gameObject, false);

                NGUITools.SetActive(labTime.gameObject, true);
                NGUITools.SetActive(labGot.gameObject, false);
                labTime.text = UITextLib.Text("ui_MoreDep_EndTime");
            }
        }
        // Starts the countdown by name; SetTime then restarts itself, so the label is rewritten
        // every second while this component runs.
        StartCoroutine("SetTime");
    }

    public void btnBuy_Click()
    {
        // Checked locally against the configured spend before any request is sent.
        if (account.deposit < _XmlSet.Instance.activityConfig.depositMore.spend)
        {
            UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NoRMB"));
            return;
        }
        account.RequestMoreDepositBuy();
    }

    public void btnGet_Click()
    {
        account.RequestMoreDepositGet();
    }

    protected override void OnOpen()
    {
        // Subscribed only while open and removed in OnClose, so replies are handled only while the
        // window is shown.
        Client.instance.response[OperationCode.S2C.account].Event += this.Response_Account_MD;
        base.OnOpen();
    }

    protected override void OnClose()
    {
        Client.instance.response[OperationCode.S2C.account].Event -= this.Response_Account_MD;
        base.OnClose();
    }

    protected void Response_Account_MD(Dictionary<byte, System.Object> param)
    {
        // Only replies carrying key 9, 70 or 71 redraw the window; other account replies are
        // ignored.
        if (param.ContainsKey((byte)9) || param.ContainsKey((byte)70)|| param.ContainsKey((byte)71))
        {
            this.RefreshInfo();
        }
    }

    private IEnumerator SetTime()
    {
        // Waits one second before the first write, so the label keeps its RefreshInfo text for
        // that second.
        yield return new WaitForSeconds(1.0f);
        if (depositMore.endTime > DateTime.Now)
        {
            TimeSpan dt = depositMore.endTime - DateTime.Now;
            // TotalHours folds days into hours and nothing is zero padded: 1 day 2 h 5 min 7 s
            // shows "26:5:7".
            this.labTime.text = string.Format("{0}{1}", UITextLib.Text("ui_MoreDep_RestTime"), (string.Format("{0}:{1}:{2}", (int)dt.TotalHours, dt.Minutes, dt.Seconds)));
        }else
        {
            this.labTime.text = UITextLib.Text("ui_MoreDep_EndTime");
        }
        StartCoroutine("SetTime");
    }
}
