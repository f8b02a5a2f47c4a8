using UnityEngine;
using belratia.client;
using elnovik.excel;

public class UIScienceElement : MonoBehaviour
{
	public UILabel lbName;
	public GameObject btnResearch;
	public UILabel lbResearch;
	public UILabel lbPrice;
	public UILabel lbPrestige;
	public UILabel lbDescription;
	public UILabel lbRankLevel;
	public UISlider pbLv;
	public UILabel labPbLv;
	public UILabel labRequreScience;
	public UISprite icoRequirRes;
	public UISprite icoRequirItem;
	public UISprite icoScience;

	public elnovik.excel.Science _current;
	public UICenterResearch parent;
	ClientAccount _selfAccount=AccountSet.Instance.current;

	public GameObject objResearch;
	/// <summary>
	/// Fills the entry for one science and shows the research button only when every requirement
	/// below is met. The level counts as 0 until the account has the science.
	/// </summary>
	public void Show (elnovik.excel.Science science)
	{
		_current = science;
		int lv = 0;
		if (_selfAccount.ClientSciences.ContainsKey (science.id)) {
			lv = _selfAccount.ClientSciences [science.id].level;
		}

		labPbLv.text = string.Format ("{0}/{1}", lv, _current.level);
		// Fraction of levels done: 2 of 5 levels gives 0.4.
		pbLv.sliderValue = (float)((float)lv / (float)_current.level);
		lbName.text = UITextLib.Text (_current.name);
		lbDescription.text = string.Format (UITextLib.Text (_current.description));
		CenterData cd = _ExcelSet.Instance.centerData.Items [_current.requiredRankLevel.ToString ()];
		
		cslib.ExcelItem center = _ExcelSet.Instance.building.Items [cd.ExcelID];
		bool canUpgrade = false;
		MaterialGroup cost = _ExcelSet.Instance.materialGroup.Items [_current.requiredMaterialGroup];
		// Only the first positive currency, checked in this order, is shown and tested. A group
		// with no positive currency leaves canUpgrade false, so the button stays hidden.
		if (cost.money > 0) {
			lbPrice.text = cost.money.ToString ();
			icoRequirRes.spriteName = "IcoBigMoney";
			lbPrice.color = _selfAccount.money < cost.money ? Color.red : Color.white;
			canUpgrade = _selfAccount.money >= cost.money;

		} else if (cost.food > 0) {
			lbPrice.text = cost.food.ToString ();
			icoRequirRes.spriteName = "IcoBigFood";
			lbPrice.color = _selfAccount.food < cost.food ? Color.red : Color.white;
			canUpgrade = _selfAccount.food >= cost.food;
		} else if (cost.prestigeExp > 0) {
			lbPrice.text = cost.prestigeExp.ToString ();
			icoRequirRes.spriteName = "IcoDropPrestege";
			lbPrice.color = _selfAccount.prestigeExp < cost.prestigeExp ? Color.red : Color.white;
			canUpgrade = _selfAccount.prestigeExp >= cost.prestigeExp;
		} else if (cost.deposit > 0) {
			lbPrice.text = cost.deposit.ToString ();
			icoRequirRes.spriteName = "icoRMB";
			lbPrice.color = _selfAccount.deposit < cost.deposit ? Color.red : Color.white;
			canUpgrade = _selfAccount.deposit >= cost.deposit;
		}		
		
		// The displayed level is one above requiredRankLevel, so a requirement of 2 reads as Lv3.
		// The check below compares rank against the raw value.
		lbRankLevel.text = UITextLib.Text (cd.name) + "Lv" + (_current.requiredRankLevel + 1);
		lbRankLevel.color = _selfAccount.rank < _current.requiredRankLevel ? Color.red : Color.white;
		canUpgrade = canUpgrade && _selfAccount.rank >= _current.requiredRankLevel;
		// Only the first material of the group is shown and checked.
		elnovik.excel.Material item = _ExcelSet.Instance.material.Items [cost.items [0].material];
		if (item != null) {
			icoRequirItem.spriteName = item.icon;
			elnovik.Material material = _selfAccount.GetMaterial (item.id);
			lbPrestige.text = string.Format ("{0}/{1}", material.num, cost.items [0].num);
			lbPrestige.color = material.num < cost.items [0].num ? Color.red : Color.white;
			canUpgrade = canUpgrade && material.num >= cost.items [0].num;
		}
		
		icoScience.spriteName = _current.icon;

		if (_selfAccount.ClientSciences.ContainsKey (science.id) && lv >= _current.level) {
			objResearch.SetActive (false);
			icoScience.enabled = true;
			lbResearch.text = UITextLib.Text ("ui_Prompt_ScienceCompelet");


		} else {
			lbResearch.text = string.Empty;
			objResearch.SetActive (true);
			icoScience.enabled = false;
		}
	
		// The literal text "null" is treated like an empty prerequisite.
		if (string.IsNullOrEmpty (_current.requiredScience) || _current.requiredScience == "null") {
			labRequreScience.text = string.Empty;
		} else {
			elnovik.excel.Science scienceRequired = _ExcelSet.Instance.science.Items [_current.requiredScience];
			labRequreScience.text = string.Format (UITextLib.Text ("ui_Prompt_RequreScience"), UITextLib.Text (scienceRequired.name));
			// Owning the prerequisite at any level satisfies it.
			if (!_selfAccount.ClientSciences.ContainsKey (scienceRequired.id)) {
				labRequreScience.color = Color.red;
				canUpgrade = false;
			} else {
				labRequreScience.color = Color.green;
			}
		}
		btnResearch.SetActive (canUpgrade);

	}

	public void Upgrade ()
	{
		parent.Upgrade (_current);
		// Hidden right after the request, so the same entry cannot send a second upgrade from one
		// display.
		btnResearch.SetActive(false);
	}
}
