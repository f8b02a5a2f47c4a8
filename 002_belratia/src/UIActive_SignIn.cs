using System.Collections.Generic;
using UnityEngine;
using belratia.client;
using elnovik;
using elnovik.excel;
using elnovik.xml;
using cslib;
using cslib.LitJson;
using LitJson;

public class UIActive_SignIn : UIWindow {
    public List<GameObject> grid;
    public UILabel days;

    private List<DailySignIn> dsis = new List<DailySignIn>();

    /// <summary>
    /// 打开窗口
    /// </summary>
    public override void Open() {
        Client.instance.response[OperationCode.S2C.dailysignin].Event += Reseponse_DailySignIn;
        Client.instance.response[OperationCode.S2C.queryrewarddaily].Event += Reseponse_QueryDailySignIn;
        base.Open();
    }

    /// <summary>
    /// 关闭窗口
    /// </summary>
    public override void Close() {
        Client.instance.response[OperationCode.S2C.dailysignin].Event -= Reseponse_DailySignIn;
        Client.instance.response[OperationCode.S2C.queryrewarddaily].Event -= Reseponse_QueryDailySignIn;
        base.Close();
    }

    /// <summary>
    /// 请求每日签到状态返回
    /// </summary>
    public void Reseponse_DailySignIn(Dictionary<byte, object> parameters) {
        // Parameter 0 is a JSON list with one entry per signed day. reward 0 means unclaimed and 1
        // means claimed.
        dsis = JsonMapper.ToObject<List<DailySignIn>>(parameters[(byte) 0].ToString());

        for (int i = 0; i < grid.Count; i++) {
            // Slots past the end of the list, or with a null entry, get the DisGet marker.
            if (i < dsis.Count && dsis[i] != null) {
                if (dsis[i].reward == 0) {
                    NGUITools.SetActive(grid[i], true);
                    // A click on this slot calls DailyReward, and param carries the slot index.
                    grid[i].AddComponent("UIButtonMessageParam");
                    UIButtonMessageParam bepm = grid[i].GetComponent<UIButtonMessageParam>();
                    bepm.trigger = UIButtonMessageParam.Trigger.OnClick;
                    bepm.target = gameObject;
                    bepm.functionName = "DailyReward";
                    bepm.param = i;
                }
                else if (dsis[i].reward == 1) {
                    // For a claimed day the Gotten marker is shown and the reward icon hidden.
                    GameObject go = grid[i].transform.FindChild("Gotten").gameObject;
                    NGUITools.SetActive(go, true);
                    UISprite label = grid[i].transform.FindChild("icoReward").GetComponent<UISprite>();
                    NGUITools.SetActive(label.gameObject, false);
                }
            }
            else {
                GameObject go = grid[i].transform.FindChild("DisGet").gameObject;
                NGUITools.SetActive(go, true);
            }
        }

        // The label's own text serves as the format pattern, so it must contain {0} when this
        // runs.
        days.text = string.Format(days.text, dsis.Count.ToString());
    }

    /// <summary>
    /// Draws the reward definitions first, then asks for the claim state, so the state reply acts
    /// on slots that are already filled.
    /// </summary>
    public void Reseponse_QueryDailySignIn(Dictionary<byte, object> parameters) {
        List<MaterialGroup> mgs = JsonMapper.ToObject<List<MaterialGroup>>(parameters[(byte) 0].ToString());

        for (int i = 0; i < grid.Count; i++) {
            if (i < mgs.Count && mgs[i] != null) {
                UILabel label = grid[i].transform.FindChild("labReward").GetComponent<UILabel>();
                UILabel label2 = grid[i].transform.FindChild("labName").GetComponent<UILabel>();
                UISprite icon = grid[i].transform.FindChild("icoReward").GetComponent<UISprite>();
                label.text = string.Empty;
                MaterialGroup mg = mgs[i];

                // These blocks do not exclude each other. Every nonzero amount is appended to the
                // same label, and the last matching block decides the icon and name.
                if (mg.money != 0) {
                    label.text += mg.money;
                    icon.spriteName = "icoGold";
                    label2.text = "金币";
                }

                if (mg.food != 0) {
                    label.text += mg.food;
                    icon.spriteName = "icoFood";
                    label2.text = "粮草";
                }

                if (mg.wood != 0) {
                    label.text += mg.wood;
                    icon.spriteName = "icoWood";
                    label2.text = "木头";
                }

                if (mg.deposit != 0) {
                    label.text += mg.deposit;
                    icon.spriteName = "icoRMB";
                    label2.text = "元宝";
                }

                if (mg.accountExp != 0) {
                    label.text += mg.accountExp;
                    icon.spriteName = "icoExp";
                    label2.text = string.Empty;
                }

                if (mg.prestigeExp != 0) {
                    label.text += mg.prestigeExp;
                    icon.spriteName = "icoExp";
                    label2.text = string.Empty;
                }

                for (int j = 0; j < mg.items.Count; j++) {
                    MaterialGroup.Item item = mg.items[j];
                    label.text += item.num.ToString();
                    icon.spriteName = _ExcelSet.Instance.material.Items[item.material].icon;
                    label2.text = UITextLib.Text(_ExcelSet.Instance.material.Items[item.material].name);
                    icon.MakePixelPerfect();
                }
            }
        }

        Dictionary<byte, object> parameter = new Dictionary<byte, object>();

        Client.instance.SendRequest((byte)OperationCode.C2S.dailysignin, parameter);
    }

    public void DailyReward(GameObject go) {
        UIButtonMessageParam buttonParam = go.GetComponent<UIButtonMessageParam>();
        // param is stored as an object and is read back through its string form.
        int param = int.Parse(buttonParam.param.ToString());

        // The claim is sent only when the index exists in dsis, but the Gotten marker is shown
        // either way.
        if (dsis.Count >= param + 1) {
            UISprite icon = go.transform.FindChild("icoReward").GetComponent<UISprite>();
            NGUITools.SetActive(icon.gameObject, false);
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            parameters[0] = dsis[param].id;
            Client.instance.SendRequest((byte)OperationCode.C2S.rewarddaily, parameters);
        }

        GameObject gotten = go.transform.FindChild("Gotten").gameObject;
        NGUITools.SetActive(gotten, true);
    }
}
