using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using cslib;
using belratia.client;
using elnovik;
using elnovik.xml;
using elnovik.excel;

public class UISweepWindowNew : UIWindow
{
    public void ShowWindow(){this.Open();}
    public ClientMissionGroup missionGroup;
    public UILabel lbFoodNeed;
    public UILabel lbActionNeed;
    public UILabel lbFoodHave;
    public UILabel lbActionHave;
    public UIButton btSweep;
    public UILabel lbTips;
    public UISlider processBar;
    public UILabel bottomLabel;
    public UILabel bottomLabel2;
    public UILabel lbCostRMB;//cost diamond number
    public UISprite spriteRMB;
    public UILabel lbRanText;
    public UIGrid gridMaterial;
    public UIGrid gridCommon;
    public GameObject itemPrefabCommon;
    public GameObject itemPrefabMaterial;
    public UILabel lbFoodNeed_deposit;
    public UILabel lbActionNeed_deposit;
    public UILabel lbFoodHave_deposit;
    public UILabel lbActionHave_deposit;
    public UIButton btSweep_deposit;
    public UILabel bottomLabel_deposit;
    public UILabel bottomLabel2_deposit;
    public UIGrid gridMaterial_deposit;
    public UIGrid gridCommon_deposit;
    private GridItemBuffer<RewardElement> itemBufferCommon = new GridItemBuffer<RewardElement>();
    private GridItemBuffer<RewardElement> itemBufferMaterial = new GridItemBuffer<RewardElement>();
    private GridItemBuffer<RewardElement> itemBufferCommon_deposit = new GridItemBuffer<RewardElement>();
    private GridItemBuffer<RewardElement> itemBufferMaterial_deposit = new GridItemBuffer<RewardElement>();
    /// <summary>
    /// Full duration of the progress bar; a sweep result is never shown before the bar has run this
    /// long.
    /// </summary>
    float processBarShowSecond = 3.0f;//process bar visible seconds
	float curentSecond = 0;
    bool isSweeping = false;
    /// <summary>
    /// The sweep request goes out halfway through the bar, so the reply usually arrives while the
    /// bar is still running.
    /// </summary>
    float delayRequstSecond = 1.5f; //delay time to request sweep result 
    protected override void OnOpen()
    {
        isSweeping = false;
        btSweep.isEnabled = true;
        btSweep_deposit.isEnabled = true;

        // These handlers are added on open and removed in OnClose. The two must stay paired, or a
        // closed window keeps receiving sweep results.
        Client.instance.response[elnovik.OperationCode.S2C.sweepFinish].Event += Response_SweepResult;
        Client.instance.response[elnovik.OperationCode.S2C.depositSweepFinish].Event += Response_DepositSweepResult;

        base.OnOpen();
    }

    protected override void OnClose()
    {
        Client.instance.response[elnovik.OperationCode.S2C.sweepFinish].Event -= Response_SweepResult;
        Client.instance.response[elnovik.OperationCode.S2C.depositSweepFinish].Event -= Response_DepositSweepResult;

        base.OnClose();
    }

    public override void RefreshInfo()
    {
        DoRefresh(false , null , false);
    }

