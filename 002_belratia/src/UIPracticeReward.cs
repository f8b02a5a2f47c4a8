using UnityEngine;
using belratia.client;
using System.Collections.Generic;
using elnovik.excel;

public class UIPracticeReward : MonoBehaviour {

	public string packID { get; private set; }
	public UIGrid grid;
	public GameObject itemPrefab;

	GridItemBuffer<RewardElement> itemBuffer = new GridItemBuffer<RewardElement>();

	public void Show(string _packID)
	{
		packID = _packID;
		// A null pack hides the panel and returns before the grid is touched.
		NGUITools.SetActive(gameObject, packID != null);
		if(packID == null) return;

		List<ResFactorItem> items = new List<ResFactorItem>();
		// Each parsed item gets one pooled reward element.
		PackageHelper.Instance.Parse(packID, items);
		itemBuffer.BeginFill(grid, itemPrefab);
		foreach(var item in items) {
			RewardElement rewardItem = itemBuffer.Pick();
			rewardItem.SetData(item, RewardElement.ShowType.reward);
		}
		itemBuffer.EndFill();	
	}
	
}
