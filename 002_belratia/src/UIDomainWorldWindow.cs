/*
 * Rebuilds one row per province of ServerData's domain tree through a reusable item buffer, and
 * each row reports its tap back through OnSelectElement. Selection hands the province to the
 * frame's province window, then requests the counties whose replies reach that window through
 * UIDomainFrame.
 */
using UnityEngine;
using belratia.client;
using elnovik;

/// <summary>
/// The provinces of the domain tree. Choosing one opens the province window and asks the server
/// for its counties.
/// </summary>
public class UIDomainWorldWindow : UIWindow
{
    public UIDomainFrame frame;
    public UIGrid grid;
    public GameObject itemPrefab;

    GridItemBuffer<UIDomainElement> itemBuffer = new GridItemBuffer<UIDomainElement>();

    public override void RefreshInfo()
    {
        itemBuffer.BeginFill(grid, itemPrefab);
        foreach (DomainProvince province in ServerData.instance.domainTree.provinces.Values)
        {
            UIDomainElement element = itemBuffer.Pick();
            element.window = this;
            // Provinces show no owner; a null owner is shown as an empty label.
            element.Show(province, UITextLib.Text(province.record.name), null);
        }
        itemBuffer.EndFill();
    }

    public override void OnSelectElement(object element)
    {
        DomainProvince province = element as DomainProvince;
        if (province == null)
            return;
        // The province is set before Open so the window knows its province when it opens;
        // UIDomainFrame.RefreshCounty later refreshes it only while it is open and matches this
        // province.
        frame.provinceWindow.rovince = province;
        frame.provinceWindow.Open();
        Client.instance.gsDomain.QueryCountiesData(province);
    }
}
