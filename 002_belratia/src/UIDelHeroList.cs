using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using belratia.client;
using elnovik;
using elnovik.xml;
using elnovik.excel;


public class UIDelHeroList  : UIWindow
{
	public GameObject fxPos;
	public UIGrid heroListRoot;
	public GameObject prefabItem;
	
	public int DelQuality;
	public List<ClientHero> selectedHeros;
	public UITips_HeroInfo[] selectedHeroTips;
	public UIButton btDelHero;
	
	public UIWindow winHeroList;
	public UIWindow winHeroSelected;
	public UIDelHeroWindow winDelMain;
	public UIWindow winRewardItem;
	public UILabel lbPromptNoHero;
	public UITips_ItemInfo tips_Item;
	
	private GameObject _fxDelHero;
	
	private GridItemBuffer<UIHeroList> itemBuffer = new GridItemBuffer<UIHeroList> ();
	private ClientAccount account = AccountSet.Instance.self;
	
	/// <summary>
	/// Each open starts an empty selection and swaps any leftover effect for one named by
	/// DelQuality, e.g. "fxDelHero_2".
	/// </summary>
	protected override void OnOpen ()
	{
		account.heroChangedEvent += OnAccountHeroChanged;
		selectedHeros = new List<ClientHero>();
		if (_fxDelHero!=null) GameObject.Destroy(_fxDelHero);
		_fxDelHero = FxLibrary.AddFx(fxPos,"fxDelHero_"+DelQuality);
	}
	
	public override void RefreshInfo ()
	{
		OpenChildWindow(winHeroSelected);
		
		int idx = 0;
		foreach(ClientHero hero in selectedHeros)
		{
			selectedHeroTips[idx].Refresh(hero);idx++;
		}
		// Two picked heroes is a full set, so the list closes and the reward item for this quality
		// is shown instead.
		if (selectedHeros.Count >=2 )
		{
			btDelHero.gameObject.SetActive(true);
			
			CloseChildWindow(winHeroList);
			OpenChildWindow(winRewardItem);
			
			SummonHero.ExchangeParam exch = _XmlSet.Instance.summonHero.itemExchange[DelQuality];
			tips_Item.Refresh(exch.ToId);
			
		}
		else
		{
			OpenChildWindow(winHeroList);
			
			btDelHero.gameObject.SetActive(false);
			lbPromptNoHero.text = UITextLib.Text("ui_Prompt_NoHero");
			
			itemBuffer.BeginFill(heroListRoot, prefabItem);
			
			var list = account.heroesClone;
			foreach(var item in list)
			{
				ClientHero hero = item.Value as ClientHero;
				var heroData = _ExcelSet.Instance.hero.Items[hero.id];
				// Lists only deletable heroes of the chosen quality that are not yet picked; the
				// no-hero prompt stays unless at least one is listed.
				if (hero.isDeletable() && !selectedHeros.Contains(hero) && heroData.quality==DelQuality)
				{
					var newItem = itemBuffer.Pick();
					newItem.hero = hero;
					newItem.winParent = this;
					
					lbPromptNoHero.text = string.Empty;
				}
			}

			itemBuffer.EndFill();
		}
	}
	
	public override void OnSelectElement(object element)
    {
        // At most two heroes can be picked; further picks are ignored.
        if (selectedHeros.Count >= 2) return;

        selectedHeros.Add(element as ClientHero);
		
		RefreshInfo();
    }
	
	protected override void OnClosed ()
	{
		if (_fxDelHero!=null) GameObject.Destroy(_fxDelHero);
		selectedHeros.Clear();
		account.heroChangedEvent -= OnAccountHeroChanged;
	}
	
	void OnClick_Exchange()
	{
		// Sends only with exactly two picked heroes.
		if (selectedHeros.Count!=2) return;
		CloseChildWindow(winHeroSelected);
		StartCoroutine( SendDelRequest() );
		
	}
	
	/// <summary>
	/// Waits one second after the picked panel closes. Parameters are keyed 0, 1, 2...: opcode,
	/// quality, then each picked hero's template id.
	/// </summary>
	System.Collections.IEnumerator SendDelRequest()
	{
		yield return new WaitForSeconds(1f);	

		//发送消息
		Dictionary<byte, object> opParameters = new Dictionary<byte, object>();
		byte idx=0;
		
		opParameters[idx++] = OperationCode.C2SHero.Delete;
		opParameters[idx++] = DelQuality;
		for(int i=0;i<2;i++)
		{
			if (i<selectedHeros.Count) opParameters[idx++] = selectedHeros[i].template.id;
		}
		Client.instance.SendRequest((byte)OperationCode.C2S.hero, opParameters);
	}
	
	/// <summary>
	/// Only a hero removal plays the completion effect and returns the main window to its base
	/// view.
	/// </summary>
	void OnAccountHeroChanged(elnovik.Account account,elnovik.Hero hero,bool add)
	{
		if (add) return;

		//删除药草提示效果
		FxLibrary.AddFx(fxPos,"fxDelHeroComplete");
		SfxLibrary.instance.PlaySound(SfxLibrary.instance.Query("sfxDelHeroComplete"));

		winDelMain.RefreshInfo();
	}
}
