using System;
using UnityEngine;

using System.Linq;
using System.Collections.Generic;
using belratia.client;
using elnovik.xml;
using cslib;
using elnovik.excel;


public class UIActive_ChargeGo : UIWindow
{
    public GameObject prefab;
    public UIGrid grid;
    public UILabel lbNowPay;


    private GridItemBuffer<UIChargeGoRewardElement> itemBuffer = new GridItemBuffer<UIChargeGoRewardElement>();

    private ClientAccount self = AccountSet.Instance.current;

    public override void Open()
    {
        Client.instance.response[(elnovik.OperationCode.S2C)(elnovik.OperationCode.S2C.GetPayRewardShow)].Event += SetShowData;
        base.Open();
    }

    public override void Close()
    {
        Client.instance.response[(elnovik.OperationCode.S2C)(elnovik.OperationCode.S2C.GetPayRewardShow)].Event -= SetShowData;
        base.Close();
    }

    /// <summary>
    /// Sent after Open has subscribed SetShowData, so the reply is handled.
    /// </summary>
    protected override void OnOpened()
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        Client.instance.SendRequest((byte)elnovik.OperationCode.C2S.GetPayRewardShow, parameters);
        base.OnOpened();
    }

    public void SetShowData(Dictionary<byte, object> parameters)
    {
        string str = parameters[(byte)0].ToString();
        int pay = Convert.ToInt32(parameters[(byte)1]);
        lbNowPay.text = pay.ToString();

        List<string> rewardeds = new List<string>();

        // An empty string means nothing has been claimed yet. Splitting it would give one empty
        // entry.
        if (str != string.Empty)
        {
            rewardeds = str.Split(',').ToList();

        }

        itemBuffer.BeginFill(grid, prefab);



        // payReward is looked up by the keys "1" through "Count". The keys must run from 1 with no
        // gaps.
        for (int i = 0; i < elnovik.excel._ExcelSet.Instance.payReward.Items.Count; i++)
        {
            int deposit = elnovik.excel._ExcelSet.Instance.payReward.Items[(i + 1).ToString()].paymoney;
            string materialGroupID = elnovik.excel._ExcelSet.Instance.payReward.Items[(i + 1).ToString()].materialGroup;
            bool rewardable = pay >= deposit;
            // Claimed tiers are listed by deposit amount. With "100,300", the tiers with paymoney
            // 100 and 300 show as claimed.
            bool rewarded = rewardeds.Contains(deposit.ToString());
            UIChargeGoRewardElement elem = itemBuffer.Pick();
            elem.parent = this;
            elem.Show(deposit, materialGroupID, rewardable, rewarded);
        }
        itemBuffer.EndFill();
    }
    public void Get(int condition)
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        parameters[(byte)0] = condition;
        Client.instance.SendRequest((byte)elnovik.OperationCode.C2S.GetPayReward, parameters);
    }
}
