using System;
using UnityEngine;
using elnovik;
using elnovik.xml;

public class UIPVPWindow : UIWindow {
    public UIPVPMain pvpMainWindow;
    public UIPVPList pvpListWindow;
    public string curHero;
    public int ShowMainOrList = 1;
    

    public void OpenMainOrList(int i)
    {
        ShowMainOrList = i;
        // 1 shows the main page; any other value shows the list.
        if (ShowMainOrList == 1)
        {
            CloseChildWindow(pvpListWindow);
            OpenChildWindow(pvpMainWindow);
        }
        else 
        {
            CloseChildWindow(pvpMainWindow);
            OpenChildWindow(pvpListWindow);
        }
        this.Open();
    }

    protected override void OnOpen()
    {
        // List replies are handled only between open and close.
        Client.instance.response[OperationCode.S2C.returnPVPList].Event += pvpListWindow.Response_SelectPageResult;
    }

    protected override void OnClose()
    {
        Client.instance.response[OperationCode.S2C.returnPVPList].Event -= pvpListWindow.Response_SelectPageResult;
    }

    public override void RefreshInfo()
    {
        // Only the main page is refreshed here; the list refreshes on its own replies.
        if (ShowMainOrList == 1)
        {
            pvpMainWindow.RefreshMainInfo();
        }
    }

    //接受UIHeroList传过来的英雄信息
    public override void OnSelectElement(System.Object element)
    {
        // Allowed hours run from the begin hour up to but not including the end hour: begin 12 and
        // end 14 allow 12:00 to 13:59.
        if (DateTime.Now.Hour < _XmlSet.Instance.accountParam.PVPBeginTime || DateTime.Now.Hour >= _XmlSet.Instance.accountParam.PVPEndTime) 
        {
            UIMessage.instance.SendMes(UITextLib.Text("ui_HeroFight_LordInfo02") + _XmlSet.Instance.accountParam.PVPBeginTime.ToString() + ":00-" + _XmlSet.Instance.accountParam.PVPEndTime.ToString() + ":00");
            return;
        }
        if (AccountSet.Instance.self.level < Convert.ToInt32(_XmlSet.Instance.accountParam.PVPBeginLevel_Iord))
        {
            UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NoLv"));
            return;
        }
        // Uses the same comma field as the daily limit on the main page.
        if (AccountSet.Instance.self.pvpCount >= Convert.ToInt32(AccountSet.Instance.self.PVPCountLevelAndCount.Split(',')[1]))
        {
            UIMessage.instance.SendMes(UITextLib.Text("ui_NoCountToday"));
            return;
        }
        // The element must be a ClientHero; any other type gives null and throws on id.
        curHero = (element as belratia.client.ClientHero).id;
        pvpListWindow.Open();
        pvpMainWindow.Close();
        // Offset 0 requests the page holding the player's own position.
        pvpListWindow.ShowPageList(0);
    }
}
