using UnityEngine;
using cslib;
using elnovik.excel;
using elnovik;

public class UIDraftWindow : UIWindow
{
    public UILabel labMoneyDraftName;
    public UILabel labRMBDraftName;
    public UILabel labLoyaltyM;
    public UILabel labLoyaltyR;
    public UILabel labMoneyDraftDesc;
    public UILabel labRMBDraftDesc;
    public UILabel labMoneyDraftOutput;
    public UILabel labRMBDraftOutput;


    private ClientAccount account;
    private Product _draftMoney;
    private Product _draftRMB;

    private void Start()
    {
        // RefreshInfo depends on this having run first.
        account = AccountSet.Instance.current;
    }

    #region 重写
    public override void RefreshInfo()
    {
        ClientBuilding building = BuildingControler.currentSelected;
        // Product slot 0 is the money draft and slot 2 the RMB draft. The template needs at least
        // three products, and the click handlers must use the same slots.
        _draftMoney = _ExcelSet.Instance.product.Items[building.template.products[0]]; //征召兵
        _draftRMB = _ExcelSet.Instance.product.Items[building.template.products[2]]; //招募

        labMoneyDraftName.text = UITextLib.Text(_draftMoney.name);
        labRMBDraftName.text = UITextLib.Text(_draftRMB.name);
        labLoyaltyM.text = account.loyalty.ToString();
        labLoyaltyR.text = labLoyaltyM.text;
        labMoneyDraftDesc.text = UITextLib.Text("pt_desc_moneyDraft");
        labRMBDraftDesc.text = UITextLib.Text("pt_desc_rmbDraft");

        // Output is scaled by prosperity and truncated. An output of 200 with factor 1.25 shows
        // 250.
        float factor = account.prosperityFactor;
        labMoneyDraftOutput.text = ((int)(_draftMoney.output * factor)).ToString();
        labRMBDraftOutput.text = ((int)(_draftRMB.output * factor)).ToString();
    }
    #endregion

    void OnClick_MoneyDraft()
    {
        ClientBuilding building = BuildingControler.currentSelected;
        building.RequestProduce(building.template.products[0]);
    }
    void OnClick_RMBDraft()
    {
        ClientBuilding building = BuildingControler.currentSelected;
        building.RequestProduce(building.template.products[2]);
    }
}
