using System;
using UnityEngine;

/// <summary>
/// One row of the mail list. Subclasses fill the labels in OnShow and choose the visible buttons
/// with UpdateButton.
/// </summary>
public class UIMailElement : MonoBehaviour
{
    /// <summary>
    /// Each value is a single bit, so several buttons combine in one mask; for example, delete |
    /// attack is 40.
    /// </summary>
    public enum ButtonFlag
    {
        none = 0,
        accept = 1,
        refuse = 2,
        visit = 4,
        delete = 8,
        attention = 16,
        attack = 32,
        /// <summary>
        /// 收礼按钮。
        /// </summary>
        receive = 64,
    }

    public ClientMail mail { get; private set; }

    public UILabel labTitle;

    public UILabel labContent;

    public UILabel labRemark;

    public UILabel labTime;

    public UIGrid grid;
    public UIButton btnAccept;
    public UIButton btnRefuse;
    public UIButton btnVisit;
    public UIButton btnDelete;
    public UIButton btnAttention;
    public UIButton btnAttack;
    public UIButton btnReceive;

    public UIMailPage page;

    protected ClientAccount self { get { return AccountSet.Instance.current; } }

    #region virtual method

    /// <summary>
    /// mail is set before OnShow so overrides can read it.
    /// </summary>
    public void Show(ClientMail _mail)
    {
        mail = _mail;
        OnShow();
    }

    protected virtual void OnShow()
    {

    }

    /// <summary>
    /// The base handles delete and receive. Subclasses call it and then handle the rest.
    /// </summary>
    protected virtual void OnButton(ButtonFlag flag)
    {
        switch (flag)
        {
            case ButtonFlag.delete:
                page.DeleteElement(this);
                UIMessage.instance.SendMes(UITextLib.Text("Ui_UiTips_DeleteMail"));
                break;
            case ButtonFlag.receive:
                page.ReceiveElement(this);
                break;
        }
    }

    /// <summary>
    /// A button is shown only if its bit is set in flag, and unassigned buttons are skipped. The
    /// grid is repositioned afterwards so hidden buttons leave no gaps. Each call replaces the
    /// whole set.
    /// </summary>
    protected void UpdateButton(ButtonFlag flag)
    {
        if (btnAccept != null)
        {
            NGUITools.SetActive(btnAccept.gameObject, (flag & ButtonFlag.accept) != 0);
        }
        if (btnRefuse != null)
        {
            NGUITools.SetActive(btnRefuse.gameObject, (flag & ButtonFlag.refuse) != 0);
        }
        if (btnVisit != null)
        {
            NGUITools.SetActive(btnVisit.gameObject, (flag & ButtonFlag.visit) != 0);
        }
        if (btnDelete != null)
        {
            NGUITools.SetActive(btnDelete.gameObject, (flag & ButtonFlag.delete) != 0);
        }
        if (btnAttention != null)
        {
            NGUITools.SetActive(btnAttention.gameObject, (flag & ButtonFlag.attention) != 0);
        }
        if (btnAttack != null)
        {
            NGUITools.SetActive(btnAttack.gameObject, (flag & ButtonFlag.attack) != 0);
        }
        if (btnReceive != null)
        {
            NGUITools.SetActive(btnReceive.gameObject, (flag & ButtonFlag.receive) != 0);
        }
        grid.Reposition();
    }

    #endregion

    #region invoker

    /// <summary>
    /// Every button routes here. The sender is matched against each button, so a click sends that
    /// button's own flag.
    /// </summary>
    private void OnClickButton(GameObject sender)
    {
        if (btnAccept != null && btnAccept.gameObject == sender.gameObject)
        {
            OnButton(ButtonFlag.accept);
        }
        if (btnRefuse != null && btnRefuse.gameObject == sender.gameObject)
        {
            OnButton(ButtonFlag.refuse);
        }
        if (btnVisit != null && btnVisit.gameObject == sender.gameObject)
        {
            OnButton(ButtonFlag.visit);
        }
        if (btnDelete != null && btnDelete.gameObject == sender.gameObject)
        {
            OnButton(ButtonFlag.delete);
        }
        if (btnAttention != null && btnAttention.gameObject == sender.gameObject)
        {
            OnButton(ButtonFlag.attention);
        }
        if (btnAttack != null && btnAttack.gameObject == sender.gameObject)
        {
            OnButton(ButtonFlag.attack);
        }
        if (btnReceive != null && btnReceive.gameObject == sender.gameObject)
        {
            OnButton(ButtonFlag.receive);
        }
    }

    #endregion

    #region property

    /// <summary>
    /// Compares calendar fields from year down to minute, and the first field where now is larger
    /// decides the text. For example, a day difference of 10 gives 1 week (10 / 7 by integer
    /// division), while 5 gives 5 days. When no field is larger, the soon text is shown.
    /// </summary>
    public string timeDiffText
    {
        get
        {
            int dt = DateTime.Now.Year - mail.time.Year;
            if (dt > 0)
            {
                return string.Format(UITextLib.Text("ui_relative_time_year"), dt);
            }
            dt = DateTime.Now.Month - mail.time.Month;
            if (dt > 0)
            {
                return string.Format(UITextLib.Text("ui_relative_time_month"), dt);
            }
            dt = DateTime.Now.Day - mail.time.Day;
            if (dt > 7)
            {
                return string.Format(UITextLib.Text("ui_relative_time_week"), dt /7);
            }
            dt = DateTime.Now.Day - mail.time.Day;
            if (dt > 0)
            {
                return string.Format(UITextLib.Text("ui_relative_time_day"), dt);
            }
            dt = DateTime.Now.Hour - mail.time.Hour;
            if (dt > 0)
            {
                return string.Format(UITextLib.Text("ui_relative_time_hour"), dt);
            }
            dt = DateTime.Now.Minute - mail.time.Minute;
            if (dt > 0)
            {
                return string.Format(UITextLib.Text("ui_relative_time_minute"), dt);
            }
            return UITextLib.Text("ui_relative_time_soon");
        }
    }

    #endregion

}
