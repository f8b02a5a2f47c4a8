using System;
using UnityEngine;

using belratia.client;
using elnovik.xml;
using cslib;
using elnovik.excel;

public class UIMailWindow : UIWindow
{
    public UIButton allDelMail;


    

    public UIMailGroupElement FocusElement { get; set; }

    private bool bInitOpenWind = false;


    /// <summary>
    /// The delete-all button is hidden only on the first open. Later opens keep whatever
    /// IsShowAllDeleteBtn last set.
    /// </summary>
    protected override void OnOpen()
    {
        if (bInitOpenWind == false)
        {
            allDelMail.gameObject.SetActive(false);
            bInitOpenWind = true;
        }
    }



    public override void RefreshInfo()
    {
        if (FocusElement != null)
        {
            FocusElement.page.Refresh();
        }
    }


    /// <summary>
    /// Asks for confirmation only when the focused page shows at least one mail. FocusElement must
    /// be set.
    /// </summary>
    public void OnClick_DeleteGroupcMail(object sender)
    {
        if (FocusElement.page.Itemuffer.visibleNum > 0)
        {
            QueryConfimDeleteGroupMail();
        }
    }
    public void QueryConfimDeleteGroupMail()
    {
        string str = string.Format(UITextLib.Text("ui_Prompt_MailDeleteConfirm"));

        UIMessage.instance.winConfirm.labMessage.text = str;
        UIMessage.instance.winConfirm.call = OnClick_ConfimDeleteAll;
        UIMessage.instance.winConfirm.Open();
    }

    public void OnClick_ConfimDeleteAll()
    {
        UIMessage.instance.winConfirm.Close();
        FocusElement.page.DeleteAllItem();
    }

    /// <summary>
    /// System mail never gets the delete-all button. Other types show it only while at least one
    /// mail is visible.
    /// </summary>
    public void IsShowAllDeleteBtn()
    {
        if (FocusElement.page.MailType == elnovik.Mail.Type.system)
        {
            allDelMail.gameObject.SetActive(false);
            return;
        }
        if (FocusElement.page.Itemuffer.visibleNum > 0)
            allDelMail.gameObject.SetActive(true);
        else
            allDelMail.gameObject.SetActive(false);
    }
}
