using UnityEngine;
using elnovik;

/// <summary>
/// The cities of one county with their owners. Choosing one asks the server whether it can be
/// operated on.
/// </summary>
public class UIDomainCountyWindow : UIWindow
{
    public UILabel labName;
    public UIGrid grid;
    public GameObject itemPrefab;

    /// <summary>
    /// The county shown.
    /// </summary>
    public DomainCounty county;

    GridItemBuffer<UIDomainElement> itemBuffer = new GridItemBuffer<UIDomainElement>();

    public override void RefreshInfo()
    {
        if (county == null)
            return;
        labName.text = UITextLib.Text(county.record.name);
        itemBuffer.BeginFill(grid, itemPrefab);
        foreach (DomainCity city in county.cities.Values)
        {
            UIDomainElement element = itemBuffer.Pick();
            element.window = this;
            element.Show(city, UITextLib.Text(city.record.name), city.accountNickname);
        }
        itemBuffer.EndFill();
    }

    public override void OnSelectElement(object element)
    {
        DomainCity city = element as DomainCity;
        if (city != null)
            Client.instance.gsDomain.RequestOperate(city);
    }

    void OnClick_Close(GameObject sender)
    {
        Close();
    }
}
