using UnityEngine;
using elnovik;

/// <summary>
/// Root of the Domain scene (the object "domain_FrameWindow"). It holds the world, province and
/// county windows and passes the domain replies of GsDomain to them.
/// </summary>
public class UIDomainFrame : MonoBehaviour
{
    public UIDomainWorldWindow worldWindow;
    public UIDomainProvinceWindow provinceWindow;
    public UIDomainCountyWindow countyWindow;

    void Start()
    {
        worldWindow.Open();
    }

    /// <summary>
    /// A county's owner arrived; the province window shows it if it lists that county.
    /// </summary>
    public void RefreshCounty(DomainCounty county)
    {
        if (provinceWindow.state == UIWindow.State.Opened && provinceWindow.rovince == county.province)
            provinceWindow.RefreshInfo();
    }

    /// <summary>
    /// A city's owner and garrison arrived; the county window shows it if it lists that city.
    /// </summary>
    public void RefreshCity(DomainCity city)
    {
        if (countyWindow.state == UIWindow.State.Opened && countyWindow.county == city.county)
            countyWindow.RefreshInfo();
    }
}
