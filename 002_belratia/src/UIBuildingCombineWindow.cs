using UnityEngine;
using belratia.client;
using elnovik;
using elnovik.excel;

/// <summary>
/// Upgrades the selected building by merging it with a combinable building in its circle.
/// </summary>
public class UIBuildingCombineWindow : UIWindow
{
    /************************
     * components
     ***********************/ 
    public UISprite icoBd;

    public UILabel labName;
    public UILabel labDesc;

    public UILabel labLv;

    public UIButton btUp;

    public UILabel labReqMoney;
    public UILabel labReqWood;
    public UILabel labReqLv;

    elnovik.excel.Building _upBuilding; // 升级馆
    elnovik.excel.Building _combineTargetBuilding; // 合并目标
    
    // combine view
    public UISprite icoBd_Combine; 
    public UILabel labName_Combine; 
    public UILabel labLv_Combine; 
    public UILabel labReqCombineBuilding; 

    elnovik.Building combineTargetBuilding;
    
    /************************
     * member
     ***********************/ 
    string _upId;
    bool _upable = false;

    /************************
     * properties
     ***********************/ 
    ClientAccount account
    {
        get{ return BuildingControler.currentSelected.owner; }
    }

    ClientBuilding building
    {
        get{ return BuildingControler.currentSelected; }
    }


    /************************
     * functions
     ***********************/ 
    public override void RefreshInfo()
    {
        // The window closes itself when no building is selected.
        if (building == null)
        {
            Close();
            return;
        }

        // Prepare
        // 1. get info
        _upId = building.template.levelupBuildings[0];
        _upBuilding = ClientBuilding.GetTemplateByID(_upId);
        _upable = building.IsCombineable(true);

		_combineTargetBuilding = ClientBuilding.GetTemplateByID(building.template.levelupBuildings[1]);

        // 2.显示合并信息
        combineTargetBuilding = null;
        // When several buildings can combine, the first one in the circle becomes the merge
        // partner.
        bool hasCombinable = building.HasCombineBuildsInCircle();
        if(hasCombinable)
        {
            combineTargetBuilding = building.GetCircleCanCombineBuilds()[0];
        }

        // display basic
        labName.text = UITextLib.Text(_upBuilding.name);
        labDesc.text = UITextLib.Text(_upBuilding.description);
        icoBd.spriteName = _upBuilding.unityPrefab;
        icoBd.MakePixelPerfect();
        labLv.text ="Lv." + _upBuilding.level;
		
		labName_Combine.text = UITextLib.Text(_combineTargetBuilding.name);
		icoBd_Combine.spriteName = _combineTargetBuilding.unityPrefab;
        icoBd_Combine.MakePixelPerfect();
        labLv_Combine.text ="Lv." + _combineTargetBuilding.level;

        // Cost
        labReqLv.text = _upBuilding.requireLevel.ToString();
        // Unmet costs are only marked red here; the icons are not greyed as they are in the build
        // list.
        if (account.level < _upBuilding.requireLevel)
        {
            UITextLib.MarkText(labReqLv, UITextLib.MarkType.Red);
        }
        else 
        {
            UITextLib.MarkText(labReqLv, UITextLib.MarkType.White);
        }

        labReqMoney.text = _upBuilding.buildMoney.ToString ();
        if (account.money < _upBuilding.buildMoney)
        {
            UITextLib.MarkText(labReqMoney, UITextLib.MarkType.Red);
        }
        else 
        {
            UITextLib.MarkText(labReqMoney, UITextLib.MarkType.White);
        }
        labReqWood.text = _upBuilding.buildWood.ToString();
        if (account.wood < _upBuilding.buildWood)
        {
            UITextLib.MarkText(labReqWood, UITextLib.MarkType.Red);
        }
        else 
        {
            UITextLib.MarkText(labReqWood, UITextLib.MarkType.White);
        }

        // Combine
        labReqCombineBuilding.text = "go to excel find TextDescript";
        if(!hasCombinable)
        {
            UITextLib.MarkText(labReqCombineBuilding, UITextLib.MarkType.Red);
        }
        else 
        {
            UITextLib.MarkText(labReqCombineBuilding, UITextLib.MarkType.White);
        }
    }

    void OnClick()
    {
        // 升级和合并
        if (_upable && building != null && combineTargetBuilding != null)
        {
            // The request identifies the partner by its position.
            building.RequestCombine(combineTargetBuilding.position);
        }
        else if (building != null)
        {
            // These checks use the templates and partner from the last RefreshInfo, not from a
            // fresh lookup.
            if (account.level < _upBuilding.requireLevel)
            {
                UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NoLv"));
            }
            else if (account.money < _upBuilding.buildMoney)
            {
                UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NoMoney"));
            }
            else if (account.wood < _upBuilding.buildWood)
            {
                UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NoWood"));
            }
            else if (!building.HasCombineBuildsInCircle())
            {
                UIMessage.instance.SendMes("go to excel find TextDescript");
            }
        }
    }
}
