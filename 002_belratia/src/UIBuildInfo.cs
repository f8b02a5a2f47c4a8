using UnityEngine;
using System.Linq;
using elnovik;
using belratia.client;
using cslib;

/// <summary>
/// This is one entry in the build list. It shows the costs and greys out the icon and name when any
/// requirement is unmet.
/// </summary>
public class UIBuildInfo : MonoBehaviour
{
    public string buildingIndex;

    public UILabel labName;
    public UISprite icon;
    public UISprite bgChecked;
    public UILabel labReqMoney;
    public UILabel labReqWood;
    public UILabel labReqLv;
    public UILabel lbReqScience;
    public GameObject objScience;
    public UIBuildWindow winBuild;
    public GameObject fxPrompt;
	
	private elnovik.excel.Building _buildingTemp;

    private ClientAccount account
    {
        // The account comes from the owner of the selected building, so a building must be
        // selected before this runs.
        get{ return BuildingControler.currentSelected.owner; }
    }

    public void RefreshInfo()
    {
        // A null index leaves the entry exactly as it was.
        if (buildingIndex == null)
            return;

		_buildingTemp = ClientBuilding.GetTemplateByID(buildingIndex);


        // Colours are reset to white first so that a later refresh can remove an earlier grey.
        labName.color = Color.white;
        labName.text = UITextLib.Text(_buildingTemp.name);
        icon.color = Color.white;
		icon.spriteName = _buildingTemp.unityPrefab;
        icon.MakePixelPerfect();
        labReqLv.text = _buildingTemp.requireLevel.ToString();
        // The level, money and wood checks each grey the entry on their own, so any single
        // shortfall is enough.
        if (account.level < _buildingTemp.requireLevel)
        {
            UITextLib.MarkText(labReqLv, UITextLib.MarkType.Red);
            icon.color = Color.grey;
            labName.color = Color.grey;
        }
        else {
         UITextLib.MarkText(labReqLv, UITextLib.MarkType.White);
        }
        
		labReqMoney.text = _buildingTemp.buildMoney.ToString();
        if (account.money < _buildingTemp.buildMoney)
        {
            UITextLib.MarkText(labReqMoney, UITextLib.MarkType.Red);
            icon.color = Color.grey;
            labName.color = Color.grey;
        }
        else {
         UITextLib.MarkText(labReqMoney, UITextLib.MarkType.White);
        }
        
        labReqWood.text = _buildingTemp.buildWood.ToString();
        if (account.wood < _buildingTemp.buildWood)
        {
            UITextLib.MarkText(labReqWood, UITextLib.MarkType.Red);
            icon.color = Color.grey;
            labName.color = Color.grey;
        }
        else {
         UITextLib.MarkText(labReqWood, UITextLib.MarkType.White);
        }
        if (string.IsNullOrEmpty(_buildingTemp.requireScience))
        {
            objScience.SetActive(false);
        }
        else
        {
            if (account.ClientSciences.ContainsKey(_buildingTemp.requireScience))
            {
                objScience.SetActive(true);
                // The science level caps how many buildings of this type may exist. For example, 2
                // owned at level 3 shows "2/3" in green, while 3 owned shows "3/3" in red.
                int curHasNum = account.buildingsClone.Values.Where(b => b.template.type == _buildingTemp.type).Count();
                int requireNum = (int)account.ClientSciences[_buildingTemp.requireScience].level;
                lbReqScience.text = string.Format("{0}/{1}", curHasNum, requireNum);
                if (curHasNum < requireNum)
                {
                    lbReqScience.color = Color.green;
                }
                else
                {
                    lbReqScience.color = Color.red;
                }
            }
            else
            {

                objScience.SetActive(true);
                lbReqScience.text = UITextLib.Text("ui_Prompt_NoScience");
                lbReqScience.color = Color.red;
            }

        }
        // Every refresh deselects the entry and re-evaluates the guide prompt.
        CancleSelected();
    }

    private void RefreshGuidePrompt()
    {
        fxPrompt.SetActive(false);

        // Only the first factor of the current mission is checked. The prompt shows only while the
        // main tutorial is unfinished and that factor asks for this building.
        ResFactorItem item = MissionHelper.Instance.current.factorItems[0];
        if (item.type == ResFactorItem.Type.building &&
            TutorialLib.instance.tutorKey(TutorialLib.Type.Main) < elnovik.Account.tutorialFinishValue &&
            item.id == buildingIndex)
        {
            fxPrompt.SetActive(true);
        }
    }

    private void OnClick()
    {
        // Clicking an entry that is already selected does nothing.
        if (!bgChecked.enabled)
        {
            bgChecked.enabled = true;
            winBuild.OnSelectElement(this);
            UIMessage.SelectedShow(gameObject);
            fxPrompt.SetActive(false);
        }
    }

    public void CancleSelected()
    {
        bgChecked.enabled = false;
        RefreshGuidePrompt();
    }
}
