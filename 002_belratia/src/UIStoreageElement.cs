using UnityEngine;
using belratia.client;
using elnovik;
using cslib;
using elnovik.excel;

public class UIStoreageElement : MonoBehaviour
{
    public UILabel lbName;
    public UILabel lbNum;
    public UICheckbox checkBox;
    public UISprite spIcon;

    public UIStoreageWindow winStoreage;
    public UISprite background;

    public elnovik.Material material;

    public void Show(elnovik.Material _material)
    {
        material = _material;
        // The material ID must exist in the material table. Its row supplies the name text key and
        // the sprite.
        elnovik.excel.Material icon = _ExcelSet.Instance.material.Items[material.id];
        lbName.text = UITextLib.Text(icon.name);
        lbNum.text = material.num.ToString();
        spIcon.spriteName = icon.icon;
    }

    void OnClick()
    {
        checkBox.isChecked = true;
        background.gameObject.SetActive(true);
        // The selection reaches the window only when one is assigned.
        if (checkBox.isChecked && winStoreage != null)
        {
            winStoreage.OnPackSelected(this);
        }
    }

    public void OnActivate(bool isChecked)
    {
        if (isChecked)
        {
            background.gameObject.SetActive(true);
        }
        else
        {
            background.gameObject.SetActive(false);
        }
    }
}
