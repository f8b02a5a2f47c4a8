using UnityEngine;
using elnovik;

/// <summary>
/// The counties of one province with their owners. Choosing one opens the county window and asks
/// the server for its cities.
/// </summary>
public class UIDomainProvinceWindow : UIWindow
{
    public UIDomainFrame frame;
    public UILabel labName;
    public UIGrid grid;
    public GameObject itemPrefab;

    /// <summary>
    /// The province shown.
    /// </summary>
    public DomainProvince rovince;

    GridItemBuffer<UIDomainElement> itemBuffer = new GridItemBuffer<UIDomainElement>();

    public override void RefreshInfo()
    {
        if (rovince == null)
            return;
        labName.text = UITextLib.Text(rovince.record.name);
        itemBuffer.BeginFill(grid, itemPrefab);
        foreach (DomainCounty county in rovince.counties.Values)
        {
            UIDomainElement element = itemBuffer.Pick();
            element.window = this;
            element.Show(county, UITextLib.Text(county.record.name), county.accountNickname);
        }
        itemBuffer.EndFill();
    }

    public override void OnSelectElement(object element)
    {
        DomainCounty county = element as DomainCounty;
        if (county == null)
            return;
        frame.countyWindow.county = county;
        frame.countyWindow.Open();
        Client.instance.gsDomain.QueryCitiesData(county);
    }

    void OnClick_Close(GameObject sender)
    {
        Close();
    }
}
