using UnityEngine;
using elnovik;
using belratia.client;
using System.Collections.Generic;
using elnovik.excel;

public class UISelectHero : UIWindow {
	public enum SelectType {
		Delet,
	}
	
	public UIWindow winParent;
	public UIGrid grid;
	public GameObject prefabItem;
	private UIButton_SelectHero _btSelectHero;
	private SelectType _selectType;

	private GridItemBuffer<UIHeroList> itemBuffer = new GridItemBuffer<UIHeroList>();
	private ClientAccount account = AccountSet.Instance.self;
	

	/// <summary>
	/// Stores the requesting button and filter, then opens as a child of winParent. RefreshInfo
	/// reads the filter.
	/// </summary>
	public void SelectHero(UIButton_SelectHero bt, SelectType type) {
		_selectType = type;
		_btSelectHero = bt;
		winParent.OpenChildWindow(this);
	}

	public override void RefreshInfo() {
		itemBuffer.BeginFill(grid, prefabItem);
		foreach(KeyValuePair<string, elnovik.Hero> pair in account.heroesClone)
		{
			ClientHero hero = pair.Value as ClientHero;
			// In delete mode, only heroes that can be deleted are listed.
			if (_selectType == SelectType.Delet && !hero.isDeletable())
				continue;
	
			UIHeroList item = itemBuffer.Pick();
			item.hero = hero;
			item.winParent = this;
		}
		itemBuffer.EndFill();
	}
	
	public override void OnSelectElement(object element) {
		// The window closes even when no button is waiting for the result.
		if (_btSelectHero != null)
			_btSelectHero.Refresh(element as ClientHero);
		winParent.CloseChildWindow(this);
	}
}
