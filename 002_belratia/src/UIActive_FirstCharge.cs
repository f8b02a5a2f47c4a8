using UnityEngine;

using belratia.client;
using elnovik.xml;
using cslib;
using elnovik.excel;

public class UIActive_FirstCharge : UIWindow
{
    public UITips_ItemInfo[] uiItemTips;


    public UILabel lbRate;
    public UILabel lbInfo;

    public override void RefreshInfo()
    {
        var mg = elnovik.excel._ExcelSet.Instance.materialGroup.Items["FirstCharge_10"];
        int index = 0;

        
        foreach (UITips_ItemInfo item in uiItemTips)
        {
            // uiItemTips may not be longer than mg.items. Slots whose item has num 0 are left as
            // they were.
            if (mg.items[index].num > 0)
            {
                item.Refresh(mg.items[index].material);
            }
            index++;
        }


        // Integer division. With deposits 100 and 10 the rate is 100 / 10 + 1 = 11; with 95 it is
        // 9 + 1 = 10.
        int rate = mg.deposit / elnovik.excel._ExcelSet.Instance.materialGroup.Items["Charge_10"].deposit + 1;
        lbRate.text = rate.ToString();
        lbInfo.text = string.Format(UITextLib.Text("ui_Active_GiftDetails"), rate);
    }


}
