using System;
using System.Collections.Generic;
using cslib;
using belratia.client;
using elnovik;
using elnovik.excel;
using UnityEngine;
using elnovik.xml;

public class UIActive_LuckStar : UIWindow {
    /// <summary>
    /// 签到天数
    /// </summary>
    public UILabel lbContinueLoginDays;

    public List<UILabel> ContinueLoginConditionPlayNum;

    /// <summary>
    /// 剩余购买次数
    /// </summary>
    public UILabel lbBuyCount;

    /// <summary>
    /// 钻石花费
    /// </summary>
    public UILabel lbBuyCost;

    /// <summary>
    /// 剩余次数
    /// </summary>
    public UILabel lbCanPlayCount;

    /// <summary>
    /// 抽中列表
    /// </summary>
    public List<UIActive_LuckStar_PanElement> lsitPanElement;

    /// <summary>
    /// 轮盘
    /// </summary>
    public UIRotatePan Pan;

    /// <summary>
    /// 轮盘接口数量
    /// </summary>
    public int elementCount;

    /// <summary>
    /// 签到条件数量
    /// </summary>
    public int conditionCount;

    /// <summary>
    /// Set by the ContinusLoginDayNum reply and 0 until it arrives, so spin counts shown earlier
    /// assume no login days.
    /// </summary>
    private int iContinusLoginDays = 0;

    public ClientAccount self { get { return AccountSet.Instance.self; } }

    protected override void OnOpen() {
        AccountSet.Instance.current.attributes.changedEvent += OnAccountChanged;
        Client.instance.response[OperationCode.S2C.ContinusLoginDayNum].Event += SetContinusLoginDayNum;
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();

        Client.instance.SendRequest((byte)OperationCode.C2S.ContinusLoginDayNum, parameters);

        Pan.btStar.isEnabled = true;
    }

    protected override void OnClose() {
        AccountSet.Instance.current.attributes.changedEvent -= OnAccountChanged;
        Client.instance.response[OperationCode.S2C.ContinusLoginDayNum].Event -= SetContinusLoginDayNum;
    }

    public override void RefreshInfo() {
        lbContinueLoginDays.text = string.Format(UITextLib.Text("ui_LuckStar_LoginDay"), iContinusLoginDays.ToString());

        List<int> constidtionDays = new List<int>();

        // Keys are login-day thresholds kept as strings. They are sorted as numbers so that "10"
        // comes after "2". Label i shows the i-th smallest threshold, so the table needs at least
        // as many rows as there are labels.
        foreach (string num in _ExcelSet.Instance.slotMachineCount.Items.Keys) {
            constidtionDays.Add(Convert.ToInt32(num));
        }

        constidtionDays.Sort();

        for (int i = 0; i < ContinueLoginConditionPlayNum.Count; i++) {
            ContinueLoginConditionPlayNum[i].text =
                _ExcelSet.Instance.slotMachineCount.Items[constidtionDays[i].ToString()].PlayCount.ToString();
        }

        // Bought spins left = max - bought. With a max of 5 and 2 bought, this shows "3/5".
        lbBuyCount.text =
            string.Format("{0}{1}/{2}", UITextLib.Text("ui_LuckStar_Num"),
                          (_XmlSet.Instance.accountParam.SlotMachineBuyMaxCount - self.slotMachineBuyCount).ToString(),
                          _XmlSet.Instance.accountParam.SlotMachineBuyMaxCount.ToString());
        lbBuyCost.text = self.SlotMachineBuyOneCountCost.ToString();

        // Spins left = free spins for the login days + bought spins - spins already played. For
        // example, 3 + 2 - 4 = 1.
        lbCanPlayCount.text = string.Format(UITextLib.Text("ui_LuckStar_RestNum"),
                                            (self.SlotMachineCount(iContinusLoginDays) + self.slotMachineBuyCount -
                                             self.slotMachineCount).ToString());

        // The wheel has twelve slots keyed "1" to "12", and lsitPanElement needs twelve entries.
        for (int id = 1; id <= 12; id++) {
            lsitPanElement[id - 1].SetPlanElement(_ExcelSet.Instance.slotMachine.Items[id.ToString()].MaterialGroupID);
        }
    }

    /// <summary>
    /// These checks only show a message early. The request itself carries no parameters.
    /// </summary>
    public void OnClick_Buy() {
        if (self.deposit < self.SlotMachineBuyOneCountCost) {
            UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NoRMB"));
            return;
        }

        if (self.slotMachineBuyCount >= _XmlSet.Instance.accountParam.SlotMachineBuyMaxCount) {
            UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_TimesLimit"));
            return;
        }

        Dictionary<byte, object> parameters = new Dictionary<byte, object>();

        Client.instance.SendRequest((byte)OperationCode.C2S.BuySlotMachineCount, parameters);
    }

    /// <summary>
    /// Only the two spin counters trigger a full redraw.
    /// </summary>
    void OnAccountChanged(Attributes attributes, byte key, object oldValue, object newValue) {
        switch (key) {
            case (byte)elnovik.Account.SyncKey.slotMachineCount:
            case (byte)elnovik.Account.SyncKey.slotMachineBuyCount:
                RefreshInfo();
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Updates only the two labels that depend on login days and skips the rest of RefreshInfo.
    /// </summary>
    public void SetContinusLoginDayNum(Dictionary<byte, object> parameters) {
        iContinusLoginDays = Convert.ToInt32(parameters[0]);
        lbContinueLoginDays.text = string.Format(UITextLib.Text("ui_LuckStar_LoginDay"), iContinusLoginDays.ToString());
        lbCanPlayCount.text = string.Format(UITextLib.Text("ui_LuckStar_RestNum"),
                                            (self.SlotMachineCount(iContinusLoginDays) + self.slotMachineBuyCount -
                                             self.slotMachineCount).ToString());
    }

    public void StartRotate() {
        if (self.SlotMachineCount(iContinusLoginDays) + self.slotMachineBuyCount - self.slotMachineCount <= 0) {
            UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_TimesLimit"));
            return;
        }

        // Blocks repeat presses while a spin is pending. OnOpen re-enables the button.
        Pan.btStar.isEnabled = false;

        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        Client.instance.SendRequest((byte)OperationCode.C2S.SlotMachineStart, parameters);
    }
}
