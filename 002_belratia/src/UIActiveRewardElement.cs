using UnityEngine;

using System.Collections.Generic;
using belratia.client;
using elnovik.xml;
using cslib;
using elnovik.excel;

public class UIActiveRewardElement : MonoBehaviour
{
    public UILabel lbCondition;
    public UIButton btnGet;
    public GameObject objGotten;

    public GameObject itemPrefab;
    public UIGrid grid;
    private GridItemBuffer<RewardElement> itemBuffer = new GridItemBuffer<RewardElement>();

    /// <summary>
    /// Fills one tier with its condition text and the items listed in materialGroupID. Only rList
    /// is read back; factors is passed as null.
    /// </summary>
    public void SetData(string conditionStr, string materialGroupID)
    {
        lbCondition.text = conditionStr;

        List<ResFactorItem> rList = new List<ResFactorItem>();
        List<float> factors = null;
        PackageHelper.Instance.Parse(materialGroupID, rList, factors);
        itemBuffer.BeginFill(grid, itemPrefab);
        foreach (var item in rList)
        {
            RewardElement rewardElem = itemBuffer.Pick();
            rewardElem.SetData(item, RewardElement.ShowType.reward);
        }
        itemBuffer.EndFill();


    }
}
