using System;
using UnityEngine;
using elnovik;
using elnovik.xml;
using elnovik.excel;

public class UIProductWindow : UIWindow 
{
    public string       productId;
    public UILabel      nameLab;
    public UILabel      productTimeLab;
    public UILabel      priceLab;
    public UILabel      lbOutput;
    public UILabel      lbDesc;
    public UISprite     icoPt;

    public UIProduceWindow winProduce;

    private int         _cost;

    private ClientAccount account { get { return AccountSet.Instance.current; } }
    private ClientBuilding _curBuilding { get { return BuildingControler.currentSelected; } }

    public override void RefreshInfo()
    {
        int reTime = _curBuilding.GetBuildingBuffRate(elnovik.excel.Building.BuffTypeEnum.reducetime);
        int reFood = _curBuilding.GetBuildingBuffRate(elnovik.excel.Building.BuffTypeEnum.reduceconsume);
        int addCount = _curBuilding.GetBuildingBuffRate(elnovik.excel.Building.BuffTypeEnum.addhavest);
        // 产品显示
        Product pt = _ExcelSet.Instance.product.Items[productId];
        nameLab.text = UITextLib.Text(pt.name);
        productTimeLab.text = UIMessage.TimeDisplay(pt.time);
        priceLab.text = pt.price.ToString();

        // The output, description and icon widgets are optional, so prefabs without them still
        // work.
        if (lbOutput != null)
        {
            lbOutput.text = "+" + pt.output;

        }
        if (lbDesc != null)
        {
            lbDesc.text = UITextLib.Text("pt_Desc_" + pt.icon);
        }
        if (icoPt != null)
        {
            icoPt.spriteName = pt.icon;
            icoPt.MakePixelPerfect();
        }

        // A watchtower is paid in food; every other building in money.
        if (_curBuilding.type == elnovik.Building.Type.watchtower)
        {
            _cost = account.food;
        }else
        {
            _cost = account.money;
        }
        // The price turns red when the player has less than it.
        if (_cost < pt.price)
        {
            UITextLib.MarkText(priceLab, UITextLib.MarkType.Red);
        }
        else 
        {
            UITextLib.MarkText(priceLab, UITextLib.MarkType.White);
        }
    }

    private void OnClick_Produce()
    {
        // Compares against the amount stored at the last RefreshInfo, not a fresh read.
        if (_cost < _ExcelSet.Instance.product.Items[productId].price)
        {
            UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NotEnoughRes"), UITextLib.MarkType.Red);
            return;}
        winProduce.OnClick_Product(productId);
    }

}
