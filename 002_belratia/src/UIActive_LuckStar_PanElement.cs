using cslib;
using belratia.client;
using elnovik.excel;
using UnityEngine;

public class UIActive_LuckStar_PanElement : MonoBehaviour {
    public UILabel lbName;
    public UILabel lbNum;
    public UISprite Icon;

    /// <summary>
    /// Shows a single reward: the first nonzero field in the order money, food, wood, deposit,
    /// accountExp, prestigeExp, action, token, prosperity, loyalty, then the first item with a
    /// positive num. A group holding both money and items shows only the money. If nothing matches,
    /// the labels keep their earlier values.
    /// </summary>
    public void SetPlanElement(string packID) {
        MaterialGroup item = _ExcelSet.Instance.materialGroup.Items[packID];

        if (item.money != 0) {
            Icon.spriteName = "IcoBigMoney";
            lbName.text = UITextLib.Text("ui_Base_Money");
            lbNum.text = item.money.ToString();
            return;
        }

        if (item.food != 0) {
            Icon.spriteName = "IcoBigFood";
            lbName.text = UITextLib.Text("ui_Base_Food");
            lbNum.text = item.food.ToString();
            return;
        }

        if (item.wood != 0) {
            Icon.spriteName = "IcoBigWood";
            lbName.text = UITextLib.Text("ui_Base_Wood");
            lbNum.text = item.wood.ToString();
            return;
        }

        if (item.deposit != 0) {
            Icon.spriteName = "icoRMB";
            lbName.text = UITextLib.Text("ui_Base_RMB");
            lbNum.text = item.deposit.ToString();
            return;
        }

        if (item.accountExp != 0) {
            Icon.spriteName = "Icon_LordExp";
            lbName.text = UITextLib.Text("ui_Base_AccountExp");
            lbNum.text = item.accountExp.ToString();
            return;
        }

        if (item.prestigeExp != 0) {
            Icon.spriteName = "IcoDropPrestege";
            lbName.text = UITextLib.Text("ui_Base_PrestigeExp");
            lbNum.text = item.prestigeExp.ToString();
            return;
        }

        if (item.action != 0) {
            Icon.spriteName = "IcoAction";
            lbName.text = UITextLib.Text("ui_Base_Action");
            lbNum.text = item.action.ToString();
            return;
        }

        if (item.token != 0) {
            Icon.spriteName = "Icon_TaoFaLing";
            lbName.text = UITextLib.Text("Item_TaoFaSingle");
            lbNum.text = item.token.ToString();
            return;
        }

        //聚宝盆繁荣度
        if (item.prosperity != 0) {
            // Prosperity and loyalty share the generic box icon and differ only by name.
            Icon.spriteName = "icoBox";
            lbName.text = UITextLib.Text("ui_Base_Prosperity");
            lbNum.text = item.prosperity.ToString();
            return;
        }

        //忠诚度
        if (item.loyalty != 0) {
            Icon.spriteName = "icoBox";
            lbName.text = UITextLib.Text("ui_Base_Loyalty");
            lbNum.text = item.loyalty.ToString();
            return;
        }

        // Item entries are checked only after every resource field has turned out to be zero.
        for (int j = 0; j < item.items.Count; j++) {
            MaterialGroup.Item item1 = item.items[j];

            if (item1.num <= 0) {
                continue;
            }

            Icon.spriteName = _ExcelSet.Instance.material.Items[item1.material].icon;
            lbName.text = UITextLib.Text(_ExcelSet.Instance.material.Items[item1.material].name);
            lbNum.text = item1.num.ToString();
            return;
        }
    }
}
