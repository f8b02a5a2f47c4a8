using System;
using System.Collections.Generic;
using UnityEngine;
using elnovik;
using cslib.LitJson;
using LitJson;
using elnovik.xml;
using System.Text;

public class UINoticeWindow : UIWindow {
    public GameObject prebNotice;
    public UIGrid gridNotice;
    public UILabel lbContent;
    public UIDraggablePanel draggablePanel;
    private List<Notice>         Notices=new List<Notice>();
    private GridItemBuffer<UINoticeLeftElment> noticeElementBuffer = new GridItemBuffer<UINoticeLeftElment>();

    void Awake()
    {
        Client.instance.response[OperationCode.S2C.notice].Event += Reseponse_Notice;
    }

    void OnDestroy()
    {
        Client.instance.response[OperationCode.S2C.notice].Event -= Reseponse_Notice;
    }

    public override void RefreshInfo()
    {
        // With no notices the window is never opened, because base.Open runs only here. Only a closed window is
        // opened: base.Open calls RefreshInfo again.
        if (Notices.Count > 0)
        {
            noticeElementBuffer.BeginFill(gridNotice, prebNotice);
            for (int i = 0; i < Notices.Count; i++)
            {
                UINoticeLeftElment eachNotice = noticeElementBuffer.Pick();
                eachNotice.parent = this;
                // All entries share this window as radio root, so only one checkbox can be checked
                // at a time.
                eachNotice.uiCheck.radioButtonRoot = transform;
                eachNotice.Show(Notices[i]);
            }
            noticeElementBuffer.EndFill();
            if (state == State.Closed)
                base.Open();
        }
    }

    public override void Open()
    {
        // Does not open the window directly; it loads the notices, and RefreshInfo opens the
        // window when any arrive.
        GetNotice(); 
    }

    protected override void OnClosed()
    {
   
    }

    /// <summary>
    /// 接受来自服务器的公告.
    /// </summary>
    /// <param name="parameters"></param>
    public void Reseponse_Notice(Dictionary<byte, System.Object> parameters)
    {
        // Key 0 must be present; the value is a JSON list of notices.
        var noticeData =parameters[(byte)0];
        // An empty payload keeps the previously loaded notices and does not refresh.
        if (!String.IsNullOrEmpty(noticeData.ToString()))
        {
            Notices = JsonMapper.ToObject<List<Notice>>(noticeData.ToString());
            RefreshInfo();
        }

    }

    private void OnClick()
    {
        Close();
    }

    /// <summary>
    /// 改变公告
    /// </summary>
    /// <param name="notice"></param>
    public void ChangeNotice(Notice notice)
    {
        lbContent.text = notice.Content;
        // Scrolls back to the top so a long previous notice does not leave the new one mid-panel.
        draggablePanel.ResetPosition();
    }

    /// <summary>
    /// Gets the notice.
    /// </summary>
    private void  GetNotice()
    {
        // Downloads the notice list as a UTF-8 JSON array from the configured notice server, without
        // waiting for it; a failed download leaves the notices as they were.
        WWWDownload.New().Download(_XmlSet.Instance.accountParam.noticeServer, OnNoticeDownloaded);
    }

    private void OnNoticeDownloaded(WWW www)
    {
        string respHtml = www.text;
        if (!String.IsNullOrEmpty(respHtml))
        {
            Notices = JsonMapper.ToObject<List<Notice>>(respHtml);
            RefreshInfo();
        }
    }
}
