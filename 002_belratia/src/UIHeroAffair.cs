using UnityEngine;
using cslib;
using elnovik;
using elnovik.excel;
using belratia.client;
using elnovik.xml;

public class UIHeroAffair : UIWindow {
	/// <summary>
	/// 英雄
	/// </summary>
	public ClientHero hero;
	//属性拥有和不拥有的Label对象
	public GameObject labRoot;
	public UISprite[] stars;
	
	public override void RefreshInfo()
	{
		// false leaves out inactive labels, so only active ones are counted.
		UILabel[] labs = labRoot.GetComponentsInChildren<UILabel>(false);
		elnovik.excel.Hero heroT = _ExcelSet.Instance.hero.Items[hero.id];
		AffairHero affairh = _ExcelSet.Instance.affairHero.Items[heroT.affairRandom.ToString ()];

		for(int i = 0;i< labs.Length;i++)
		{
			labs[i].text = UIAffairInfo.GetAffairName(i + 1);
		}
		// Label i shows affair type i + 1, as the keys start at 1; labs needs at least
		// affairRandom.Count labels; a label is shown only when its value is
		// above 0, and labels past that count keep their state.
		for(int i = 0;i < affairh.affairRandom.Count;i++)
		{
            labs[i].enabled = (affairh.affairRandom[i + 1] > 0);
		}
	}
}
