using UnityEngine;
using System.Collections.Generic;
using cslib;
using elnovik.excel;

public class UIDoAffairWindow : UIWindow
{
    public string affaird;
    public UISprite texBg;
    public UICenterAffair winCenterAffair;
    public UIAffairCartoon affairCartoon;
    public UIMessageWindow winChat;

    public override void RefreshInfo()
    {
        Affair aff = _ExcelSet.Instance.affair.Items[affaird];

        // The background replaces the atlas material's main texture. UnloadUnusedAssets then frees
        // the previous texture once nothing references it.
        Texture bgTexture = Resources.Load("Textures/Affair/" + aff.completeImage) as Texture;
        texBg.atlas.spriteMaterial.SetTexture("_MainTex", bgTexture);
        bgTexture = null;
        Resources.UnloadUnusedAssets();
        affairCartoon.StartCartoon(aff.type); 
    }

    public void SendAffairMessage()
    {
        Affair aff = _ExcelSet.Instance.affair.Items[affaird];

        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        parameters[0] = aff.id;
        Client.instance.SendRequest((byte)elnovik.OperationCode.C2S.executeAffair, parameters);
        // The local affair list is cleared at once, and the affairs window refreshes after a delay
        // of 1 instead of immediately.
        AccountSet.Instance.self.dayAffairs.Clear();
        UIMessage.instance.StartDelayCall(1, delegate()
        {
            winCenterAffair.RefreshInfo();
        }); 

        OpenChildWindow(winChat);
    }
}
