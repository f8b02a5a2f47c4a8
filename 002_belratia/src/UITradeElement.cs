using elnovik;
using UnityEngine;
using elnovik.excel;
using cslib;

/// <summary>
/// One commodity row in the trade grid. It reports its selection to the parent window.
/// </summary>
public class UITradeElement : MonoBehaviour {

    public UILabel labName;
    public UILabel labNum;

    public UISprite ico;

    public UILabel lbStock;
    public UILabel lbUnitPrice;

    public UICheckbox checkBox;
    
    public UITradeWindow parent;

    string _current;
    private ClientAccount account
    {
        get { return AccountSet.Instance.self; }
    }

    public void RefreshInfo(string commodityId)
    {
        _current = commodityId;
        var current = _ExcelSet.Instance.commodity.Items[commodityId];
        var material = _ExcelSet.Instance.material.Items[current.material];

        labName.text = UITextLib.Text(material.name);
        labNum.text = "x" + current.num.ToString();

        var stock = account.GetMaterial((material as ExcelItem).id);
        lbStock.text = stock.num.ToString();
        // Stock turns green once holdings cover one lot of current.num.
        lbStock.color = stock.num >= current.num ? Color.green : Color.red;

        ico.spriteName = material.icon;

        // A checked row reports itself again after a refresh, so the parent's detail panel picks
        // up the new data.
        if (parent != null && checkBox.isChecked)
        {
            parent.Checked(_current);
        }
    }


    public void OnActivate(bool isChecked)
    {
        if (isChecked)
        {
            OnClick();
        }
    }

    private void OnClick()
    {
        // The click is forwarded to the checkbox so radio grouping applies, then the parent is
        // told.
        checkBox.SendMessage("OnClick");
        UIMessage.SelectedShow(gameObject);
        if (parent != null)
        {
            parent.Checked(_current);
        }
    }
}
