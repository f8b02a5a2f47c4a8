using System.Collections.Generic;
using UnityEngine;
using elnovik;
using elnovik.excel;
using belratia.client;

/// <summary>
/// Base for mails that have a sender account. It queries the sender's head and encounter data and
/// redraws once they arrive.
/// </summary>
public class UIMailElementSender : UIMailElement
{
    ClientAccount sender;

    #region virtual method

    protected virtual void OnShow(ClientAccount sender, bool received)
    {

    }

    #endregion

    #region protected override method

    protected override void OnShow()
    {
        Dictionary<int, List<object>> query = new Dictionary<int, List<object>>();
        List<object> keys = new List<object>();
        keys.Add(Account.SyncKey.profileID);
        keys.Add(Account.SyncKey.encounterGarrisonID);
        query[(int)Account.QueryCategory.Attribute] = keys;
        // The new reference is taken before the old one is released. Swapping the order would
        // release the account first even when both mails share a sender.
        ClientAccount oldSender = sender;
        ClientAccount newSender = AccountSet.Instance.Refrence(mail.from);
        if (oldSender != null)
        {
            AccountSet.Instance.Release(oldSender);
        }
        sender = newSender;
        // Draws the placeholder at once; AccountReceived redraws with received true.
        OnShow(sender, false);
        sender.Query(query, AccountReceived);
    }
    #endregion
    void AccountReceived(cslib.Account.QueryResult result)
    {
        OnShow(sender, true);
    }

    protected override void OnButton(ButtonFlag flag)
    {
        // The base runs first so delete and receive still work here.
        base.OnButton(flag);
        switch (flag)
        {
            case ButtonFlag.refuse:
                page.DeleteElement(this);
                UIMessage.instance.SendMes(string.Format(UITextLib.Text("Ui_UiTips_RefuseFocus"), sender.nickname));
                break;
            case ButtonFlag.visit:
                Client.instance.RequestVisit(sender.id);
                if (SceneBase.instance != null)
                {
                    SceneBase.instance.BackUI();
                }
                break;
            // Accepting a request and following both send an attention request by nickname, then
            // remove the mail.
            case ButtonFlag.accept:
            case ButtonFlag.attention:
                Client.instance.RequestAttention(sender.nickname);
                page.DeleteElement(this);
                break;
            case ButtonFlag.attack:
                RequestAttack();
                break;
        }
    }

    void RequestAttack()
    {
        // At least one against token is needed; otherwise a prompt is shown and nothing is
        // requested.
        if (AccountSet.Instance.self.againstToken < 1)
        {
            UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NoToken"));
            return;
        }
		GsRandomWar grw = Client.instance.gsRandomWar;
        grw.SetOpponent(sender.id, OnOpponentQueried);
    }

    /// <summary>
    /// Runs once the opponent is set. It opens the garrison screen on the random war stage, and the
    /// war starts only on confirm.
    /// </summary>
    void OnOpponentQueried()
    {
		UIManager.instance.garrisonRoot.garrison = AccountSet.Instance.self.encounterGarrison;
		UIManager.instance.garrisonRoot.stageID = elnovik.xml._XmlSet.Instance.battleParam.stage.randomWar;
        UIManager.instance.garrisonRoot.confirmAction = OnConfirmAttack;
        UIManager.instance.garrisonRoot.Open();
    }

    void OnConfirmAttack()
    {
        Client.instance.RequestStartRandomWar(Client.instance.gsRandomWar.Opponent.id);
        page.DeleteElement(this);
    }
}
