using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using elnovik;
using elnovik.excel;
using cslib;

/// <summary>
/// Details for one node of a hero's equip tree, picked by equipType and index; redraws on any
/// account attribute or material change.
/// </summary>
public class UIEquipInfo : UIWindow
{
    public Equip.Type equipType;
    public int index;
    public UIEquipWindow winEquip;

    public UILabel labEquipName;
    public UISprite icoEquip;
    public UITutorCtrl objTutor;
    public UIButton btnUpgrade;
    public UILabel labUpgrade;
    public UIButton btnBreak;
    public GameObject btnUse;
    public GameObject uiUpAttr;
    public GameObject rootRequre;
    public UILabel labDesc;
    public UISlider uiRank;
    public UILabel labRank;
    public UILabel labOdds;
    public UILabel lbSpend;//花费RMB数值
    public UIPanel confirmPanel;//信息面板
    public List<UILabel> labAttributes;
    public List<UILabel> labUpAttrs;
    public List<UILabel> labMaterials;

    private ClientAccount account;

    /// <summary>
    /// Every handler added here is removed in OnClosed; keep both lists matched so a closed panel
    /// stops redrawing.
    /// </summary>
    protected override void OnOpen()
    {
        account = AccountSet.Instance.current;
        account.attributes.changedEvent += OnAccountChanged;
        account.materialEvent += OnMaterialChanged;
        Client.instance.response[OperationCode.S2C.equipUpgradeFail].Event += Response_EquipUpgradeFail;
    }

    protected override void OnClosed()
    {
        account.attributes.changedEvent -= OnAccountChanged;
        account.materialEvent -= OnMaterialChanged;
        Client.instance.response[OperationCode.S2C.equipUpgradeFail].Event -= Response_EquipUpgradeFail;
    }

    void OnAccountChanged(cslib.Attributes attributes, byte key, object oldValue, object newValue)
    {
        RefreshInfo();
    }

    void OnMaterialChanged(ClientAccount account, string materialID, int oldNum, int newNum)
    {
        RefreshInfo();
    }
    public void OnClickUp(GameObject sender)
    {
        winEquip.hero.RequestUpgradeEquip(equipType, index);
    }

    public void OnClickUse(GameObject sender)
    {
        winEquip.hero.RequestUseEquip(equipType, index);
    }

    //处理分解装备花费
    public void OnClickBreak(GameObject sender)
    {
        EquipNode node = winEquip.hero.equips[equipType].nodes[index];
        elnovik.excel.MaterialGroup mtgp = null;
        EquipData edTemp = null;
        edTemp = _ExcelSet.Instance.equipData.Items[node.equip.id];
        int num = 0;
        while (edTemp != null)
        {
            mtgp = _ExcelSet.Instance.materialGroup.Items[edTemp.material];
            if (mtgp != null)
            {
                for (int i = 0; i < mtgp.items.Count; i++)
                {
                    MaterialGroup.Item mt = mtgp.items[i];
                    if (mt.material == "Item_TianDiJingHua")
                        num += mt.num;
                }
            }
            // At most one equip may advance into a given id, or SingleOrDefault throws; null ends
            // the walk at the base equip.
            edTemp = _ExcelSet.Instance.equipData.Items.Values.SingleOrDefault(e => e.advance == edTemp.id);
        }

        if (num > 0)
        {
            float param = _ExcelSet.Instance.calcParam.Items["BreakEquipParam"][1];
            int spendNum = (int)(num * param);
            lbSpend.text = spendNum.ToString() + UITextLib.Text("ui_Base_RMB");
        }
        NGUITools.SetActive(confirmPanel.gameObject, true);

    }

    /// <summary>
    /// The break request is sent before the notice, which opens only for a node that has a level.
    /// </summary>
    public void ConfirmOk()
    {
        winEquip.hero.RequestDepositBreakEquip(equipType, index);
        EquipNode node = winEquip.hero.equips[equipType].nodes[index];
        if (node.level > 0)
        {
            winEquip.winEpNoticeBreak.equipNode = node;
            winEquip.winEpNoticeBreak.isDeposit = true;
            OpenChildWindow(winEquip.winEpNoticeBreak);
        }
        NGUITools.SetActive(confirmPanel.gameObject, false);
    }

    public void ConfirmCancle()
    {
        NGUITools.SetActive(confirmPanel.gameObject, false);
    }

