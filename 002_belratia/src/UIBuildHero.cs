using UnityEngine;
using System.Collections.Generic;
using elnovik;
using cslib;
using belratia.client;

/// <summary>
/// Lists the account's heroes that are not assigned to any building, so one can be picked for a
/// building of bdType.
/// </summary>
public class UIBuildHero : UIWindow
{
    public Building.Type bdType;
    public UIGrid grid;
    public GameObject prefabItem;
    public UIWindow winParent;

    public ClientHero curSelectHero;
    
    private int elementNum;
    private List<UIBuildHeroListItem> elements = new List<UIBuildHeroListItem>();
    private ClientAccount account = AccountSet.Instance.current;

    protected override void OnOpen ()
    {
        // The handler is added on open and removed in OnClosed, so reopening does not stack
        // duplicate sort handlers.
        grid.SortByCustom += SortGrid;
        curSelectHero = null;

        // remove current
        foreach (UIBuildHeroListItem item in elements)
            NGUITools.Destroy(item.gameObject);

        elements.Clear();

        // show free hero
        foreach(Hero hero in account.heroesClone.Values)
        {
            // A hero counts as free only when no building claims it, and only free heroes get a
            // row.
            Building hostBuild = account.FindBuildingByHero(hero);
            if(hostBuild ==null)
            {
                GameObject obj = NGUITools.AddChild(grid.gameObject, prefabItem);
                UIBuildHeroListItem item = obj.GetComponent<UIBuildHeroListItem>();
                item.listWindow = this;
                NGUITools.SetActive(item.gameObject, true);
                item.Refresh(hero as ClientHero);
				// Every row shares the grid as its radio root, so checking one row unchecks the
				// others.
				item.uiCheck.radioButtonRoot = grid.transform;

                elements.Add(item);
                grid.GetComponent<UIGrid>().Reposition();
            }
        }
        elementNum = elements.Count;
    }

    public void AddHeroItem(ClientHero hero)
    {
        UIBuildHeroListItem item = RetrieveElement();
        NGUITools.SetActive(item.gameObject, true);
        item.Refresh(hero);
    }

    public UIBuildHeroListItem RetrieveElement()
    {
        // Rows from elementNum onward are reused, and a new row is created only when the pool runs
        // out.
        if (elementNum >= elements.Count)
        {
            GameObject obj = NGUITools.AddChild(grid.gameObject, prefabItem);
            UIBuildHeroListItem item = obj.GetComponent<UIBuildHeroListItem>();
            item.listWindow = this;
            elements.Add(item);
        }
        return elements[elementNum++];
    }

    public void OnSelectHero(ClientHero hero)
    {
        curSelectHero = hero;
        winParent.RefreshInfo();
    }

    protected override void OnClosed()
    {
        winParent = null;
        curSelectHero = null;
        grid.SortByCustom -= SortGrid;
    }

    /// <summary>
    /// The key attribute depends on bdType: FARM uses strength, MINE uses power, BARRACKS and
    /// ARSENAL use command, and everything else uses wits. GetKeyAttrName and CalcCost must use the
    /// same mapping.
    /// </summary>
    public string GetKeyAttrValue(ClientHero hero)
    {
        switch(bdType)
        {
            case Building.Type.FARM:
                return ((int)hero.strength).ToString();
            case Building.Type.MINE:
                return ((int)hero.power).ToString();
            case Building.Type.BARRACKS:
            case Building.Type.ARSENAL:
                return ((int)hero.command).ToString();
        }
        return ((int)hero.wits).ToString();
    }

    public string GetKeyAttrName()
    {
        switch (bdType)
        {
            case Building.Type.FARM:
                return UITextLib.Text("ui_attribute_strength");
            case Building.Type.MINE:
                return UITextLib.Text("ui_attribute_power");
            case Building.Type.BARRACKS:
            case Building.Type.ARSENAL:
                return UITextLib.Text("ui_attribute_command");
        }
        return UITextLib.Text("ui_attribute_wits");
    }

    private int CalcCost(UIBuildHeroListItem ele)
    {
        // The cost is quality plus the truncated key attribute times 10. For example, a FARM with
        // quality 3 and strength 12.7 gives 3 + 12*10 = 123.
        int cost = ele.hero.template.quality ;
        switch(bdType)
        {
            case Building.Type.FARM:
                cost = cost + (int)ele.hero.strength *10;
                break;
            case Building.Type.MINE:
                cost = cost + (int)ele.hero.power *10;
                break;
            case Building.Type.BARRACKS:
            case Building.Type.ARSENAL:
                cost = cost + (int)ele.hero.command*10;
                break;
            default:
                cost = cost + (int)ele.hero.wits*10;
                break;
        }
        return cost;
    }

    private void SortGrid(List<Transform> list)
    {
        // Rows are sorted by cost from highest to lowest, with ties ordered by object name. A null
        // transform compares as equal.
        list.Sort(delegate(Transform t1, Transform t2)
        {
            if(t1 == null)
                return 0;
            if(t2 == null)
                return 0;

            UIBuildHeroListItem ele1 = t1.GetComponent<UIBuildHeroListItem>();
            UIBuildHeroListItem ele2 = t2.GetComponent<UIBuildHeroListItem>();
            int cost1 = CalcCost(ele1);
            int cost2 = CalcCost(ele2);
            if(cost1 >cost2)
            {
                return -1;
            }
            else if(cost1 == cost2)
            {
                return string.Compare(ele1.name, ele2.name);
            }
            
            return 1;
        });
    }
	
}
