using UnityEngine;
using System.Collections.Generic;
using belratia.client;
using elnovik;

/// <summary>
/// Lists every hero of the account, sorted by CalcCost, and shows the hero count against the
/// account's hero limit.
/// </summary>
public class UIHeroListWindow : UIWindow
{
	GridItemBuffer<UIHeroList> itemBuffer = new GridItemBuffer<UIHeroList>();
	public UIGrid rootHeroList;
	public GameObject uiHeroList;
	public UIHeroMainWindow winHeroMain;
	public UILabel labHeroNum;

	private ClientAccount account {
		get { return AccountSet.Instance.self; }
	}

	protected override void OnOpen ()
	{
		// Handlers are added in OnOpen and removed in OnClosed, so server hero-list replies only
		// refresh this window while it is open.
		Client.instance.response [OperationCode.S2C.hero].Event += Response_RefreshHeroList;
		rootHeroList.SortByCustom += SortGrid;

		account.attributes.changedEvent += OnBuyHeroLimitChanged;
	}

	protected override void OnClosed ()
	{
		Client.instance.response [OperationCode.S2C.hero].Event -= Response_RefreshHeroList;
		rootHeroList.SortByCustom -= SortGrid;

		account.attributes.changedEvent -= OnBuyHeroLimitChanged;
	}

	public void Response_RefreshHeroList (Dictionary<byte, object> param)
	{
		RefreshInfo ();
	}

	public override void RefreshInfo ()
	{
		itemBuffer.BeginFill (rootHeroList, uiHeroList);
		foreach (var item in account.heroesClone) {
			UIHeroList ele = itemBuffer.Pick ();
			ele.hero = item.Value as ClientHero;
			ele.winParent = this;
		}
		itemBuffer.EndFill ();
		labHeroNum.text = string.Format ("{0}/{1}", account.heroesClone.Count, account.HeroNumLimit);
	}

	public override void OnSelectElement (object element)
	{
		winHeroMain.curHero = element as ClientHero;
		winHeroMain.Open ();
	}

	void OnClick ()
	{
		SceneBase.instance.BackUI ();
	}

	/// <summary>
	/// Quality outweighs level. Quality 2 at level 35 gives 235 and sorts before quality 1 at level
	/// 99, which gives 199.
	/// </summary>
	static int CalcCost (UIHeroList ele)
	{
		int cost = ele.hero.level;
		cost += ele.hero.template.quality * 100;
		return cost;
	}

	/// <summary>
	/// Highest cost comes first. Equal costs fall back to the GameObject name in ascending order.
	/// </summary>
	public static void SortGrid (List<Transform> list)
	{
		list.Sort (delegate (Transform t1, Transform t2) {
			if (t1 == null)
				return 0;
			if (t2 == null)
				return 0;

			var e1 = t1.GetComponent<UIHeroList> ();
			var e2 = t2.GetComponent<UIHeroList> ();
			int res1 = CalcCost (e1);
			int res2 = CalcCost (e2);
			if (res1 > res2)
				return -1;
			else if (res1 == res2)
				return string.Compare (e1.name, e2.name);

			return 1;
		});
	}

	void OnBuyHeroLimitChanged (cslib.Attributes attributes, byte key, object oldValue, object newValue)
	{
		switch (key) {
		// Only attribute key 66 rewrites the count label. Every other key is ignored.
		case 66:
			labHeroNum.text = string.Format ("{0}/{1}", account.heroesClone.Count, account.HeroNumLimit);
			break;
		default:
			break;
		}
	}
}
