using UnityEngine;
using System.Collections.Generic;
using elnovik.xml;
using cslib;    //table
using elnovik;   //skill
using elnovik.excel;
using belratia.client;

public class UIHeroRelationWindow : UIWindow
{
    public UIGrid grid;
    public GameObject relationPrefab;
    public GameObject objEmpty;
    public UIDraggablePanel dragPanel;

    GridItemBuffer<UIRelationElement> itemBuffer = new GridItemBuffer<UIRelationElement>();

    ClientHero _hero;
    /// <summary>
    /// Assigning a hero refreshes the list immediately.
    /// </summary>
    public ClientHero hero
    {
        get
        {
            return _hero;
        }
        set
        {
            _hero = value;
            RefreshInfo();
        }
    }

    public override void RefreshInfo()
    {
        var records = _ExcelSet.Instance.heroRelation.FindRecordSet(hero.id);
        // The empty marker is hidden by default. It shows, with the list cleared, only when the
        // hero has no relation records.
        objEmpty.SetActive(false);
        if (records == null)
        {
            itemBuffer.Clear();
            objEmpty.SetActive(true);
            return;
        }

        itemBuffer.BeginFill(grid, relationPrefab);
        foreach (var i in records.List)
        {
            var uiInfo = itemBuffer.Pick();
            uiInfo.Show(hero, i);
        }
        itemBuffer.EndFill();

        // Springs the scroll panel back to its origin with strength 6.28.
        SpringPanel.Begin(dragPanel.gameObject, Vector3.zero, 6.28f);
    }
}
