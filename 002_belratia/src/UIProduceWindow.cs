using System;
using UnityEngine;
using elnovik;
using elnovik.xml;
using elnovik.excel;

public class UIProduceWindow : UIWindow {
    public GameObject pbProduct;
    public UIGrid gridRoot;
    public UIBuildHero winBdHero;

    public UISprite icoSelectedHero;
    public UILabel labHeroName;//显示英雄名字
    public UILabel labKeyAttrName;//显示英雄田地已选定的英雄
    public UILabel labPrompt;
    public UILabel labBuff;

    private GridItemBuffer<UIProductWindow> productItem = new GridItemBuffer<UIProductWindow>();

    private ClientBuilding _curBuilding { get { return BuildingControler.currentSelected; } }   
    protected override void OnOpen()
    {
        // GetPrompt reads _curBuilding, so a building must be selected before opening.
        labPrompt.text = GetPrompt();
        labBuff.text = GetBuff();
    }

    public override void RefreshInfo()
    {

        // Closes instead of drawing when no building is selected.
        if (_curBuilding == null)
        {
            this.Close();
            return;
        }

        // 产品显示
        productItem.BeginFill(gridRoot, pbProduct);
        foreach (var eachPt in _curBuilding.template.products)
        {
            // Null product entries are skipped.
            if (eachPt != null)
            {
                UIProductWindow eachProduct = productItem.Pick();
                eachProduct.productId = eachPt;
                eachProduct.winProduce = this;
                // Each product opens as a child window, so its RefreshInfo shows its details.
                OpenChildWindow(eachProduct);
            }
        }
        productItem.EndFill();

        //英雄显示
        winBdHero.winParent = this;
        winBdHero.bdType = _curBuilding.type;
        labKeyAttrName.text = winBdHero.GetKeyAttrName();

        // With no hero chosen a plus icon and an empty name are shown.
        if (winBdHero.curSelectHero == null)
        {
            icoSelectedHero.spriteName = "IcoPlusbg";
            labHeroName.text = string.Empty;
        }
        else {
            icoSelectedHero.spriteName = belratia.client.ClientHero.GetHeroRes(winBdHero.curSelectHero.id);
            labHeroName.text = belratia.client.ClientHero.GetHeroName(winBdHero.curSelectHero);
        }
        icoSelectedHero.MakePixelPerfect();
    }

    private void OnClick_SelectHero(GameObject sender)
    {
        UIMessage.SelectedShow(sender);
        // The selection prompt is cleared once hero selection is opened.
        labPrompt.text = string.Empty;
        OpenChildWindow(winBdHero);
    }

    public void OnClick_Product(string ptId)
    {
        // Production needs a chosen hero; the request is not sent otherwise.
        if (winBdHero.curSelectHero == null)
        {
            UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_SelectHero"));
            return;
        }

        _curBuilding.RequestProduce(ptId, winBdHero.curSelectHero.id);
    }

    private string GetPrompt()
    {
        switch (_curBuilding.type)
        {
            case elnovik.Building.Type.FARM:
                return UITextLib.Text("ui_Prompt_SelectHero_Farm");
            case elnovik.Building.Type.smithy:
                // Smithy and watchtower share the same prompt text.
                return UITextLib.Text("ui_Prompt_SelectHero_Embattle");
            case elnovik.Building.Type.watchtower:
                return UITextLib.Text("ui_Prompt_SelectHero_Embattle");
            default:
                return UITextLib.Text("ui_Prompt_SelectHero_Produce");
        }
    }

    /// <summary>
    /// Only positive rates are listed, one line each: a time rate of 20 adds a line ending in
    /// "-20%". Returns an empty string when no building is selected.
    /// </summary>
    private string GetBuff()
    {
        string text = string.Empty;

        if (_curBuilding != null)
        {
            int reTime = _curBuilding.GetBuildingBuffRate(elnovik.excel.Building.BuffTypeEnum.reducetime);
            int reFood = _curBuilding.GetBuildingBuffRate(elnovik.excel.Building.BuffTypeEnum.reduceconsume);
            int addCount = _curBuilding.GetBuildingBuffRate(elnovik.excel.Building.BuffTypeEnum.addhavest);
            string supportReTime = _curBuilding.GetBuildingBuffSupport(elnovik.excel.Building.BuffTypeEnum.reducetime);
            string supportReFood = _curBuilding.GetBuildingBuffSupport(elnovik.excel.Building.BuffTypeEnum.reduceconsume);
            string supportAddCount = _curBuilding.GetBuildingBuffSupport(elnovik.excel.Building.BuffTypeEnum.addhavest);

            if (reTime > 0)
                text += string.Format(UITextLib.Text("ui_BuildingBuff_reducetime"), supportReTime) + "-" + reTime.ToString() + "%\n";
            if (reFood > 0)
                text += string.Format(UITextLib.Text("ui_BuildingBuff_reduceconsume"), supportReFood) + "-" + reFood.ToString() + "%\n";
            if (addCount > 0)
                text += string.Format(UITextLib.Text("ui_BuildingBuff_addhavest"), supportAddCount) + "+" + addCount.ToString() + "%\n";
        }

        return text;
    }
}
