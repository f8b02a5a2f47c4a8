using System;
using System.Collections.Generic;
using UnityEngine;
using elnovik;

public class UIPVPList : UIWindow {
    public UIPVPWindow pvpWindow;
    public UIButton btFirst;
    public UIButton btLast;
    public UIButton btNext;
    public UIButton btMy;
    public UIGrid grid;

    private int curPageIndex;
    private int pageCount;
    private int listDataCount;
    private int myPosition;
    private List<PVPListItemData> listItemData = new List<PVPListItemData>();
    public GameObject itemPrefab;

    GridItemBuffer<uiFightHeroElement> itemBuffer = new GridItemBuffer<uiFightHeroElement>();

    

    //显示某一页
    public void ShowPageList(int i)
    {
        // Sends the selected hero id, the current page and an offset code as is. Callers use 0 for
        // my page, 1 for next, -1 for GoLastPage and 2 for first.
        string data = pvpWindow.curHero;
        int page = curPageIndex;
        int offset = i;
        Dictionary<byte, System.Object> parameters = new Dictionary<byte, object>();
        parameters[(byte)0] = data;
        parameters[(byte)1] = page;
        parameters[(byte)2] = offset;
        Client.instance.SendRequest((byte)OperationCode.C2S.GetPVPList, parameters);
    }

    //刷新列表
    public void RefreshListInfo() 
    {
        // On page 1 both the first and last buttons are hidden.
        if (curPageIndex == 1)
        {
            btFirst.gameObject.SetActive(false);
            btLast.gameObject.SetActive(false);
        }
        else
        {
            btFirst.gameObject.SetActive(true);
            btLast.gameObject.SetActive(true);
        }

        // The next button is hidden only when the current page equals the page count.
        if (curPageIndex == pageCount)
        {
            btNext.gameObject.SetActive(false);
        }
        else
        {
            btNext.gameObject.SetActive(true);
        }
        itemBuffer.BeginFill(grid, itemPrefab);

        for (int i = 0; i < listItemData.Count; i++)
        {
            uiFightHeroElement item = itemBuffer.Pick();
            item.SetData(myPosition, pvpWindow.curHero, listItemData[i]);
        }
        itemBuffer.EndFill();
    }

    public void Response_SelectPageResult(Dictionary<byte, System.Object> parameters) 
    {
        // Keys 0–3 hold page count, current page, row count and own position.
        pageCount = Convert.ToInt32(parameters[(byte)0]);
        curPageIndex = Convert.ToInt32(parameters[(byte)1]);
        listDataCount = Convert.ToInt32(parameters[(byte)2]);
        myPosition = Convert.ToInt32(parameters[(byte)3]);
        // A reply with zero rows keeps the previous rows, which are drawn again.
        if (listDataCount > 0)
        {
            listItemData.Clear();
        }
        // Each row takes four consecutive keys from 4: row i uses 4+4i to 7+4i, so two rows use
        // keys 4–11. Because index is a byte, 63 rows reach key 255.
        byte index = 4;
        for (int i = 0; i < listDataCount; i++)
        {
            PVPListItemData listItem = new PVPListItemData();
            listItem.AccountID = Convert.ToInt32(parameters[index++]);
            listItem.HeroID = parameters[index++].ToString();
            listItem.HeroScore = Convert.ToInt32(parameters[index++]);
            listItem.Position = Convert.ToInt32(parameters[index++]);
            listItemData.Add(listItem);
        }
        RefreshListInfo();
    }

    public void GoMyPage() 
    {
        ShowPageList(0);
    }

    public void GoLastPage() 
    {
        ShowPageList(-1);
    }

    public void GoNextPage()
    {
        ShowPageList(1);
    }

    public void GoFirstPage()
    {
        ShowPageList(2);
    }

}


/// <summary>
/// One ranking row as read from the page reply.
/// </summary>
public class PVPListItemData
{
    public int AccountID { get; set; }
    public string HeroID { get; set; }
    public int HeroScore { get; set; }
    public int Position { get; set; }
}
