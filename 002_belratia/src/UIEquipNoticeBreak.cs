using elnovik.excel;
using cslib;
using elnovik;
using elnovik.xml;
using System.Linq;
using System.Collections.Generic;
using System;

/// <summary>
/// Result popup shown after equipment is broken down; it lists the materials gained and plays a
/// success sound once open.
/// </summary>
public class UIEquipNoticeBreak : UIWindow
{
    //——— 装备节点
    public EquipNode equipNode;
	public bool showEquipButton;
	public UISprite icoEquip;
	public UILabel labEquip;
	public UILabel labLv;
	public UISprite icoTitle;
	public bool isDeposit;

    public override void RefreshInfo()
    {   
		// The level label stays hidden and blank until OnOpened fills it, so it never shows a
		// previous node's level.
		labLv.enabled = false;
		labLv.text = string.Empty;
		icoEquip.spriteName = equipNode.equip.name;
		icoEquip.MakePixelPerfect();        
        labEquip.text = string.Format("{0}:{1}",UITextLib.Text("ui_Base_BreakEquipOK"),BreakEquip());
		// Level 1 uses the "make" title sprite; every other level uses the "intensify" one.
		if(equipNode.level == 1)
			icoTitle.spriteName = "CharMakeSuccess";
		else
			icoTitle.spriteName = "CharIntensifySuccess";
		icoTitle.MakePixelPerfect();
	}

    protected override void OnOpened()
    {   
		labLv.enabled = true;
		labLv.text = equipNode.level.ToString();
		SfxLibrary.instance.PlaySound(SfxLibrary.instance.Query("sfxActionSucceed"));
    }
    
    private void OnClick() {
		Close();
	}

    protected override void OnClosed()
    {        
        TutorialLib.instance.StartMissionChat("equipUp");
    }
    
    
    public struct Item
    {
        public string material;
        public int count;
    };
    
    /// <summary>
    /// Sums the materials of this equipment and of every earlier stage: each pass moves to the row
    /// whose advance equals the current id, and stops when no row does.
    /// </summary>
    public string BreakEquip()
    {
        List<Item> les = new List<Item>();
        List<Item> ks = new List<Item>();
        MaterialGroup mInfo = null;
        EquipData edTemp = null;
        edTemp = _ExcelSet.Instance.equipData.Items[equipNode.equip.id];
        while (edTemp != null)
        {
            mInfo = _ExcelSet.Instance.materialGroup.Items[edTemp.material];
            if (mInfo != null)
            {
                for (int j = 0; j < mInfo.items.Count; j++)
                {
                    MaterialGroup.Item c = mInfo.items[j];
                    // The two name lists share no entry, so a material lands in at most one of the
                    // lists.
                    if (BreakItem(c.material))
                    {
                        Item ne1 = new Item();
                        ne1.material = c.material;
                        ne1.count = c.num;
                        les.Add(ne1);
                    }
                    if (DeposiBreakItem(c.material))
                    {
                        Item ne2 = new Item();
                        ne2.material = c.material;
                        ne2.count = c.num;
                        ks.Add(ne2);
                    }
                }
            }
            // At most one row may advance into a given id, or SingleOrDefault throws.
            edTemp = _ExcelSet.Instance.equipData.Items.Values.SingleOrDefault(e => e.advance == edTemp.id);
        }

        if (isDeposit)
        {
		    // The deposit total is BreakEquipParam[0] times the summed count, rounded up, e.g. 0.5
		    // * 7 = 3.5 shows as 4.
		    int dblall = (int)System.Math.Ceiling(_ExcelSet.Instance.calcParam.Items["BreakEquipParam"][0] * les.Sum(i => i.count));
		    int dtall = ks.Sum(i => i.count);
            // The first entry's material name in les labels the whole sum; with no entry the label
            // is empty.
            string all = string.Format("{0}{1},{2}{3}",dblall,(les.Count > 0 ? UITextLib.Text(les[0].material) : string.Empty),dtall,UITextLib.Text("ui_name_TianDiJingHua"));
            return all;
        }
        else
        {
            int blall = les.Sum(i => i.count);
            string bl = blall + (les.Count > 0 ? UITextLib.Text(les[0].material) : string.Empty);
            return bl;
        }
    }

    private bool BreakItem(string s)
    {
        List<string> l = new List<string>();
        l.Add("Item_JinShu_Lv1");
        l.Add("Item_JinShu_Lv2");
        l.Add("Item_JinShu_Lv3");
        l.Add("Item_KuangShi_Lv1");
        l.Add("Item_KuangShi_Lv2");
        l.Add("Item_KuangShi_Lv3");
        l.Add("Item_ZhiZhang_Lv1");
        l.Add("Item_ZhiZhang_Lv2");
        l.Add("Item_ZhiZhang_Lv3");
        return l.Contains(s);
    }

    private bool DeposiBreakItem(string s)
    {
        List<string> l = new List<string>();
        l.Add("Item_TianDiJingHua");
        return l.Contains(s);
    }
}
