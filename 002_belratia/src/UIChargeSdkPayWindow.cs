using UnityEngine;
using cslib;
using elnovik.excel;
using belratia.client;

public class UIChargeSdkPayWindow : UIWindow
{
    public UIGrid grid;
    public GameObject packPrefab;

    GridItemBuffer<UIChargeSdkPayElement> itemBuffer = new GridItemBuffer<UIChargeSdkPayElement>();

    /// <summary>
    /// One entry is built per pay method in the helper, in dictionary enumeration order. An empty
    /// dictionary leaves the grid empty.
    /// </summary>
    public override void RefreshInfo()
    {
        itemBuffer.BeginFill(grid, packPrefab);

        foreach (ChargeSdkHelper.Payway pw in ChargeSdkHelper.Instance.payways.Values)
        {
            UIChargeSdkPayElement payItem = itemBuffer.Pick();
            payItem.Show(pw);
        }

        itemBuffer.EndFill();
    }
}
