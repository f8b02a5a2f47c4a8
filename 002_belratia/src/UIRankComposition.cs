using System;
using System.Collections.Generic;
using elnovik;
using UnityEngine;

public class UIRankComposition : UIWindow
{

  public GameObject rankingPrefab;
  public UIGrid grid;

  IList<RankingList> rankingList;
  private GridItemBuffer<UIRankingElement> itemBuffer = new GridItemBuffer<UIRankingElement>();

  public void Refresh(IList<RankingList> _rankingList)
  {
  	rankingList = _rankingList;
  	RefreshInfo();
  }

  /// <summary>
  /// Does nothing until Refresh supplies a list. After that it shows only composite entries, in
  /// list order, and repositions the grid.
  /// </summary>
  public override void RefreshInfo()
  {
  	if (rankingList == null) return;

  	itemBuffer.BeginFill(grid, rankingPrefab);

  	foreach(var rl in rankingList)
  	{
  		if (rl.Type != RankType.Composite) continue;

  		var ele = itemBuffer.Pick() as UIRankingElement;
  		ele.Show(rl);
  	}
  	itemBuffer.EndFill();
      grid.Reposition();
  }

}
