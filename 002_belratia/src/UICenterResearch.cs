using UnityEngine;
using cslib;
using elnovik.excel;
using elnovik;
using System.Collections.Generic;

public class UICenterResearch : UIWindow
{
    public UIGrid grid;

    public GameObject prefab;
    private GridItemBuffer<UIScienceElement> itemBuffer = new GridItemBuffer<UIScienceElement>();
   
    /// <summary>
    /// Read from the account set each time it is used.
    /// </summary>
    private ClientAccount _selfAccount { get { return AccountSet.Instance.current; } }

    protected override void OnOpen()
    {
        // Any science message refreshes the grid while the window is open.
        Client.instance.response[OperationCode.S2C.science].Event += new Client.ResponseHandler.EventWrapper.ResponseEvent(UICenterResearch_Event);
    }

    protected override void OnClosed()
    {
        Client.instance.response[OperationCode.S2C.science].Event -= new Client.ResponseHandler.EventWrapper.ResponseEvent(UICenterResearch_Event);
    }

    public override void RefreshInfo()
    {
        itemBuffer.BeginFill(grid, prefab);
        foreach (elnovik.excel.Science item in _ExcelSet.Instance.science.Items.Values)
        {
            UIScienceElement ctrl = itemBuffer.Pick();
            ctrl.parent = this;
            ctrl.Show(item);
        }
        itemBuffer.EndFill();
    }

    public void Upgrade_SoldierLevel()
    {
    }
    /// <summary>
    /// 请求科技升级
    /// </summary>
    /// <param name="science"></param>
    public void Upgrade(elnovik.excel.Science science)
    {
        // Checks run in this order: materials, then rank, then the level cap.
        if (!_selfAccount.CheckPack(science.requiredMaterialGroup))
        {
            UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_ResearchFail"));
            return;
        }
        if (_selfAccount.rank < science.requiredRankLevel)
        {
            UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NoLordLv"));
            return;
        }

        // An unresearched science starts from level 0.
        int oldLevel = 0;
        if (_selfAccount.ClientSciences.ContainsKey(science.id))
        {
            elnovik.Science sci = _selfAccount.ClientSciences[science.id];
            oldLevel = sci.level;
            // science.level is the cap. Owning level 3 of a science capped at 3 blocks the
            // request.
            if (1 + oldLevel > science.level)
            {
                UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_ResearchFail2"));
                return;
            }
        }

        _selfAccount.UpgradeScience(science.id, oldLevel);
    }

    private void UICenterResearch_Event(Dictionary<byte, object> parameters)
    {
        // The response parameters are not inspected, so every response shows the completion
        // prompt.
        RefreshInfo();  
        UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_ResearchComplete")); //提示：科技研究完成
    }
}
