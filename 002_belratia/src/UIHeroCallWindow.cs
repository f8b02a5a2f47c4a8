using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using belratia.client;
using elnovik;
using cslib;

/// <summary>
/// Collection grid of all heroes with starNum above 0, optionally limited to one faction.
/// </summary>
public class UIHeroCallWindow : UIWindow
{
    public UIGrid grid;
    public GameObject prefabItem;

    public UIWindow winSummon;
    public UISprite spItem1;
    public UISprite spItem2;
    public UILabel labItem1;
    public UILabel labItem2Num;
    public UISprite spSummonHero;
    public UISlider progressBar;

    public GameObject draggablePanel;
    public ClientHero _hero;

    public string factionId = string.Empty;

    ClientAccount _account { get { return AccountSet.Instance.current; } }

    GridItemBuffer<UIHeroCallElement> itemBuffer = new GridItemBuffer<UIHeroCallElement>();

    public override void RefreshInfo()
    {
        itemBuffer.BeginFill(grid, prefabItem);

        foreach (var h in elnovik.excel._ExcelSet.Instance.hero.Items.Where(h => h.Value.starNum > 0))
        {
            // An empty factionId shows every faction.
            if (string.IsNullOrEmpty(factionId) || h.Value.faction == factionId)
            {
                UIHeroCallElement item = itemBuffer.Pick();
                item.parent = this;
                item.hero = new ClientHero(_account, h.Key);
                item.Refresh();
            }
        }

        itemBuffer.EndFill();

        base.RefreshInfo();
        // Snaps the scroll panel back to its origin after each rebuild.
        SpringPanel.Begin(draggablePanel, Vector3.zero, 6.28f);
    }

    public void OnClick()
    {
        if (_hero != null)
        {
            spItem1.spriteName = elnovik.excel._ExcelSet.Instance.material.Items[_hero.template.exchnageItem].icon;
            spItem2.spriteName = elnovik.excel._ExcelSet.Instance.material.Items[_hero.id].icon;
            labItem1.text = UITextLib.Text(elnovik.excel._ExcelSet.Instance.material.Items[_hero.template.exchnageItem].name);
            // For example, 12 held against exchangeNum 30 shows "12/30" and sets the bar to 0.4.
            var held = _account.materialsClone.ContainsKey(_hero.id) ? _account.materialsClone[_hero.id].num : 0;
            labItem2Num.text = string.Format("{0}/{1}", held, _hero.template.exchangeNum); ;

            ClientHero.GetHeroTexture(_hero.id, spSummonHero);
            progressBar.sliderValue = 1.0f * held / _hero.template.exchangeNum;
            OpenChildWindow(winSummon);
        }
    }

    public void ConfirmOk()
    {
        if (_account.heroesClone.ContainsKey(_hero.id))
        {
            UIMessage.instance.SendMes(ClientHero.GetHeroName(_hero.id) + " already haved");
            return;
        }
        if (_account.materialsClone.ContainsKey(_hero.id) && _account.materialsClone[_hero.id].num >= _hero.template.exchangeNum)
        {
            _account.RequestHeroExchange(_hero.id);
        }
        else
        {
            UIMessage.instance.SendMes("not enough star");
        }

        CloseChildWindow(winSummon);
    }

    public void ConfirmCancle()
    {
        labItem1.text = string.Empty;
        labItem2Num.text = string.Empty;
        CloseChildWindow(winSummon);
    }

    protected override void OnOpen()
    {
        Client.instance.response[OperationCode.S2C.material].Event += Response_Material;
        base.OnOpen();
    }

    protected override void OnClose()
    {
        Client.instance.response[OperationCode.S2C.material].Event -= Response_Material;
        base.OnClose();
    }

    private void Response_Material(Dictionary<byte, object> parameters)
    {
        // The value arrives boxed as int. Unboxing must name the exact type, so it is cast to int
        // first and then to uint.
        uint accoutID = (uint)(int)parameters[0];

        if (accoutID != _account.id)
        {
            return;
        }
        string item = (string)parameters[1];

        int num = (int)parameters[2];

        // Only changes whose item name contains "hero_", in any letter case, rebuild the grid.
        if (item.ToLower().IndexOf("hero_") != -1)
        {
            RefreshInfo();
        }
    }
}
