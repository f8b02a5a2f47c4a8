using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using belratia.client;
using elnovik;
using elnovik.excel;
using elnovik.xml;
using cslib;

/// <summary>
/// This is the build menu for an empty plot. It lists the buildings of the account's camp and
/// builds the one that is picked.
/// </summary>
public class UIBuildWindow : UIWindow
{
    public UILabel labBdName;
    public UILabel labBdDesc;
    public GameObject btBuild;

    public GameObject prebBuildInfo;
    public UIGrid rootBuildButton;

    public UILabel labPrompt;

    private UIBuildInfo _selectedBdUI;
    private elnovik.excel.Building _selectedBd;
    private bool _resEnough;

    GridItemBuffer<UIBuildInfo> itemBuffer = new GridItemBuffer<UIBuildInfo>();

    private ClientAccount account
    {
        get{ return BuildingControler.currentSelected.owner; }
    }

    public override void RefreshInfo()
    {
        LandInitData globalBds = _XmlSet.Instance.landInitData;
        // A refresh clears the selection, so the build button stays hidden until an entry is
        // picked again.
        _selectedBd = null;

        // choose different group of building
        // general prepared
        List<string> buildingList;
        // Each camp maps to a fixed group key, and any other camp uses "Default". All four keys
        // must exist in landInitData.
        switch (account.camp)
        {
            case elnovik.Account.CampKey.Wei:
                buildingList = globalBds.groups["Wei"].buildings;
                break;

            case elnovik.Account.CampKey.Shu:
                buildingList = globalBds.groups["Shu"].buildings;
                break;

            case elnovik.Account.CampKey.Wu:
                buildingList = globalBds.groups["Wu"].buildings;
                break;
            default:
                buildingList = globalBds.groups["Default"].buildings;
                break;
        }

        labBdName.text = string.Empty;
        labBdDesc.text = UITextLib.Text("bd_desc_Null");
        labPrompt.text = string.Empty;

        // show prepared buildings
        itemBuffer.BeginFill(rootBuildButton, prebBuildInfo);

        foreach (string Id in buildingList)
        {
            UIBuildInfo bdInfo = itemBuffer.Pick();
            bdInfo.buildingIndex = Id;
            bdInfo.winBuild = this;
            bdInfo.RefreshInfo();
        }
        itemBuffer.EndFill();

        // _selectedBd was cleared above, so this hides the button after every refresh.
        btBuild.SetActive(_resEnough && _selectedBd != null);
    }

    public override void OnSelectElement(object element)
    {
        // The previous entry's highlight is removed before the new one is taken.
        if (_selectedBdUI != null)
            _selectedBdUI.CancleSelected();

        _selectedBdUI = element as UIBuildInfo;
        _selectedBd = ClientBuilding.GetTemplateByID(_selectedBdUI.buildingIndex);

        // display building information
        labBdName.text = UITextLib.Text(_selectedBd.name);
        labBdDesc.text = UITextLib.Text(_selectedBd.description);

        // All requirements must hold at once: level, money, wood, owning the required science, and
        // staying under that science's building cap.
        _resEnough = account.level >= _selectedBd.requireLevel &&
					account.money >= _selectedBd.buildMoney &&
					account.wood >= _selectedBd.buildWood && 
					(string.IsNullOrEmpty(_selectedBd.requireScience) || account.ClientSciences.ContainsKey(_selectedBd.requireScience)) &&
					CheckScienceNum(_selectedBd);
        btBuild.SetActive(_resEnough);
        ShowPromptText(!_resEnough);
    }

    void ShowPromptText(bool show)
    {
        labPrompt.enabled = show;
        if (!show)
            return;

        labPrompt.text = string.Empty;
        // Only the first failing reason is shown, in this order: missing science, building cap,
        // level, money, wood.
        if (!string.IsNullOrEmpty(_selectedBd.requireScience)
            && !account.ClientSciences.ContainsKey(_selectedBd.requireScience))
        {
            labPrompt.text = string.Format(UITextLib.Text("ui_Prompt_RequreScience")
				, UITextLib.Text(_ExcelSet.Instance.science.Items[_selectedBd.requireScience].name));
        }
        else if (!CheckScienceNum(_selectedBd))
        {
            labPrompt.text = UITextLib.Text("ui_Prompt_NoMoreBuilding");

        }
        else if (account.level < _selectedBd.requireLevel)
        {
            labPrompt.text = UITextLib.Text("ui_Prompt_NoLv");
        }
        else if (account.money < _selectedBd.buildMoney)
        {
            labPrompt.text = UITextLib.Text("ui_Prompt_NoMoney");

        }
        else if (account.wood < _selectedBd.buildWood)
        {
            labPrompt.text = UITextLib.Text("ui_Prompt_NoWood");
        }
    }

    private void OnClick_Build()
    {
        // The click re-checks that a building is still selected and that _resEnough holds before
        // sending.
        if (BuildingControler.currentSelected != null && _resEnough)
        {
            BuildingControler.currentSelected.RequestBuild(_selectedBd.id);
            SfxLibrary.instance.PlaySound(SfxLibrary.instance.Query("sfxBuild"));
        }
    }

    /// <summary>
    /// Returns true when no science is required. Returns false when the science is not owned, or
    /// when the count of buildings already reaches its level. For example, at level 2 with 2 owned
    /// it returns false.
    /// </summary>
    private bool CheckScienceNum(elnovik.excel.Building build)
    {
        bool valid = true;
		
        if(!string.IsNullOrEmpty(build.requireScience))
        {
            if (account.ClientSciences.ContainsKey(build.requireScience))
            {
                int curHasNum = account.buildingsClone.Values.Where(b => b.template.type == _selectedBd.type).Count();
                if (curHasNum >= account.ClientSciences[build.requireScience].level)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        

        return valid;
    }
}
