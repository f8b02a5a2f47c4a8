using System;
using UnityEngine;

using System.Collections.Generic;
using belratia.client;
using elnovik.xml;
using cslib;
using elnovik.excel;


public class UIActive_InviteCode : UIWindow
{
    public UILabel lbInviteCode;
    public UILabel lbInviteCount;
    public UIButton btShare;

    public List<UIActive_InviteCode_RewardElement> listRewardElement;

    public int codeUsedCount_level = 0;//上一次到的等级
    public int codeUsedCount = 0;
    public string inviteCode = string.Empty;
    /// <summary>
    /// Keeps this value until the server's reply replaces it.
    /// </summary>
    public int haveGetCount = 3;

    /// <summary>
    /// Subscribes before sending the request, which carries the device identifier. OnClose removes
    /// the handler.
    /// </summary>
    protected override void OnOpen()
    {
        Client.instance.response[(elnovik.OperationCode.S2C)elnovik.OperationCode.S2C.GetAccountInviteCode].Event += SetPageParam;
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        parameters[0] = UnityEngine.SystemInfo.deviceUniqueIdentifier;
        Client.instance.SendRequest((byte)elnovik.OperationCode.C2S.GetAccountInviteCode, parameters);

    }

    protected override void OnClose()
    {
        Client.instance.response[(elnovik.OperationCode.S2C)elnovik.OperationCode.S2C.GetAccountInviteCode].Event -= SetPageParam;


    }

    public override void RefreshInfo()
    {
        // The share button is always hidden here.
        btShare.gameObject.SetActive(false);


        lbInviteCode.text = inviteCode;

        lbInviteCount.text = string.Format(UITextLib.Text("ui_Invitationcode_Num"), codeUsedCount.ToString());

        for (int i = 0; i < listRewardElement.Count; i++)
        {
            listRewardElement[i].RefreshInfo();
        }

    }

    /// <summary>
    /// Slots: 0 invite code, 1 haveGetCount, 2 codeUsedCount_level, 3 codeUsedCount. The refresh
    /// runs only after all four are set, so the reward elements see a consistent state.
    /// </summary>
    public void  SetPageParam(Dictionary<byte, object> parameters)
    {
        inviteCode = parameters[(byte)0].ToString();
        haveGetCount = Convert.ToInt32(parameters[(byte)1]);
        codeUsedCount_level = Convert.ToInt32(parameters[(byte)2]);
        codeUsedCount = Convert.ToInt32(parameters[(byte)3]);

        RefreshInfo();

    }

}
