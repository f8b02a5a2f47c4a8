using belratia.client;
using elnovik.excel;
using elnovik.xml;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIBehaviorReward : MonoBehaviour
{
	public UIButton btGet;

	public UISprite icoGeted;

	public UILabel labScore;

	public UISprite icoItem;

	public UILabel numItem;

	public int index;

	public void Refresh(bool geted, Dictionary<int, int> bRewards)
	{
		// geted means the score was reached. A bRewards value of 0 for this reward's id means it
		// is not yet claimed, so the button shows. The id must exist in bRewards.
		if (geted)
		{
			if (bRewards[_XmlSet.Instance.behaviorReward.rewards[this.index].id] == 0)
			{
				this.btGet.gameObject.SetActive(true);
				this.btGet.isEnabled = true;
				this.icoGeted.enabled = false;
			}
			else
			{
				this.btGet.gameObject.SetActive(false);
				this.icoGeted.enabled = true;
			}
		}
		else
		{
			this.btGet.gameObject.SetActive(false);
			this.icoGeted.enabled = false;
		}
		if (this.index < _XmlSet.Instance.behaviorReward.rewards.Count)
		{
			this.labScore.text = _XmlSet.Instance.behaviorReward.rewards[this.index].max.ToString();
		}
		// Picks the package whose rank range holds the current composite rank. SingleOrDefault
		// throws when more than one range matches, so the ranges must not overlap.
		string package = (from rp in _XmlSet.Instance.behaviorReward.rewards[this.index].rewardPackages
		where rp.min <= AccountSet.Instance.current.compositeRank && rp.max >= AccountSet.Instance.current.compositeRank
		select rp).SingleOrDefault<BehaviorReward.RewardPackage>().package;
		MaterialGroup materialGroup = _ExcelSet.Instance.materialGroup.Items[package];
		// Indexes 0 to 4 each show one resource from the package. Other indexes keep the icon and
		// count as they were.
		if (this.index == 0)
		{
			this.icoItem.spriteName = "IcoBigMoney";
			this.numItem.text = string.Format("+{0}", materialGroup.money);
		}
		else if (this.index == 1)
		{
			this.icoItem.spriteName = "IcoBigFood";
			this.numItem.text = string.Format("+{0}", materialGroup.food);
		}
		else if (this.index == 2)
		{
			this.icoItem.spriteName = "IcoBigWood";
			this.numItem.text = string.Format("+{0}", materialGroup.wood);
		}
		else if (this.index == 3)
		{
			this.icoItem.spriteName = "IcoDropPrestege";
			this.numItem.text = string.Format("+{0}", materialGroup.prestigeExp);
		}
		else if (this.index == 4)
		{
			this.icoItem.spriteName = "icoRMB";
			this.numItem.text = string.Format("+{0}", materialGroup.deposit);
		}
	}

	private void OnClick_GetReward()
	{
		// Disabled so repeat clicks send no extra request before the next Refresh.
		this.btGet.isEnabled = false;
		AccountSet.Instance.self.RequestBehaviorReward(this.index.ToString());
	}
}
