using UnityEngine;
using System;
using System.Collections.Generic;
using belratia.client;

public class UICostWindow : UIWindow 
{
    public  static UICostWindow Instance { get; private set; }
    public UICostWindow()
    {
        // Set in the constructor, so Instance points to the last UICostWindow constructed.
        Instance = this;
    }

    public UIGrid grid;
    public GameObject itemPrefab;
    public UILabel labTitle;
    public UIButton btnOK;

    public string packID { get; set; }

    bool confirm;

    System.Action<bool> actionResult;
    GridItemBuffer<RewardElement> itemBuffer = new GridItemBuffer<RewardElement>();

    #region 重写
    private ClientAccount account { get { return AccountSet.Instance.self; } }

    public void Open(string title, string _packageID, System.Action<bool> _actionResult)
    {
        labTitle.text = title;
        packID = _packageID;
        actionResult = _actionResult;

        base.Open();
    }

    public override void Close()
    {
        base.Close();
        // Every close reports to the callback once. Only OnClick_OK sets confirm, so any other
        // close reports false.
        if (actionResult != null)
            actionResult(this.confirm);

        // State is cleared after the callback, so each Open must supply its own package and
        // callback.
        packID = null;
        confirm = false;
        actionResult = null;
    }

    public override void RefreshInfo()
    {
        base.RefreshInfo();
        List<ResFactorItem> outputItems = new List<ResFactorItem>();
        PackageHelper.Instance.Parse(packID, outputItems, null);

        itemBuffer.BeginFill(grid, itemPrefab);
        foreach (var item in outputItems)
        {
            RewardElement ctrlItem = itemBuffer.Pick();
            ctrlItem.SetData(item, RewardElement.ShowType.cost);
        }
        itemBuffer.EndFill();
            
    }
    #endregion

    void OnClick_OK(object sender)
    {
        // Resources are checked again when OK is pressed, since they may have changed after
        // opening.
        if (!account.CheckPack(packID))
        {
            UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NoRes"));
            return;
        }
        // Must be set before Close so the callback receives true.
        confirm = true;
        Close();
    }
}
