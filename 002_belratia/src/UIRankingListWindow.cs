/*
 * Runs the ranking window: five checkboxes each switch a child panel and the key and time labels,
 * and a server ranking-list response fills one cached list that all five panels share. OnOpen
 * subscribes the checkbox and response handlers and OnClosed removes them, so the two must run in
 * pairs. The server is asked for the list only while the cache is empty. RefreshInfo then selects
 * the composite tab and sets the reward button from the player's own composite entry, and
 * Reward_Click claims that reward and marks the entry in the cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using elnovik;
using UnityEngine;
using cslib;

public class UIRankingListWindow : UIWindow {
	public UILabel labKey;//排行件
	public UILabel labTime;//排行结算
	public UIRankMoney winMoney;
	public UIRankFood winFood;
	public UIRankCompetition winCompetition;
	public UIRankComposition winComposite;
	public UIRankFighting winFighting;
	public UICheckbox chkMoney;
	public UICheckbox chkFood;
	public UICheckbox chkCompetition;
	public UICheckbox chkComposite;
	public UICheckbox chkFighting;
  
  public UIButton btGetReward;
  public UILabel labMyRank;
	 /// <summary>
	 /// Kept across openings of the window; only an empty list makes OnOpen ask the server again.
	 /// </summary>
	 IList<RankingList> rankingList = new List<RankingList>();

  private ClientAccount _selfAccount = AccountSet.Instance.current;
  private RankingList myRanking = new RankingList();

	protected override void OnOpen()
	{
		chkMoney.onStateChange += OnCheckMoney;
		chkFood.onStateChange += OnCheckFood;
		chkCompetition.onStateChange += OnCheckCompetition;
		chkComposite.onStateChange += OnCheckComposite;
		chkFighting.onStateChange += OnCheckFighting;

		Client.instance.response[OperationCode.S2C.rankinglist].Event += Response_RankingList;
		
		if(rankingList.Count <= 0)
		{
			var parameters = new Dictionary<byte, object>();
			// The request carries the player's account id under key 0.
			parameters[(byte)0]=(int)_selfAccount.id;
			Client.instance.SendRequest((byte)OperationCode.C2S.rankinglist, parameters);
		}
		else
		{
			RefreshInfo();
		}
	}

  protected override void OnClosed()
  {
		chkMoney.onStateChange -= OnCheckMoney;
		chkFood.onStateChange -= OnCheckFood;
		chkCompetition.onStateChange -= OnCheckCompetition;
		chkComposite.onStateChange -= OnCheckComposite;
		chkFighting.onStateChange -= OnCheckFighting;
    	Client.instance.response[OperationCode.S2C.rankinglist].Event -= Response_RankingList;
  }

  #region 刷新
  public override void RefreshInfo()
  {
		// 默认打开的玩家综合排行榜
		if (chkComposite.isChecked)
		{
			// When composite is already checked, its panel is opened directly here; otherwise the
			// box is checked instead.
			OpenChildWindow(winComposite);
		}
		else
		{
			chkComposite.isChecked = true;
		}
		labTime.text = UITextLib.Text("ui_RankListTime_Composite");
		labKey.text = UITextLib.Text("ui_RankKey_Composite");
    	labMyRank.text = AccountSet.Instance.current.compositeRank.ToString();

    	// A composite rank of 0 or below leaves the button disabled without searching the list.
    	if (_selfAccount.compositeRank > 0)
    	{
    		// SingleOrDefault throws if the list holds two composite entries for this account.
    		// With no entry found, the method returns and the button keeps its previous state.
    		myRanking = rankingList.SingleOrDefault(r => r.AccountID == (long)_selfAccount.id && r.Type == RankType.Composite);
    		if(myRanking == null)	return;
    		// Reward 0 means not yet claimed; any other value disables the button.
    		if (myRanking.Reward == 0)
    		{
    			btGetReward.isEnabled = true;
    		}
    		else
    		{
    			btGetReward.isEnabled = false;
    		}
    	}
    	else
    	{
    		btGetReward.isEnabled = false;
    	}
    }
    #endregion

  private void OnCheckMoney(bool isChecked)
  {
  	if (isChecked)
  	{
  		OpenChildWindow(winMoney);
  		labKey.text = UITextLib.Text("ui_RankKey_Money");
  		labTime.text = UITextLib.Text("ui_RankListTime_Money");
  	}
  	else
  	{
  		CloseChildWindow(winMoney);
  	}
  }

  private void OnCheckFood(bool isChecked)
  {
  	if (isChecked)
  	{
  		OpenChildWindow(winFood);
  		labKey.text = UITextLib.Text("ui_RankKey_Food");
  		labTime.text = UITextLib.Text("ui_RankListTime_Food");
  	}
  	else
  	{
  		CloseChildWindow(winFood);
  	}
  }

  private void OnCheckCompetition(bool isChecked)
  {
  	if (isChecked)
  	{
  		OpenChildWindow(winCompetition);
  		labKey.text = UITextLib.Text("ui_RankKey_Competition");
  		labTime.text = UITextLib.Text("ui_RankListTime_Competition");
  	}
  	else
  	{
  		CloseChildWindow(winCompetition);
  	}
  }

  private void OnCheckComposite(bool isChecked)
  {
  	if (isChecked)
  	{
  		OpenChildWindow(winComposite);
  		labKey.text = UITextLib.Text("ui_RankKey_Composite");
  		labTime.text = UITextLib.Text("ui_RankListTime_Composite");
  	}
  	else
  	{
  		CloseChildWindow(winComposite);
  	}

  }

  private void OnCheckFighting(bool isChecked)
  {
  	if (isChecked)
  	{
  		OpenChildWindow(winFighting);
  		labKey.text = UITextLib.Text("ui_RankKey_Battle");
  		labTime.text = UITextLib.Text("ui_RankListTime_Battle");
  	}
  	else
  	{
  		CloseChildWindow(winFighting);
  	}
  }

  	private void Response_RankingList (Dictionary<byte, object> parameters)
  	{
  		// An empty payload keeps the previous list, so the panels are refreshed with the old data.
  		string datas = parameters[0].ToString();
  		if (!string.IsNullOrEmpty(datas))
  			rankingList = LitJson.JsonMapper.ToObject<List<RankingList>>(datas);

      // All five panels get the same list before RefreshInfo reads it for the reward button.
      winMoney.Refresh(rankingList);
      winFood.Refresh(rankingList);
      winCompetition.Refresh(rankingList);
      winComposite.Refresh(rankingList);
      winFighting.Refresh(rankingList);
      RefreshInfo();
    }
  // 刷新按钮
  public void Reload()
  {
  	UIMessage.instance.SendMes("刷新排行榜");
    // Clearing first means a later OnOpen requests again if no response has arrived. Unlike
    // OnOpen, this request sends no account id.
    rankingList.Clear();
  	var parameters = new Dictionary<byte, object>();
     Client.instance.SendRequest((byte)OperationCode.C2S.rankinglist, parameters);
  }
  
  public void spReward_Click ()
  {
      // Tests the first entry of the list, whatever account it belongs to.
      if (rankingList[0].Reward != 0)
      {
          UIMessage.instance.SendMes("已领过");
          return;
      }
      RefreshInfo();
  }
    
  public void Reward_Click ()
  {
    // The player's own composite entry can be missing, as after Reload empties the list, while
    // the button is still enabled; nothing is claimed then.
    myRanking = rankingList.SingleOrDefault(r => r.AccountID == (long)_selfAccount.id && r.Type == RankType.Composite);
    if (myRanking == null) return;
    if (myRanking.Reward != 0)
    {
        UIMessage.instance.SendMes("已领过");
        return;
    }
  	_selfAccount.TakeRankReward();
    // Marks the cached entry as claimed, so the following RefreshInfo disables the button without
    // waiting for the server.
    rankingList.SingleOrDefault(r => r.ID == myRanking.ID).Reward = 1;
  	RefreshInfo();
  }
}
