using System.Collections.Generic;
using UnityEngine;
using belratia.client;
using cslib;

/// <summary>
/// A single recharge pack entry shows its diamond amount, bonus percentage, first-charge extra and
/// price.
/// </summary>
public class UIChargeElement : MonoBehaviour
{
    #region Data
    //deposit数量对应的icon级别
    public class IconGrade
    {
        public int num;
        public string iconName;

        public IconGrade(int _num, string _iconName)
        {
            num = _num;
            iconName = _iconName;
        }
    }
    /// <summary>
    /// These must stay ordered from the highest threshold to the lowest, because FindDepositIcon
    /// returns the first one reached.
    /// </summary>
    List<IconGrade> iconGrades = new List<IconGrade>();
    #endregion

    #region Component
    public UILabel labDeposit;
    public UISprite iconDeposit;
    public GameObject objFirstCharge;
    public UILabel labFirstCharge;
    public UILabel labPrice;
    public UILabel labRebate;
    public GameObject objRebate;
    #endregion

    /// <summary>
    /// For example, 500 diamonds maps to BgChargeRMB02 (500 &gt;= 300) and 10000 maps to
    /// BgChargeRMB04. Only a negative amount gets no icon.
    /// </summary>
    public UIChargeElement()
    {
        iconGrades.Add(new IconGrade(10000, "BgChargeRMB04"));
        iconGrades.Add(new IconGrade(1000, "BgChargeRMB03"));
        iconGrades.Add(new IconGrade(300, "BgChargeRMB02"));
        iconGrades.Add(new IconGrade(0, "BgChargeRMB01"));
    }

    public ChargeHelper.Item item { get; private set; }

    string FindDepositIcon(int num)
    {
        foreach (var grade in iconGrades)
        {
            if(num >= grade.num)
                return grade.iconName;
        }
        return null;
    }

    public void Show(ChargeHelper.Item _item)
    {
        item = _item;

        elnovik.excel.MaterialGroup pack = null;
        if (item.pack != null)
            elnovik.excel._ExcelSet.Instance.materialGroup.Items.TryGetValue(item.pack, out pack);
        elnovik.excel.MaterialGroup packPlus = null;
        if(item.packPlus != null)
            elnovik.excel._ExcelSet.Instance.materialGroup.Items.TryGetValue(item.packPlus, out packPlus);
        elnovik.excel.MaterialGroup packFirst = null;
        if(item.packFirst != null)
            elnovik.excel._ExcelSet.Instance.materialGroup.Items.TryGetValue(item.packFirst, out packFirst);

        if (packPlus != null)
        {
            labDeposit.text = (pack.deposit + packPlus.deposit).ToString();
            // The bonus is shown as a share of the base amount. A base of 100 plus a bonus of 10
            // shows "10%".
            labRebate.text = string.Format("{0}%", 1.0f * packPlus.deposit / pack.deposit * 100);
            objRebate.SetActive(packPlus.deposit > 0);
        }
        else
        {
            labDeposit.text = pack.deposit.ToString();
            objRebate.SetActive(false);
        }

        if (packFirst != null)
        {
            labFirstCharge.text = string.Format("+{0}", packFirst.deposit);
            // The first-charge extra is shown only while the account has paid 0.
            objFirstCharge.SetActive(AccountSet.Instance.self.paid == 0);
        }
        else
        {
            objFirstCharge.SetActive(false);
        }
        

        labPrice.text = string.Format(UITextLib.Text("ui_charge_element_rmb"), item.price);

        iconDeposit.spriteName = FindDepositIcon(pack.deposit);
    }

    void OnClick_Buy()
    {
        Dictionary<byte, object> requestParameters = new Dictionary<byte, object>();
        // Key 0 holds the charge sub-operation and key 1 holds the pack key. Both are sent under
        // request code 50.
        requestParameters[(byte)0] = elnovik.OperationCode.C2SCharge.buy;
        requestParameters[(byte)1] = item.key;

        Client.instance.SendRequest((byte)elnovik.OperationCode.C2S.charge, requestParameters);
    }
}

public class UIChargeWindow : UIWindow
{
    #region Component
    public UIGrid grid;
    public UnityEngine.GameObject packPrefab;
    public UILabel labDeposit;
    #endregion

    #region Data
    ClientAccount selfAccount { get { return AccountSet.Instance.self; } }
    GridItemBuffer<UIChargeElement> itemBuffer = new GridItemBuffer<UIChargeElement>();
    #endregion

    protected override void OnOpen()
    {
        ChargeHelper.Instance.itemEvent += OnStoreItemReceived;
        selfAccount.attributes.changedEvent += OnAccountAttributesChanged;
    }

    protected override void OnClosed()
    {
        ChargeHelper.Instance.itemEvent -= OnStoreItemReceived;
        selfAccount.attributes.changedEvent -= OnAccountAttributesChanged;        
    }

    public override void RefreshInfo()
    {
        // Until the items have been queried, the list is cleared and a query starts. Items then
        // arrive one at a time through OnStoreItemReceived.
        if (ChargeHelper.Instance.queried)
        {
            itemBuffer.BeginFill(grid, packPrefab);
            foreach (var item in ChargeHelper.Instance.items)
            {
                // Entries without a pack are skipped, both here and when they arrive later.
                if (item.pack == null)
                    continue;

                UIChargeElement min = itemBuffer.Pick();
                min.Show(item);
            }
            itemBuffer.EndFill();
        }
        else
        {
            itemBuffer.Clear();
            ChargeHelper.Instance.QueryItems();
        }
        RefreshDepositInfo();
    }

    void RefreshDepositInfo()
    {
        labDeposit.text = selfAccount.deposit.ToString();
    }

    void OnStoreItemReceived(ChargeHelper.Item item)
    {
        if (item.pack == null)
            return;

        // Appending keeps the entries already in the grid.
        itemBuffer.BeginAppend(grid, packPrefab);
        UIChargeElement min = itemBuffer.Pick();
        min.Show(item);
        itemBuffer.EndAppend();
    }

    void OnAccountAttributesChanged(Attributes attributes, byte key, object oldValue, object newValue)
    {
        // Only attribute key 9 refreshes the balance label.
        if (key == 9)
            RefreshDepositInfo();
    }
}
