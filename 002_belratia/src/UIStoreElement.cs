using UnityEngine;
using belratia.client;
using elnovik;
using cslib;
using elnovik.excel;


public class UIStoreElement : MonoBehaviour
{
    //=====================component=========================
    public UISprite background;

    //商品原价
    public UILabel labPrice_Ori;
    //商品折扣后的价格
    public UILabel labPrice_OnSale;
    //商品普通价格
    public UILabel labPrice_Normal;
    
    public UISprite icoVipLv;
    public GameObject objVipLv;
    public UILabel labName;
    public UISprite labIconFront;
    public UISprite labIconBack;
    public UISprite labSpendTypeIcon;
    
    //=====================data=========================
    public string functionName = "OnSelected";
    public GameObject eventReceiver;
    public UICheckbox checkBox;
    public StoreHelper.Item item;
    public string skillID { get; private set; }
    public UIStoreWindow winStoreWin;
    public GameObject objOnSale;
    public GameObject objNormal;
    public UILabel lbCoupon;

    public void Show(StoreHelper.Item _item)
    {
        // The coupon is price over original price in tenths, floored to one decimal. A price of 75
        // against 100 shows 7.5, and 33 against 100 shows 3.3.
        item = _item;
        //折扣价小于原价就显示二次原价，显示折扣
        if (item.discount) //discount(price&oriprice)
        {
            //calculate discount
            lbCoupon.text = (Mathf.Floor((float)item.price / item.oriPrice * 100) / 10).ToString();

            objOnSale.SetActive(true);
            objNormal.SetActive(false);
            labPrice_Ori.text = item.oriPrice.ToString();
            labPrice_OnSale.text = item.price.ToString();
            if(item.NeedCurrency)
                labPrice_OnSale.color = Color.white;
            else
                labPrice_OnSale.color = Color.red;
        }
        else
        {
            objOnSale.SetActive(false);
            objNormal.SetActive(true);
            labPrice_Normal.text = item.oriPrice.ToString();
            if(item.NeedCurrency)
                labPrice_Normal.color = Color.white;
            else
                labPrice_Normal.color = Color.red;
        }

        labName.text = UITextLib.Text(item.name);

        labIconFront.spriteName = item.iconFront;
        labIconFront.MakePixelPerfect();
        labIconBack.spriteName = item.iconBack;
        
        // spendType values 1, 2 and 3 have their own icons. Any other value falls back to IcoJF.
        switch (item.spendType)
        {
            case 1:
                labSpendTypeIcon.spriteName = "IcoDropPrestege";
                break;
            case 2:
                labSpendTypeIcon.spriteName = "IcoBigMoney";
                break;
            case 3:
                labSpendTypeIcon.spriteName = "IcoRMB";
                break;
            default:
                labSpendTypeIcon.spriteName = "IcoJF";
                break;
        }

        // The checkbox reports state changes to OnActivate on this element, which shows or hides
        // the highlight.
        checkBox.eventReceiver = gameObject;
        checkBox.functionName = "OnActivate";

        RefreshInfo();
    }

    public void RefreshInfo()
    {
        // The badge is hidden first, so a reshown element does not keep an earlier item's VIP
        // badge.
        objVipLv.SetActive(false);
        // The VIP badge appears only from level 10 upward. The VIP table is keyed by that level as
        // a decimal string, and the row must exist.
        if (item.vipNeed >= 10)
        {
            objVipLv.SetActive(true);
            VIP vipItem = _ExcelSet.Instance.vip.Items[item.vipNeed.ToString()];
            icoVipLv.spriteName = vipItem.name;
        }
    }
    

    /// <summary>
    /// A click always checks the box, then hands this entry to the store window as the selection.
    /// </summary>
    void OnClick()
    {
       checkBox.isChecked = true;
        background.gameObject.SetActive(true);
        if (checkBox.isChecked == true)
        {
            winStoreWin.OnPackSelected(this);
            UIMessage.SelectedShow(gameObject);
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
