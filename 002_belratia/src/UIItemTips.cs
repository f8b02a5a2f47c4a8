using elnovik.excel;

/// <summary>
/// Tip for one item: icon, name, description and the number the player holds.
/// </summary>
public class UIItemTips : UIWindow
{
    public UISprite icoItem;
    public UILabel labName;
    public UILabel labDesc;
    public UILabel labNum;

    string _itemID;

    public void Show(string id)
    {
        _itemID = id;
        Open();
    }

    public override void RefreshInfo()
    {
        elnovik.excel.Material item;
        if (_itemID == null || !_ExcelSet.Instance.material.Items.TryGetValue(_itemID, out item))
            return;

        icoItem.spriteName = item.icon;
        labName.text = UITextLib.Text(item.name);
        labDesc.text = UITextLib.Text(item.description);

        // An item the account has never held counts as 0.
        elnovik.Material held = AccountSet.Instance.self.GetMaterial(_itemID);
        labNum.text = (held != null ? held.num : 0).ToString();
    }

    void OnClick()
    {
        if (state == State.Opened)
            Close();
    }
}
