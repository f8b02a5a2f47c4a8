using System;
using System.Collections.Generic;
using belratia.client;
using elnovik;
using UnityEngine;
using elnovik.excel;


public class UIGarrisonRoot : UIWindow {

    public UIGarrisonWindow garrisonWindow;
    public Action confirmAction;

    public UIGrid heroListgrid;
    public GameObject prefabItem;
    public GameObject footer;
    private int elementNum;

    ClientGarrison _garrison;
    string _stageID;
    List<UIGarrisonHeroListItem> elements = new List<UIGarrisonHeroListItem>();

    public static UIGarrisonRoot instance{get;private set;}

    /// <summary>
    /// Each construction replaces the static instance with the newest window.
    /// </summary>
    public UIGarrisonRoot() {
        instance = this;
    }
    
    ///临时阵型
    public ClientGarrison garrison {  
        get {
            return _garrison;
        } 
        // The clone is the copy that gets edited. Heroes held by a building are removed from it,
        // together with their soldiers, and a null value clears both.
        set {
            _garrison = value;
            if (_garrison == null){
                garrisonClone = null;
            } else {
                garrisonClone = _garrison.Clone() as ClientGarrison;
                //清除科技中心中的占有的宝可梦
                for (int i = 0; i < garrisonClone.groups.Length; i++) {
                    if (garrisonClone.groups[i].hero != null && garrisonClone.groups[i].hero.owner.FindBuildingByHero(garrisonClone.groups[i].hero) != null) {
                        garrisonClone.groups[i].heroID = null;
                        garrisonClone.groups[i].soldier = 0;
                    }
                }
            }
        }
    }

    public string stageID{
        get{
            return _stageID;
        }
        set{
            // stageInfo is looked up at once, so the id must exist in the stage table.
            _stageID = value;
            stageInfo = _ExcelSet.Instance.stage.Items[_stageID];
        }
    }

    public ClientGarrison garrisonClone { get; private set; }
    public Stage          stageInfo   { get; private set; }
    
    protected override void OnOpen() {
        OpenChildWindow(garrisonWindow);
        // This is paired with the removal in OnClosed so the handler is not added twice across
        // reopenings.
        heroListgrid.SortByCustom += SortGrid ;
    }

    protected override void OnClose() {
        HideHeroList();
    }

    protected override void OnClosed() {
        garrison      = null;
        confirmAction = null;
        heroListgrid.SortByCustom -= SortGrid;
    }

    public void HideHeroList() {
        footer.SetActive(false);
    }

    public void ShowHeroList() { 
        footer.SetActive(true);
        RefreshHeroList();
    }
    
    public void RefreshHeroList(){
        // The empty entry always comes first and busy heroes are left out.
        elementNum  = 0;
        ClientHero hero = null;
        //写死空的在最前面
        AddHeroItem(null);
        //玩家Cline的宝可梦列表
        foreach (KeyValuePair<string, elnovik.Hero> kv in garrisonClone.owner.heroesClone) {
            hero = (kv.Value as ClientHero);
            if (hero == null) continue;
            if (hero.IsBusy()) continue;
            AddHeroItem(kv.Value as ClientHero);
        }

        // Pooled items past the used count are hidden, not destroyed.
        for (int i = elementNum; i < elements.Count; i++){
            NGUITools.SetActive(elements[i].gameObject, false);
        }
        heroListgrid.Reposition();
    }
    
    public void AddHeroItem(ClientHero hero){
        UIGarrisonHeroListItem ele = RetrieveElement();
        NGUITools.SetActive(ele.gameObject, true);
        ele.Refresh(hero);
    }

    /// <summary>
    /// Pooled items are reused in order, and a new one is created only when every existing item is
    /// in use.
    /// </summary>
    public UIGarrisonHeroListItem RetrieveElement(){
        if (elementNum >= elements.Count){
            GameObject newObj = NGUITools.AddChild(heroListgrid.gameObject, prefabItem);
            newObj.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
            UIGarrisonHeroListItem ele = newObj.GetComponent<UIGarrisonHeroListItem>();
            ele.winRoot = this;
            elements.Add(ele);
        }
        return elements[elementNum++];
    }

    public void OnSelect(ClientHero hero) {
        garrisonWindow.ReplySelect(hero, true);
        footer.SetActive(false);
    }

    int CalcCost(UIGarrisonHeroListItem ele) {
        // Quality counts 100 per step on top of level, e.g. quality 3 at level 25 gives 325. The
        // empty item costs 1000, so it sorts ahead of any hero costing less.
        if (ele == null || ele.hero == null) return 1000;
        int rt = ele.hero.level;
        rt += ele.hero.template.quality * 100;
        return rt;
    }

    /// <summary>
    /// Higher cost sorts first, and equal costs fall back to ordering by object name.
    /// </summary>
    void SortGrid(List<Transform> list) {
        list.Sort(delegate(Transform t1, Transform t2) {
            if(t1 == null) return 0;
            if (t2 == null) return 0;
            UIGarrisonHeroListItem e1 = t1.GetComponent<UIGarrisonHeroListItem>();
            UIGarrisonHeroListItem e2 = t2.GetComponent<UIGarrisonHeroListItem>();
            int cost1 = CalcCost(e1);
            int cost2 = CalcCost(e2);
            if (cost1 > cost2) return -1;
            if (cost1 == cost2) return string.Compare(e1.name,e2.name);
            return 1;
        });
    }
}
