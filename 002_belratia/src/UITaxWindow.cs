using UnityEngine;
using elnovik.excel;

/// <summary>
/// Tax choice for the selected building: products[0] is the light tax and products[2] is the heavy
/// tax.
/// </summary>
public class UITaxWindow : UIWindow
{
    public UILabel labProsperity;
    public UILabel labDesc;
    public UILabel labHeavyOutput;
    public UILabel labLightOutput;

    private Product _taxHeavy;
    private Product _taxLight;
    ClientAccount account;

    void Start()
    {
        // Uses the currently shown account rather than self.
        account = AccountSet.Instance.current;
    }

    public override void RefreshInfo()
    {
        var bldg = BuildingControler.currentSelected;

        // The template needs at least three products. Index 1 is not read here.
        _taxLight = _ExcelSet.Instance.product.Items[bldg.template.products[0]];
        _taxHeavy = _ExcelSet.Instance.product.Items[bldg.template.products[2]];

        labProsperity.text = account.prosperity.ToString();
        labDesc.text = UITextLib.Text("pt_desc_TaxZhong");

		// The shown output is scaled by prosperity and truncated, e.g. output 150 with factor 1.25
		// shows 187.
		float factor = account.prosperityFactor;
		labLightOutput.text = ((int)(_taxLight.output * factor)).ToString();
		labHeavyOutput.text = ((int)(_taxHeavy.output * factor)).ToString();
    }

    void OnClick_Heavy()
    {
        var bldg = BuildingControler.currentSelected;
        bldg.RequestProduce(bldg.template.products[2]);

        Close();
    }

    void OnClick_Light()
    {
        var bldg = BuildingControler.currentSelected;
        bldg.RequestProduce(bldg.template.products[0]);

        Close();
    }
	
    
}
