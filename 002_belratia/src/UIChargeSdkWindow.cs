using UnityEngine;
using cslib;
using elnovik.excel;
using belratia.client;

public class UIChargeSdkWindow : UIWindow
{
    public UIGrid grid;
    public GameObject packPrefab;

    public UILabel labDeposit;

    GridItemBuffer<UIChargeSdkElement> itemBuffer = new GridItemBuffer<UIChargeSdkElement>();

    /// <summary>
    /// UIChargeSdkElement writes this and UIChargeSdkPayElement reads it. It keeps the product
    /// chosen between the two lists.
    /// </summary>
    public string SelectedItem { get; set; }

    ClientAccount selfAccount { get { return AccountSet.Instance.self; } }

    /// <summary>
    /// Added on open and removed on close. These must stay paired, or a closed window keeps
    /// receiving attribute changes.
    /// </summary>
    protected override void OnOpen()
    {
        selfAccount.attributes.changedEvent += OnAccountAttributesChanged;
    }

    protected override void OnClosed()
    {
        selfAccount.attributes.changedEvent -= OnAccountAttributesChanged;
    }

    public override void RefreshInfo()
    {
        itemBuffer.BeginFill(grid, packPrefab);

        // One entry is built per product, in dictionary enumeration order.
        foreach (ChargeSdkHelper.Product prod in ChargeSdkHelper.Instance.products.Values)
        {
            UIChargeSdkElement prodItem = itemBuffer.Pick();
            prodItem.Show(prod);
        }

        itemBuffer.EndFill();

        RefreshDepositInfo();
    }

    void RefreshDepositInfo()
    {
        labDeposit.text = selfAccount.deposit.ToString();
    }

    void OnAccountAttributesChanged(Attributes attributes, byte key, object oldValue, object newValue)
    {
        // Only attribute key 9 refreshes the balance label. Other attribute changes are ignored.
        if (key == 9)
            RefreshDepositInfo();
    }
}
