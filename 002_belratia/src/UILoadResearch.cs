using System.Collections.Generic;
using UnityEngine;
using elnovik;
using belratia.client;
using elnovik.excel;
using elnovik.xml;
using cslib;

/// <summary>
/// Shows the soldier level and asks for an upgrade while it is below 4.
/// </summary>
class UILoadResearch : UIWindow
{
    public UILabel labSoldierLevel;

    public UISprite spUpgrade;

    ClientAccount _selfAccount = AccountSet.Instance.current;


    public override void Open()
    {
        Client.instance.response[OperationCode.S2C.account].Event += UILoadResearch_Event;
        base.Open();
    }
    public override void Close()
    {
        Client.instance.response[OperationCode.S2C.account].Event -= UILoadResearch_Event;
        base.Close();
    }
    public override void RefreshInfo()
    {
        labSoldierLevel.text =_selfAccount.soldierLevel.ToString();


        base.RefreshInfo();
    }

    public void Upgrade_SoldierLevel() {
        
        if (_selfAccount.soldierLevel < 4)
        {
            // The cost key uses the next level: at level 2 it reads "UpgradeSoldierLevel3".
            elnovik.xml.Science.Param param = _XmlSet.Instance.science.Spends["UpgradeSoldierLevel"+(_selfAccount.soldierLevel+1)];
            // Both the pack materials and the rank must pass, or the request is not sent.
            if (_selfAccount.CheckPack(param.material) && _selfAccount.rank >= param.rankLevel)
            {
                UIMessage.instance.SendMes("upgrade_soldierlevel");
                _selfAccount.UpgradeSoldierLevel();
            }
            else {
                UIMessage.instance.SendMes("no");
            }
        }

    }

    /// <summary>
    /// Redraws the label when the upgrade response arrives.
    /// </summary>
    void UILoadResearch_Event(Dictionary<byte, object> parameters)
    {
        RefreshInfo();
    }
}