    /// <summary>
    /// With IsSweepFinish false, both panels show the preview rewards and "Before" labels. With
    /// true, only the panel that swept (paid if IsDepositFinish, else free) shows the rolled
    /// chances and "After" labels. The other panel keeps its preview.
    /// </summary>
    private void DoRefresh(bool IsSweepFinish, List<float> chanceList , bool IsDepositFinish)
    {
        ClientAccount selfAccount = AccountSet.Instance.current;
        if (selfAccount == null)
        {
            ClearWindow();
            return;
        }
        // Both the free and the paid cost groups must be set and present in the material table. If
        // either is missing, the whole window is cleared.
        if (missionGroup.record.SweepNeedMaterialGroupID == null || missionGroup.record.DepositSweepNeedMaterialGroupID == null)
        {
            ClearWindow();
            return;
        }
        if (_ExcelSet.Instance.materialGroup.Items.Keys.Contains(missionGroup.record.SweepNeedMaterialGroupID) == false
            || _ExcelSet.Instance.materialGroup.Items.Keys.Contains(missionGroup.record.DepositSweepNeedMaterialGroupID) == false)
        {
            ClearWindow();
            return;
        }

        lbFoodNeed.text = _ExcelSet.Instance.materialGroup.Items[missionGroup.record.SweepNeedMaterialGroupID].food + "/";
        lbActionNeed.text = _ExcelSet.Instance.materialGroup.Items[missionGroup.record.SweepNeedMaterialGroupID].action + "/";
        lbFoodHave.text = selfAccount.food.ToString();
        // A cost turns to the shortfall style only when the current amount is strictly below the
        // need, so an exact match counts as enough.
        if (selfAccount.food < _ExcelSet.Instance.materialGroup.Items[missionGroup.record.SweepNeedMaterialGroupID].food)
            UITextLib.MarkCostText(lbFoodHave, false);
        else
            UITextLib.MarkCostText(lbFoodHave, true);
        lbActionHave.text = selfAccount.actionPower.ToString();
        if (selfAccount.actionPower < _ExcelSet.Instance.materialGroup.Items[missionGroup.record.SweepNeedMaterialGroupID].action)
            UITextLib.MarkCostText(lbActionHave, false);
        else
            UITextLib.MarkCostText(lbActionHave, true);
        NGUITools.SetActive(btSweep.gameObject, true);
        btSweep.isEnabled = true;

        lbFoodNeed_deposit.text = _ExcelSet.Instance.materialGroup.Items[missionGroup.record.DepositSweepNeedMaterialGroupID].food + "/";
        lbActionNeed_deposit.text = _ExcelSet.Instance.materialGroup.Items[missionGroup.record.DepositSweepNeedMaterialGroupID].action + "/";
        lbFoodHave_deposit.text = selfAccount.food.ToString();
        if (selfAccount.food < _ExcelSet.Instance.materialGroup.Items[missionGroup.record.DepositSweepNeedMaterialGroupID].food)
            UITextLib.MarkCostText(lbFoodHave_deposit, false);
        else
            UITextLib.MarkCostText(lbFoodHave_deposit, true);
        lbActionHave_deposit.text = selfAccount.actionPower.ToString();
        if (selfAccount.actionPower < _ExcelSet.Instance.materialGroup.Items[missionGroup.record.DepositSweepNeedMaterialGroupID].action)
            UITextLib.MarkCostText(lbActionHave_deposit, false);
        else
            UITextLib.MarkCostText(lbActionHave_deposit, true);
        NGUITools.SetActive(lbCostRMB.gameObject, true);
        NGUITools.SetActive(spriteRMB.gameObject, true);
        lbCostRMB.text = selfAccount.SweepCostDeposit.ToString();
        // Once the paid sweep count reaches the limit, the paid button is hidden and the tip is
        // shown, but the diamond cost stays visible.
        if (selfAccount.depositSweepCount >= _XmlSet.Instance.accountParam.maxDepositSweepCount)
        { 
            lbTips.gameObject.SetActive(true);
            lbTips.text = UITextLib.Text("ui_Prompt_NoSweepCount");
            UITextLib.MarkCostText(lbTips, false);
            NGUITools.SetActive(btSweep_deposit.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(btSweep_deposit.gameObject, true);
            if(selfAccount.deposit < selfAccount.SweepCostDeposit)
                UITextLib.MarkCostText(lbCostRMB, false);
        }

        if (IsSweepFinish == false)
        {
            RefreshReward(missionGroup.record.SweepGiveMaterialGroupID, null, false);
            RefreshReward(missionGroup.record.DepositSweepGiveMaterialGroupID, null, true);
            bottomLabel.text = UITextLib.Text("ui_title_SweepBaseBefore");
            bottomLabel2.text = UITextLib.Text("ui_title_SweepItemBefore");
            bottomLabel_deposit.text = UITextLib.Text("ui_title_SweepBaseBefore");
            bottomLabel2_deposit.text = UITextLib.Text("ui_title_SweepItemBefore");
        }
        else
        {
            if (IsDepositFinish)
            {
                RefreshReward(missionGroup.record.SweepGiveMaterialGroupID, null, false);
                RefreshReward(missionGroup.record.DepositSweepGiveMaterialGroupID, chanceList, true);
                bottomLabel.text = UITextLib.Text("ui_title_SweepBaseBefore");
                bottomLabel2.text = UITextLib.Text("ui_title_SweepItemBefore");
                bottomLabel_deposit.text = UITextLib.Text("ui_title_SweepBaseAfter");
                bottomLabel2_deposit.text = UITextLib.Text("ui_title_SweepItemAfter");
            }
            else
            {
                RefreshReward(missionGroup.record.SweepGiveMaterialGroupID, chanceList, false);
                RefreshReward(missionGroup.record.DepositSweepGiveMaterialGroupID, null, true);
                bottomLabel.text = UITextLib.Text("ui_title_SweepBaseAfter");
                bottomLabel2.text = UITextLib.Text("ui_title_SweepItemAfter");
                bottomLabel_deposit.text = UITextLib.Text("ui_title_SweepBaseBefore");
                bottomLabel2_deposit.text = UITextLib.Text("ui_title_SweepItemBefore");
            }

        }

        NGUITools.SetActive(processBar.gameObject, false);
        NGUITools.SetActive(gridCommon.gameObject, true);
        NGUITools.SetActive(gridMaterial.gameObject, true);
        NGUITools.SetActive(bottomLabel.gameObject, true);
        NGUITools.SetActive(bottomLabel2.gameObject, true);
        NGUITools.SetActive(gridCommon_deposit.gameObject, true);
        NGUITools.SetActive(gridMaterial_deposit.gameObject, true);
        NGUITools.SetActive(bottomLabel_deposit.gameObject, true);
        NGUITools.SetActive(bottomLabel2_deposit.gameObject, true);
    }

    /// <summary>
    /// Parse splits the reward pack into common items and materials. chanceList is null for a
    /// preview and holds the server's rolled values after a sweep.
    /// </summary>
    void RefreshReward(string rewardPack,List<float> chanceList,bool isDeposit)
    {
        List<ResFactorItem> prefabs = new List<ResFactorItem>();
        List<ResFactorItem> materials = new List<ResFactorItem>();
        PackageHelper.Instance.Parse(rewardPack, prefabs, materials, chanceList);

        // The deposit flag only picks which pair of grids and buffers is filled. Both panels use
        // the same prefabs.
        if (isDeposit)
            itemBufferCommon_deposit.BeginFill(gridCommon_deposit, itemPrefabCommon);
        else
            itemBufferCommon.BeginFill(gridCommon, itemPrefabCommon);
        foreach (ResFactorItem prefabItem in prefabs)
        {
            RewardElement reward = isDeposit ? itemBufferCommon_deposit.Pick() : itemBufferCommon.Pick();
            reward.SetData(prefabItem, RewardElement.ShowType.reward);
        }
        if (isDeposit)
            itemBufferCommon_deposit.EndFill();
        else
            itemBufferCommon.EndFill();

        if (isDeposit)
            itemBufferMaterial_deposit.BeginFill(gridMaterial_deposit, itemPrefabMaterial);
        else
            itemBufferMaterial.BeginFill(gridMaterial, itemPrefabMaterial);
        foreach (ResFactorItem materialItem in materials)
        {
            RewardElement reward = isDeposit ? itemBufferMaterial_deposit.Pick() : itemBufferMaterial.Pick();
            reward.SetData(materialItem, RewardElement.ShowType.reward);
        }
        if (isDeposit)
            itemBufferMaterial_deposit.EndFill();
        else
            itemBufferMaterial.EndFill();
    }

    /// <summary>
    /// The free sweep checks food, then action. The paid sweep adds the count limit and then the
    /// diamond balance. The first failing check decides the single message shown.
    /// </summary>
    private bool ValidateAndShowMessage(bool isDeposit)
    {
        ClientAccount selfAccount = AccountSet.Instance.current;
        if (selfAccount == null)
        {
            return false;
        }
        if (missionGroup == null)
        {
            return false;
        }

        if (isDeposit)
        {
            if (selfAccount.food < _ExcelSet.Instance.materialGroup.Items[missionGroup.record.DepositSweepNeedMaterialGroupID].food)
            {
                UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NoFood"));
                return false;
            }
            if (selfAccount.actionPower < _ExcelSet.Instance.materialGroup.Items[missionGroup.record.DepositSweepNeedMaterialGroupID].action)
            {
                UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NoAction"));
                return false;
            }
            if (selfAccount.depositSweepCount >= _XmlSet.Instance.accountParam.maxDepositSweepCount)
            {
                UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NoSweepCount"));
                return false;
            }
            if (selfAccount.deposit < selfAccount.SweepCostDeposit)
            {
                UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NoRMB"));
                return false;
            }
        }
        else
        {
            if (selfAccount.food < _ExcelSet.Instance.materialGroup.Items[missionGroup.record.SweepNeedMaterialGroupID].food)
            {
                UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NoFood"));
                return false;
            }
            if (selfAccount.actionPower < _ExcelSet.Instance.materialGroup.Items[missionGroup.record.SweepNeedMaterialGroupID].action)
            {
                UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NoAction"));
                return false;
            }
        }

        return true;
    }

    public void OnClick_Sweep()
    {
        if (!ValidateAndShowMessage(false))
        {
            return;
        }

        // Both sweep buttons are disabled here and only re-enabled when a result is handled, so
        // only one request is in flight.
        OpenProcessBar();


        //need to delay some seconds to request
        StartCoroutine(DelaySecondRequestSweep(delayRequstSecond, missionGroup.id, false));
    }

    public void OnClick_DepositSweep()
    {
        if (!ValidateAndShowMessage(true))
        {
            return;
        }

        OpenProcessBar();
        StartCoroutine(DelaySecondRequestSweep(delayRequstSecond, missionGroup.id, true));
    }

    /// <summary>
    /// The mission group ID is captured when the click happens, so the delayed request uses that
    /// group.
    /// </summary>
    public IEnumerator DelaySecondRequestSweep(float delays, string missionGroupID,bool isDeposit)
    {
        yield return new WaitForSeconds(delays);

        if (isDeposit)
            Client.instance.gsMission.RequestDepositSweep(missionGroupID);
        else
            Client.instance.gsMission.RequestFreeSweep(missionGroupID);
    }

    /// <summary>
    /// The window cannot be closed by clicking while a sweep is running.
    /// </summary>
    public void OnClick()
    {
        if (state == State.Opened && !isSweeping)
        {
            Close();
        }
    }

    private void Response_SweepResult(Dictionary<byte, object> parameters)
    {
        StartCoroutine(doResultAfterProcessBarShowEnd(parameters,false));
    }

    private void Response_DepositSweepResult(Dictionary<byte, object> parameters)
    {
        StartCoroutine(doResultAfterProcessBarShowEnd(parameters,true));
    }

    /// <summary>
    /// The reply must carry a string under key 0. Keys 1 to Count-1 are then read in order as
    /// floats into chanceList, so they must be contiguous bytes starting at 1. Without key 0,
    /// chanceList stays null.
    /// </summary>
    private void doResult(Dictionary<byte, object> parameters,bool isDeposit)
    {
        CloseProcessBar();

        string str = null;
        List<float> chanceList = null;
        if (parameters.ContainsKey(0))
        {
            str = (string)parameters[0];
            chanceList = new List<float>();
            for (int i = 1; i < parameters.Count; ++i)
            {
                chanceList.Add((float)parameters[(byte)i]);
            }
        }

        DoRefresh(true, chanceList, isDeposit);
    }

    /// <summary>
    /// This polls every 0.5 s until the bar time reaches 3.0 s. A result that arrives at 1.6 s is
    /// shown at about 3.0 to 3.5 s.
    /// </summary>
    private IEnumerator doResultAfterProcessBarShowEnd(Dictionary<byte, object> parameters,bool isDeposit)
    {
        while (curentSecond < processBarShowSecond)
        {
            yield return new WaitForSeconds(0.5f);
        }
        
        doResult(parameters, isDeposit);
    }

    /// <summary>
    /// Resetting curentSecond restarts both the bar and the gate in doResultAfterProcessBarShowEnd.
    /// A second call during a sweep would delay any pending result.
    /// </summary>
    private void OpenProcessBar()
    {
        isSweeping = true;
        curentSecond = 0;
        btSweep.isEnabled = false;
        btSweep_deposit.isEnabled = false;
        NGUITools.SetActive(processBar.gameObject, true);
        processBar.sliderValue = 0;
        NGUITools.SetActive(gridCommon.gameObject, false);
        NGUITools.SetActive(gridMaterial.gameObject, false);
        NGUITools.SetActive(bottomLabel.gameObject, false);
        NGUITools.SetActive(bottomLabel2.gameObject, false);
        NGUITools.SetActive(gridCommon_deposit.gameObject, false);
        NGUITools.SetActive(gridMaterial_deposit.gameObject, false);
        NGUITools.SetActive(bottomLabel_deposit.gameObject, false);
        NGUITools.SetActive(bottomLabel2_deposit.gameObject, false);

        // The flavour text is looked up by the decimal string of a random index. sweepRanText keys
        // must therefore be numeric strings counting up from 1.
        lbRanText.text = UITextLib.Text(_ExcelSet.Instance.sweepRanText.Items[Math.Random(1, _ExcelSet.Instance.sweepRanText.Items.Count).ToString()].TextID);
    }

    private void CloseProcessBar()
    {
        isSweeping = false;
        NGUITools.SetActive(processBar.gameObject, false);
        btSweep.isEnabled = true;
        btSweep_deposit.isEnabled = true;
    }

    /// <summary>
    /// Time advances by frame time only while the slider is below 1. curentSecond stops at the
    /// first value that reaches 3.0 s, which ends the wait loop.
    /// </summary>
    protected override void UpdateInfo()
    {
        processBar.sliderValue = curentSecond / processBarShowSecond;
        if (processBar.sliderValue < 1.0f)
        {
            curentSecond += Time.deltaTime;
        }
    }

    /// <summary>
    /// Clears the texts and hides every grid. Both buttons stay disabled until the next successful
    /// refresh enables them.
    /// </summary>
    void ClearWindow()
    {
        lbFoodNeed.text = string.Empty;
        lbActionNeed.text = string.Empty;
        lbFoodHave.text = string.Empty;
        lbActionHave.text = string.Empty;
        lbTips.text = string.Empty;
        lbFoodNeed_deposit.text = string.Empty;
        lbActionNeed_deposit.text = string.Empty;
        lbFoodHave_deposit.text = string.Empty;
        lbActionHave_deposit.text = string.Empty;
        btSweep.isEnabled = false;
        btSweep_deposit.isEnabled = false;

        NGUITools.SetActive(processBar.gameObject, false);
        NGUITools.SetActive(gridCommon.gameObject, false);
        NGUITools.SetActive(gridMaterial.gameObject, false);
        NGUITools.SetActive(gridCommon_deposit.gameObject, false);
        NGUITools.SetActive(gridMaterial_deposit.gameObject, false);
    }

}
