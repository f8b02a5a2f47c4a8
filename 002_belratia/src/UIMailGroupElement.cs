/*
 * Drives one tab of the mail window, bound to a single mail type: it keeps a badge with that
 * type's new-mail count and fills the tab's page. Enabling refreshes the badge, points the page at
 * the type and loads mail if there is new mail and the page is visible. Mail and logout handlers
 * are attached in Start and removed in OnDestroy. Activating the tab gives it the window's focus,
 * which content events require before they touch the page.
 */
using System;
using UnityEngine;
using elnovik;

public class UIMailGroupElement : MonoBehaviour 
{
    ClientAccount account;

    public Mail.Type mailType;

    public UIMailPage page;

    public GameObject notifyNode;

    public UILabel labNotify;
    
    #region cycle

    void OnEnable()
    {
        account = AccountSet.Instance.self;
        RefreshMark();
        page.MailType = mailType;
            
        if (MailHelper.Instance.GetNewMailCount(mailType) > 0 && page.gameObject.activeSelf)
        {
            OnPageShow();
        }
    }

    void Start()
    {
        // Attached once for the object's life, so the badge keeps updating from count events while
        // the element is disabled.
        MailHelper.Instance.MailEvent += OnMailEvent;
        Client.instance.logoutEvent += OnLogoutEvent;
    }
    void OnDestroy()
    {
        Client.instance.logoutEvent -= OnLogoutEvent;
        MailHelper.Instance.MailEvent -= OnMailEvent;
    }
    #endregion
    
    void OnMailEvent(MailHelper.EventType eventType, object param)
    {
        switch (eventType)
        {
            case MailHelper.EventType.count:
                RefreshMark();
                break;
            case MailHelper.EventType.content:
                ClientMail mail = param as ClientMail;
                // Mail of other types, or mail arriving while the page is hidden or shows another
                // tab, is ignored. While the group is still requesting, mails are appended one by
                // one; otherwise the page is rebuilt.
                if (mail.type == mailType && page.gameObject.activeSelf && UIManager.instance.winMail.FocusElement == this)
                {
                    MailHelper.Group group = MailHelper.Instance.RetreiveGroup(mailType);
                    if (group.Requesting)
                    {
                        page.AppendMail(mail);
                    }
                    else
                    {
                        page.Refresh();
                    }
                }
                break;
        }
    }

    void OnLogoutEvent()
    {
        page.Clear();
    }

    void RefreshMark()
    {
        int newCount = MailHelper.Instance.GetNewMailCount(mailType);
        // At zero the label still reads "0", but the badge node is hidden.
        labNotify.text = newCount.ToString();
        NGUITools.SetActive(notifyNode, newCount > 0);
    }

    #region invoker

    /// <summary>
    /// Unchecking only hides the page; focus stays with this element until another tab takes it.
    /// </summary>
    void OnActivate(bool isChecked)
    {
        NGUITools.SetActive(page.gameObject, isChecked);
        if (isChecked)
        {
            UIManager.instance.winMail.FocusElement = this;
            page.MailType = mailType;
            OnPageShow();
        }
    }

    void OnPageShow()
    {
        MailHelper.Group group = MailHelper.Instance.RetreiveGroup(mailType);
        int newCount = MailHelper.Instance.GetNewMailCount(mailType);
        // New mail with cached mails rebuilds the page; new mail with an empty group requests it,
        // and arrivals come back through OnMailEvent. Without new mail the page is rebuilt only if
        // it reports no earlier refresh.
        if (newCount > 0)
        {
            if (group.mails.Count > 0)
            {
                page.Refresh();
            }
            else
            {
                MailHelper.Instance.RequestMail(mailType);
            }
        }
        else if (!page.Refreshed)
        {
            page.Refresh();
        }
        UIManager.instance.winMail.IsShowAllDeleteBtn();
    }
    #endregion
}
