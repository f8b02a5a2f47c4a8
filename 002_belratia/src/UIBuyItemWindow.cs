using UnityEngine;
using System.Collections.Generic;
using belratia.client;
using elnovik;

/// <summary>
/// Confirmation before buying num of one store item. Confirming sends the store's buy request.
/// The store is queried first when it has not been yet; the price shows once the item arrives.
/// </summary>
public class UIBuyItemWindow : UIWindow
{
    public UISprite icoItem;
    public UILabel labName;
    public UILabel labNum;
    public UILabel labCost;

    string _storeID;
    int _num;
    StoreHelper.Item _item;

    public void Show(string id, int num)
    {
        _storeID = id;
        _num = num;
        _item = FindItem(id);
        Open();
        if (_item == null && !StoreHelper.Instance.queried)
            StoreHelper.Instance.QueryStore();
    }

    protected override void OnOpen()
    {
        StoreHelper.Instance.itemEvent += OnStoreItemEvent;
    }

    protected override void OnClosed()
    {
        StoreHelper.Instance.itemEvent -= OnStoreItemEvent;
    }

    void OnStoreItemEvent(StoreHelper.Item item)
    {
        if (item.key == _storeID)
        {
            _item = item;
            RefreshInfo();
        }
    }

    static StoreHelper.Item FindItem(string id)
    {
        foreach (StoreHelper.Item item in StoreHelper.Instance.items)
        {
            if (item.key == id)
                return item;
        }
        return null;
    }

    public override void RefreshInfo()
    {
        labNum.text = _num.ToString();
        if (_item == null)
        {
            labName.text = string.Empty;
            labCost.text = string.Empty;
            return;
        }

        labName.text = UITextLib.Text(_item.name);
        icoItem.spriteName = _item.iconFront;
        // The unit price is the store's: the lower of oriPrice and price when discounted.
        int price = _item.discount ? Mathf.Min(_item.oriPrice, _item.price) : _item.oriPrice;
        labCost.text = (price * _num) + _item.SpendTypeString;
    }

    void OnClick_Confirm(GameObject sender)
    {
        if (state != State.Opened)
            return;
        // As the store does, the local bought count is raised before the request is sent.
        if (_item != null)
            _item.boughtTimes += _num;

        Dictionary<byte, System.Object> param = new Dictionary<byte, System.Object>();
        param[(byte)0] = OperationCode.C2SStore.buy;
        param[(byte)1] = _storeID;
        param[(byte)2] = _num;
        Client.instance.SendRequest((byte)OperationCode.C2S.store, param);

        Close();
    }

    void OnClick_Close(GameObject sender)
    {
        Close();
    }
}
