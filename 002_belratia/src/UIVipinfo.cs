using UnityEngine;
using elnovik;
using elnovik.excel;

/// <summary>
/// Text panel for one VIP level. Every label comes from a key built from the row's description.
/// </summary>
public class UIVipinfo : MonoBehaviour
{
    public UILabel labVipInfo;

    public UILabel labVipTitle;

    public UILabel labVipBase_Title;
    public UILabel labVipBase_Content;
    public UILabel labVipEx_Title;
    public UILabel labVipEx_Content;
    public UISprite icoViplv;


    public void Refresh(int VipId)
    {
        var vip = elnovik.excel._ExcelSet.Instance.vip.Items[VipId.ToString()];
        if(vip==null)return;

        // E.g. description "vip_a" reads the keys "vip_a_Title", "vip_a_BaseTitle",
        // "vip_a_ExtentContent" and so on.
        labVipTitle.text = UITextLib.Text(vip.description+"_Title");
        labVipInfo.text = UITextLib.Text(vip.description);

        labVipBase_Title.text = UITextLib.Text(vip.description + "_BaseTitle");
        labVipBase_Content.text = UITextLib.Text(vip.description+"_BaseContent");
        labVipEx_Title.text = UITextLib.Text(vip.description + "_ExtentTitle");
        labVipEx_Content.text = UITextLib.Text(vip.description + "_ExtentContent");
    }
}
