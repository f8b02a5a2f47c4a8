using belratia.client;
using elnovik;
using System.Collections.Generic;
using System;
using elnovik.excel;
using cslib;

//——— 装备浮窗
public class UIEquipTips : UIWindow
{
    // 当前装备 id
    public EquipNode epNode;

    // 装备名称
    public UILabel labEquipName;
	public UISprite icoEquip;
	public UIRank uiRank;
    // 装备属性
    public List<UILabel> labAttributes;

    // 更新信息
    public override void RefreshInfo()
    {
		
        labEquipName.text = UITextLib.Text(epNode.equip.name);
		uiRank.Refresh(epNode.level);
		icoEquip.spriteName = epNode.equip.name;
        RefreshAttributes(epNode.equip);
    }
    
    // 刷新属性显示
    private void RefreshAttributes(elnovik.excel.EquipData equip)
    {
		// i counts labels already filled, so the loop below blanks only the unused ones.
		int i = 0;
        foreach (KeyValuePair<Effect.Type, float> pair in equip.effects) {
			// The cast drops the fraction, e.g. 12.9 shows as "+ 12".
			labAttributes[i].text = EffectHelper.Instance.GetTypeName(pair.Key)+" + "+(int)pair.Value;
			// Effects beyond the number of labels are not shown.
			if(++i >= labAttributes.Count)
				break;
	    }
        // 关闭其他
        for (; i < labAttributes.Count; i++)
            labAttributes[i].text = string.Empty;
    }
    

    
}
