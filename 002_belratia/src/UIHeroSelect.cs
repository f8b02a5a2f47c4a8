using UnityEngine;
using System.Collections.Generic;
using belratia.client;
using elnovik;

/// <summary>
/// List of the player's heroes to pick up to maxSelectCount from. Heroes in exceptHeros are left
/// out; a linked targetHeroSelect leaves out the heroes picked here.
/// </summary>
public class UIHeroSelect : UIWindow
{
    public UIGrid grid;
    public GameObject itemPrefab;

    public int maxSelectCount = 1;
    public UIHeroSelect targetHeroSelect;

    public List<ClientHero> Selected = new List<ClientHero>();
    public List<ClientHero> exceptHeros = new List<ClientHero>();

    GridItemBuffer<UIHeroSelectListItem> itemBuffer = new GridItemBuffer<UIHeroSelectListItem>();

    ClientAccount self
    {
        get { return AccountSet.Instance.self; }
    }

    protected override void OnOpen()
    {
        Selected.Clear();
    }

    public override void RefreshInfo()
    {
        itemBuffer.BeginFill(grid, itemPrefab);
        foreach (Hero h in self.heroesClone.Values)
        {
            ClientHero hero = h as ClientHero;
            if (hero == null || exceptHeros.Contains(hero))
                continue;
            UIHeroSelectListItem item = itemBuffer.Pick();
            item.listWindow = this;
            item.Refresh(hero);
        }
        itemBuffer.EndFill();
    }

    public void OnSelectHero(ClientHero hero)
    {
        if (!Selected.Contains(hero))
            Selected.Add(hero);
    }
}
