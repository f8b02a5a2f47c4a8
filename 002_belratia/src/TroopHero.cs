using UnityEngine;
using elnovik.excel;

public class TroopHero : MonoBehaviour {
	
	public UILabel lbName;
	public UILabel lbLv;
	public UILabel lbTips;
	public UISprite iconHero;
	public UISprite iconArmy;
	
	[HideInInspector]
	public int index;
	
	private elnovik.Garrison garrison
	{
		get { return UIManager.instance.garrisonRoot.garrison; }
		set { UIManager.instance.garrisonRoot.garrison = value as ClientGarrison; }
	}
	/// <summary>
	/// When no garrison is set, the account's encounter garrison is used and stored through
	/// garrison.
	/// </summary>
	private elnovik.Garrison garrisonClone
	{
		get 
		{ 
			if(garrison == null)
			{
				garrison = AccountSet.Instance.self.encounterGarrison;
			}
			return garrison; 
		}
	}			
	
	public belratia.client.ClientHero hero
	{
		get { return garrisonClone.groups[index].hero as belratia.client.ClientHero; }
	}
	
	private string heroID
	{
		get {return garrisonClone.groups[index].heroID; }
		set { garrisonClone.groups[index].heroID = value; }
	}
		
	//是否战前编辑 考虑某些战前编辑时混杂其它战斗模式
	bool isActived()
	{
		return true;
	}
	
	public void Refresh()
	{
		if (!isActived())
		{
			iconHero.enabled = false;
			lbTips.enabled = true;
			gameObject.collider.enabled = false;
		}
		else
		{
			iconHero.enabled = true;
			lbTips.enabled = false;
			gameObject.collider.enabled = true;
		}
		
		// A hero already placed in a building counts as absent, so the slot's heroID is cleared
		// and the placeholder is shown.
		if (hero == null || hero.owner.FindBuildingByHero(hero) != null) 
		{
			iconArmy.enabled = false;
			heroID = string.Empty;
			iconHero.spriteName = "IcoPlusbg";
			iconArmy.spriteName = string.Empty;
			lbLv.text = string.Empty;
			lbName.text = string.Empty;
		} 
		else 
		{
			iconArmy.enabled = true;
			iconHero.spriteName = hero.template.prefab;
			iconArmy.spriteName = SoldierHelper.Instance.GetIcon(hero.soldierTemplate.type);
			lbLv.text = hero.level.ToString();
			lbName.text = belratia.client.ClientHero.GetHeroName(hero);
		}
		
		// The sprite changes in both branches, so it is resized after either.
		iconHero.MakePixelPerfect();

	}
}
