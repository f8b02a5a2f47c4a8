/*
 * Shows one mail type's mails in a scrolling grid and keeps the shared mail store and the server
 * in step with it. Update calls CheckRequest every frame and asks the mail helper for more mail
 * when the grid holds less than a page or is scrolled to its far end. Refresh rebuilds the grid
 * from the group's mails, newest first, while AppendMail adds one element at the end; both clear
 * the mail count and mark the page refreshed. Deleting or claiming hides the element, removes the
 * mail from the helper and sends the matching request. After each refresh, append, delete or
 * claim, the mail window re-checks its delete-all button.
 */
using System;
using UnityEngine;

using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using belratia.client;
using elnovik.xml;
using cslib;
using elnovik.excel;


public class UIMailPage : MonoBehaviour
{
    public UIGrid elementGrid;
    public GameObject elementPrefab;
    public BelratiaDraggablePanel panel;

    protected GridItemBuffer<UIMailElement> itemBuffer = new GridItemBuffer<UIMailElement>();

    elnovik.Mail.Type mailType;

    /// <summary>
    /// A page that turns to another type counts as not yet refreshed, so it is rebuilt for that type.
    /// </summary>
    public elnovik.Mail.Type MailType
    {
        get { return mailType; }
        set { Refreshed &= value == mailType; mailType = value; }
    }

    public bool Refreshed { get; private set; }

    
    public GridItemBuffer<UIMailElement> Itemuffer
    {
        get { return itemBuffer; }
        protected set { itemBuffer = value; }
    }

    
    protected ClientAccount account { get { return AccountSet.Instance.self; } }

    void Update()
    {
        if (CheckRequest())
            MailHelper.Instance.RequestMail(MailType);
    }

    bool CheckRequest()
    {
        MailHelper.Group group = MailHelper.Instance.RetreiveGroup(MailType);
        // A group that has come back empty, or one already being requested, is skipped, so Update
        // does not resend while a request is in flight.
        if (group.EmptyResult)
            return false;
        if (group.Requesting)
            return false;

        // 货到临盆缺斤少两的时候
        if (itemBuffer.visibleNum < elnovik.xml._XmlSet.Instance.accountParam.mail.PageCapacity)
            return true;
        // With a full page shown, more mail is wanted only once the panel sits at the far end of
        // the grid's own axis, a scroll value of 1.
        if (elementGrid.arrangement == UIGrid.Arrangement.Horizontal)
        {
            if (panel.hScrollValue >= 1)
                return true;
        }
        else
        {
            if (panel.vScrollValue >= 1)
                return true;
        }
        return false;
    }


    public void Clear()
    {
        // The scroll is reset only if items were visible, and this happens before the buffer
        // empties.
        if (itemBuffer.visibleNum > 0)
            this.panel.SetScrollValue(0, 0);
        itemBuffer.Clear();
    }

    public void Refresh()
    {
        MailHelper.Instance.ClearMailCount(MailType);
        Refreshed = true;

        MailHelper.Group group = MailHelper.Instance.RetreiveGroup(MailType);

        var mails = group.mails.ToList();
        // Compares p2 to p1, so a time of 200 sorts before 100 and the newest mail is shown first.
        mails.Sort((p1, p2) => p2.Value.time.CompareTo(p1.Value.time));

        // Each mail gets one element from Pick between BeginFill and EndFill.
        itemBuffer.BeginFill(elementGrid, elementPrefab);
        foreach (var pair in mails)
        {
            UIMailElement element = itemBuffer.Pick();
            element.page = this;
            element.Show(pair.Value);
        }
        itemBuffer.EndFill();
        elementGrid.Reposition();
        this.panel.SetScrollValue(0, 0);
        UIManager.instance.winMail.IsShowAllDeleteBtn();
    }

    public void AppendMail(ClientMail mail)
    {
        MailHelper.Instance.ClearMailCount(MailType);
        Refreshed = true;

        itemBuffer.BeginAppend(elementGrid, elementPrefab);
        UIMailElement element = itemBuffer.Pick();
        element.page = this;
        element.Show(mail);
        itemBuffer.EndAppend();
        UIManager.instance.winMail.IsShowAllDeleteBtn();
    }

    public virtual void OnMailButton(UIMailElement.ButtonFlag flag) { }

    public void DeleteAllItem()
    {
        //直接将所有邮件删除
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        // Key 0 holds the mail sub-operation, key 1 the account id and key 2 the mail type; the
        // store and the grid are cleared right after sending, without waiting for a reply.
        parameters[(byte)0] = elnovik.OperationCode.C2SMail.deleteInType;
        int type = (int)MailType;
        parameters[(byte)1] = (int)account.id;
        parameters[(byte)2] = type;
        Client.instance.SendRequest((byte)elnovik.OperationCode.C2S.mail, parameters);
        UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_MailDeleteComplete") );
        MailHelper.Instance.RemoveAllMailInType(MailType);
        UIManager.instance.winMail.IsShowAllDeleteBtn();
        Clear();
    }


    public void DeleteElement(UIMailElement element)
    {
        itemBuffer.Hide(element);
        // With nothing left, the scroll goes back to the start; if the view was at the bottom of a
        // vertical scroll, it is pinned back at the end, value 1, after the element is hidden.
        if (itemBuffer.visibleNum <= 0)
        {
            this.panel.SetScrollValue(0, 0);
        }
        else
            if (panel.vScrollValue >= 1)
                this.panel.SetScrollValue(0, 1);
        
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        parameters[(byte)0] = elnovik.OperationCode.C2SMail.delete;
        // The mail id is cast to int and sent under key 1.
        int id = (int)element.mail.id;
        parameters[(byte)1] = id;
        Client.instance.SendRequest((byte)elnovik.OperationCode.C2S.mail, parameters);

        MailHelper.Instance.RemoveMail(element.mail);


        UIManager.instance.winMail.IsShowAllDeleteBtn();

    }

    /// <summary>
    /// Follows the same steps as DeleteElement but has no empty-list scroll reset, and it sends the
    /// reward request only after the local removal.
    /// </summary>
    public void ReceiveElement(UIMailElement element)
    {
        itemBuffer.Hide(element);
        if (panel.vScrollValue >= 1)
            this.panel.SetScrollValue(0, 1);


        MailHelper.Instance.RemoveMail(element.mail);

        UIManager.instance.winMail.IsShowAllDeleteBtn();


        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        parameters[(byte)0] = elnovik.OperationCode.C2SMail.rewared;
        int id = (int)element.mail.id;
        parameters[(byte)1] = id;
        Client.instance.SendRequest((byte)elnovik.OperationCode.C2S.mail, parameters);
    }

}
