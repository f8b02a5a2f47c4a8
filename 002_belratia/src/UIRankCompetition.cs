using System;
using System.Collections.Generic;
using elnovik;
using UnityEngine;

public class UIRankCompetition : UIWindow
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
  /// Does nothing until Refresh supplies a list. After that it shows only competition entries, in
  /// list order, using pooled elements.
  /// </summary>
  public override void RefreshInfo()
  {
    base.RefreshInfo();

  	if (rankingList == null) return;

	itemBuffer.BeginFill(grid, rankingPrefab);

  	foreach(var rl in rankingList)
  	{
  		if (rl.Type != RankType.Competition)
  			continue;

  		var ele = itemBuffer.Pick() as UIRankingElement;
  		ele.Show(rl);
  	}

  	itemBuffer.EndFill();
  }

}
