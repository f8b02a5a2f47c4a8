using System;
using belratia.client;
using elnovik;
using elnovik.xml;
using UnityEngine;
using elnovik.excel;

public class UIActive_InviteCode_RewardElement : MonoBehaviour {
    public int Position;
    public UILabel lbNeedCount;
    public UISprite Item01_icon;
    public UISprite Item02_icon;
    public UILabel Item01_name;
    public UILabel Item02_name;
    public UIButton btGet;
    public UILabel lbGoten;

    public UIActive_InviteCode winMain;

    public void RefreshInfo() {
        if (_XmlSet.Instance.accountParam.invitecodeconfig.dicPosition[Position].requirecount > winMain.codeUsedCount_level) {
            btGet.isEnabled = false;
        } else {
            btGet.isEnabled = true;
        }

        // haveGetCount stores one claim flag per decimal digit, and Position picks digit
        // Position-1 counting from the ones place. With 101, Position 3 gives 101/100 = 1, 1 % 10
        // = 1, so it is claimed; Position 2 gives 10 % 10 = 0, so it is not. Position starts at 1,
        // because at 0 the divisor rounds to 0.
        if ((winMain.haveGetCount / (Convert.ToInt32(Math.Pow(10, Position - 1)))) % 10 == 1) {
            btGet.gameObject.SetActive(false);
            lbGoten.gameObject.SetActive(true);
            lbNeedCount.text = string.Format(UITextLib.Text("ui_Invitationcode_Success"));
        } else {
            btGet.gameObject.SetActive(true);
            lbGoten.gameObject.SetActive(false);
            // The remaining count is clamped at 0, so a player past the requirement sees 0 rather
            // than a negative number.
            lbNeedCount.text = string.Format(UITextLib.Text("ui_Invitationcode_InviteNum"),
                                             (_XmlSet.Instance.accountParam.invitecodeconfig.dicPosition[Position].requirecount - winMain.codeUsedCount_level) > 0
                                                 ?
                                                     (_XmlSet.Instance.accountParam.invitecodeconfig.dicPosition[Position].requirecount -
                                                      winMain.codeUsedCount_level).ToString()
                                                 :
                                                    "0",
                                             _XmlSet.Instance.accountParam.invitecodeconfig.level.ToString());
        }

        SetReward(_XmlSet.Instance.accountParam.invitecodeconfig.dicPosition[Position].materialgroupid);
    }

    /// <summary>
    /// Fills at most two reward slots from the group and skips entries whose num is 0 or less. If
    /// fewer than two entries qualify, the unfilled slot keeps its earlier text.
    /// </summary>
    private void SetReward(string packID) {
        MaterialGroup item = _ExcelSet.Instance.materialGroup.Items[packID];
        var num = 1;

        for (var i = 0; i < item.items.Count; i++) {
            var item1 = item.items[i];

            if (item1.num <= 0) {
                continue;
            }

            if (num == 1) {
                Item01_icon.spriteName = _ExcelSet.Instance.material.Items[item1.material].icon;
                Item01_name.text = UITextLib.Text(_ExcelSet.Instance.material.Items[item1.material].name) + "x" +
                                   item1.num;
                num++;
            }
            else if (num == 2) {
                Item02_icon.spriteName = _ExcelSet.Instance.material.Items[item1.material].icon;
                Item02_name.text = UITextLib.Text(_ExcelSet.Instance.material.Items[item1.material].name) + "x" +
                                   item1.num;

                return;
            }
        }
    }

    private void OnClick() {
        // Switches to the claimed look before the server answers.
        btGet.gameObject.SetActive(false);
        lbGoten.gameObject.SetActive(true);

        AccountSet.Instance.self.RequestInviteCodeReward(Position);
    }
}