	public override void RefreshInfo()
	{
		elnovik.EquipTree tree = winEquip.hero.equips[equipType];
		EquipNode node = tree.nodes[index];   
		
		labEquipName.text = UITextLib.Text(node.equip.name);
		// The rank bar fills in tenths of level, e.g. level 4 gives 0.4 and level 10 fills it.
		uiRank.sliderValue = 1.0f*node.level/10;
		labRank.text = node.level.ToString();
		icoEquip.spriteName = node.equip.name;
		
		RefreshAttributes(node.equip);
		RefreshUpgradeMaterials(node);
		// A level above zero means the equip is made and the button upgrades it; level zero means
		// it is still to be made.
		if (node.level > 0)
		{
			EquipData ed = _ExcelSet.Instance.equipData.Items[node.equip.id];
			labUpgrade.text = UITextLib.Text("ui_Base_Up");
            // VIP 10 and above shows 100%; otherwise randomParam shows as a percentage, e.g. 0.5
            // gives "50%". Making always shows 100%.
            if (account.vip >= 10)
            {
                labOdds.text = "100%";
            }
            else
            {
                labOdds.text = string.Format ("{0}%", ed.randomParam*100);  
            }
			
			
			EquipData upEd = null;
			if (node.equip.advance != null)
			{
				upEd = _ExcelSet.Instance.equipData.Items[node.equip.advance];
			}
			// Next-tier attributes show only for a made equip that has an advance.
			if (upEd !=null)
			{
				NGUITools.SetActive(uiUpAttr, true);
				RefreshUpAttrs(upEd);
			}
		}
		else
		{
			labUpgrade.text = UITextLib.Text("ui_Base_Make");
			NGUITools.SetActive(uiUpAttr, false);
            labOdds.text = "100%";
		}
		
		bool canUpgrade = CanUpgrade(node);
        btnUpgrade.isEnabled = canUpgrade;
		
		// An advance means a next step exists and its requirements are listed; without one the
		// equip is at full level.
		bool hasReq = (node.equip.advance != null);
		rootRequre.SetActive(hasReq);
		
		
		//显示回收提示
		bool canBreak = CanBreak(node);
        NGUITools.SetActive(btnBreak.gameObject, canBreak);


		if (hasReq)
		{
			labDesc.text = UITextLib.Text("ui_Prompt_Require");
		}
		else
		{
			labDesc.text = UITextLib.Text("ui_Prompt_FullLv");
		}
		
		// Use shows for a made equip other than the tree's selected one; Upgrade shows otherwise,
		// so the two are never shown together.
		NGUITools.SetActive(btnUse.gameObject, node.level > 0 && tree.selected != index);
		NGUITools.SetActive(btnUpgrade.gameObject, !btnUse.gameObject.activeSelf);
		
		// The tutorial pointer shows only while an upgrade is possible.
		if(!canUpgrade)
		{
			objTutor.gameObject.SetActive(false);
		}
		else
		{
			objTutor.Refresh();
		}
		
	}
	
	/// <summary>
	/// Fills labels in effect order until they run out; extra effects are dropped and unused labels
	/// are cleared.
	/// </summary>
	void RefreshAttributes(EquipData equip)
	{
		int i = 0;
		foreach (var effect in equip.effects)
		{       
			labAttributes[i].text = string.Format ("{0} + {1}",EffectHelper.Instance.GetTypeName(effect.Key),(int) effect.Value);
			if (++i >= labAttributes.Count) break;
		}
		
		for (int j = i; j < labAttributes.Count; j++)
		{
			labAttributes[j].text = string.Empty;
		}
	}

    /// <summary>
    /// Same layout as RefreshAttributes, for the next tier.
    /// </summary>
    void RefreshUpAttrs(EquipData equip)
    {
        int i = 0;
        foreach (var effect in equip.effects)
        {
            labUpAttrs[i].text = string.Format("{0} + {1}", EffectHelper.Instance.GetTypeName(effect.Key), (int)effect.Value);
            if (++i >= labUpAttrs.Count) break;
        }

        for (int j = i; j < labUpAttrs.Count; j++)
        {
            labUpAttrs[j].text = string.Empty;
        }
    }
	
	/// <summary>
	/// Lists the next step's needs in order: building, hero level, money, then each material, with
	/// unmet ones in red. labMaterials needs a label for every row; rows past count are cleared.
	/// </summary>
	void RefreshUpgradeMaterials(EquipNode equipNode)
	{
		var account = winEquip.hero.owner;
		int count = 0;
		EquipData ed = AdvanceEquip(equipNode);
		
		if (ed != null)
		{
			if (ed.requireBuilding != null)
			{
				elnovik.excel.Building building = _ExcelSet.Instance.building.Items[ed.requireBuilding];
				string buildingname=UITextLib.Text(building.name);
				labMaterials[count].text = string.Format ("{0}({1}{2})",buildingname,"Lv", (building.level));
				// Red when the account has none of the required building; the shown level is the
				// one in the building table.
				if (account.CountBuilding(ed.requireBuilding) <= 0)
				{
					labMaterials[count].text = "[ff0000]"+labMaterials[count].text;
				}
				count += 1;
			}
			
			if (ed.levelNeed > 0)
			{
				if (winEquip.hero.level < ed.levelNeed)
					labMaterials[count].text = string.Format ("{0}: [ff0000]{1}",UITextLib.Text("ui_name_Level_job"), ed.levelNeed);
				else
					labMaterials[count].text = string.Format ("{0} : {1}",UITextLib.Text("ui_name_Level_job"), ed.levelNeed);
				
				count += 1;
			}
			
			MaterialGroup mg = _ExcelSet.Instance.materialGroup.Items[ed.material];
			
			if (mg.money > 0)
			{
				
				if (account.money >= mg.money)
					labMaterials[count].text = string.Format ("{0} : {1}",UITextLib.Text("ui_Base_Money"), mg.money);
				else
					labMaterials[count].text = string.Format ("{0} : [ff0000]{1}",UITextLib.Text("ui_Base_Money"), mg.money);
				
				count += 1;
			}
			
			foreach (MaterialGroup.Item item in mg.items)
			{
				var mate = account.GetMaterial(item.material);
				var num = mate.num;
				// Owned against needed, e.g. "2/5" with the owned part in red when short.
				if (num >= item.num)
				{
                    
					labMaterials[count].text = string.Format ("{0} : {1}/{2}",UITextLib.Text(mate.template.name), num, item.num);
				}
				else
				{
					labMaterials[count].text = string.Format ("{0} : [ff0000]{1}[ffffff]/{2}", UITextLib.Text(mate.template.name), num, item.num);
				}	
				
				count += 1;
			}
		}
		
		for (int i = count; i < labMaterials.Count; i++)
		{
			labMaterials[i].text = string.Empty;
		}
	}
	
	
	/// <summary>
	/// Mirrors the rows of RefreshUpgradeMaterials: node active, a next step, hero level, building,
	/// then CheckPack on the material group.
	/// </summary>
	bool CanUpgrade(EquipNode equipNode)
	{
		ClientAccount account = winEquip.hero.owner;
		if (!equipNode.active) return false;
		
		EquipData equipData = AdvanceEquip(equipNode);
		if (equipData == null) return false;
			
		if (equipData.levelNeed > 0 && equipData.levelNeed > winEquip.hero.level)
			return false; 
		 
		if (equipData.requireBuilding != null && account.CountBuilding(equipData.requireBuilding) <= 0)
			return false;
		   
		if (!account.CheckPack(equipData.material))
			return false;

		return true;
	}
	
	/// <summary>
	/// For a made equip the next step is its advance, which is null at the top tier; for an unmade
	/// one it is the equip itself.
	/// </summary>
	EquipData AdvanceEquip(EquipNode equipNode)
	{
		EquipData equipData = null;
		if (equipNode.level > 0)
		{
			if (equipNode.equip.advance != null)
			{
				equipData = _ExcelSet.Instance.equipData.Items[equipNode.equip.advance];
			}
		}
		else
		{
			equipData = equipNode.equip;
		}
		return equipData;
	}

    /// <summary>
    /// Breakable only when made and active, with no active made node after it in nextNodes.
    /// </summary>
    bool CanBreak(EquipNode equipNode)
    {
        if (equipNode.level > 0 && equipNode.active)
        {
            int count = equipNode.nextNodes.Where  ( n => n.active && n.level > 0 ).Count ();
            if (count <= 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Shows a fixed failure message; the response parameters are not read.
    /// </summary>
    public void Response_EquipUpgradeFail(Dictionary<byte, object> parameters)
    {
        UIMessage.instance.SendMes("升级失败");
    }

	
}
