using System;
using System.Linq;
using belratia.client;
using elnovik;
using elnovik.xml;
using elnovik.excel;
using UnityEngine;

/// <summary>
/// One leaderboard row. Rows are pooled and reused, so Show must set every part that an earlier row
/// may have changed.
/// </summary>
public class UIRankingElement : MonoBehaviour
{

  public UILabel labAccount;
  public UILabel labNum;
  public UILabel labRank;
  public UISprite icoAccount;
  public UISprite icoType;
  public UISprite icoRank_1;
  public UISprite icoRank_2;
  public UISprite icoRank_3;

  public GameObject objReward;
  public UILabel labRewardNum;
  public UISprite icoReward;
  public UILabel labRewardName;

  public UIButton btFighting;

  public RankingList _ranklist;

  /// <summary>
  /// Taken when the row is created and not read again on each Show.
  /// </summary>
  private ClientAccount _selfAccount = AccountSet.Instance.current;

  public void Show(RankingList rl)
  {
    _ranklist = rl;
  	labAccount.text = rl.Nickname;
  	switch (rl.Camp)
  	{
  		case Account.CampKey.Wei:
  			icoAccount.spriteName = "Ico_CampWei";
  			icoAccount.MakePixelPerfect();
  			break;
  		case Account.CampKey.Shu:
  			icoAccount.spriteName = "Ico_CampShu";
  			icoAccount.MakePixelPerfect();
  			break;
  		case Account.CampKey.Wu:
  			icoAccount.spriteName = "Ico_CampWu";
  			icoAccount.MakePixelPerfect();
  			break;
  		default:
  			icoAccount.spriteName = "Ico_Freshman";
  			icoAccount.MakePixelPerfect();
  			break;

  	}
  	labRank.text = rl.Rank.ToString();
  	labNum.text = rl.RankValue;
  	if (rl.Type == RankType.Money)
  	{
  		icoType.spriteName = "IcoGold";
  	}
  	else if (rl.Type == RankType.Food)
  	{
  		icoType.spriteName = "IcoFood";
  	}
  	else if (rl.Type == RankType.Competition)
  	{
  		icoType.spriteName = "icoHonor";
  	}
  	else if (rl.Type == RankType.Composite)
  	{
  		icoType.spriteName = "icoLevel";
  	}
  	else if (rl.Type == RankType.Fighting)
  	{
  		icoType.spriteName = "icoAp";
  	}
  	else if (rl.Type == RankType.Level)
  	{
  		icoType.spriteName = "IcoArrowUp";
  	}
  	else
  	{
  		icoType.spriteName = "IcoWu";
  	}

  	// All three badges are cleared first so a reused row does not keep the medal from its previous
  	// rank.
  	icoRank_1.enabled = false;
  	icoRank_2.enabled = false;
  	icoRank_3.enabled = false;

  	switch (rl.Rank)
  	{
  		case 1:
  			icoRank_1.enabled = true;
  			break;
  		case 2:
  			icoRank_2.enabled = true;
  			break;
  		case 3:
  			icoRank_3.enabled = true;
  			break;
  		default:
  			break;
  	}


  	if (rl.Type == RankType.Composite)
  	{

  		// Reward tiers are inclusive min..max rank ranges. Every shown composite rank must fall
  		// inside a tier, and only one tier may match, because SingleOrDefault throws when two do.
  		var package = _XmlSet.Instance.rankConfig.RankReward.SingleOrDefault(r => rl.Rank >= r.min && rl.Rank <= r.max).package;
  		var mg = _ExcelSet.Instance.materialGroup.Items[package];
  		objReward.SetActive(true);
  		// Prestige experience takes priority. Otherwise only the first material of the group is
  		// shown, and only when that material is known.
  		if (mg.prestigeExp > 0)
  		{
  			labRewardNum.text = mg.prestigeExp.ToString();
  			labRewardName.text = UITextLib.Text("ui_Base_PrestigeExp");
  			icoReward.spriteName = "IcoDropPrestege";	
            labRewardNum.color = Color.green;
            
  		}else if (_ExcelSet.Instance.material.Items.ContainsKey(mg.items[0].material))
  		{
  			var mitem = _ExcelSet.Instance.material.Items[mg.items[0].material];
  			labRewardNum.text = string.Format("+{0}", mg.items[0].num);
  			labRewardName.text = UITextLib.Text(mitem.name);
  			icoReward.spriteName = mitem.icon;
             labRewardNum.color = Color.green;
  		}

        // The amount is greyed on the player's own row once its reward has been claimed.
        if (_selfAccount.id == rl.AccountID && _ranklist.Reward == 1)
        {
            labRewardNum.color = Color.gray;
        }


  		// The composite value arrives as a decimal string and is shown scaled by 1000 and
  		// truncated, so "0.1234" becomes 123.
  		labNum.text = ((int)(Convert.ToSingle(rl.RankValue, System.Globalization.CultureInfo.InvariantCulture) * 1000)).ToString();

  	}
  	else
  	{	
  		objReward.SetActive(false);
  	}
    // The challenge button appears only on rows ranked above the player (a smaller rank number)
    // and only if config allows it for this board. A player rank of 0 hides it on every row.
    if (GetMyRank() > _ranklist.Rank && CheckDisplay())
        {
            NGUITools.SetActive(btFighting.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(btFighting.gameObject, false);
        }

  }

  public void Fithting()
  {
    RequestAttack();
  }

    /// <summary>
    /// The player's own rank on this row's board. Boards not listed here return 0.
    /// </summary>
    int GetMyRank()
    {
        switch (_ranklist.Type)
        {
            case RankType.Competition:
                return _selfAccount.competitionRank;
            case RankType.Money:
                return _selfAccount.moneyRank;
            case RankType.Food:
                return _selfAccount.foodRank;
            case RankType.Composite:
                return _selfAccount.compositeRank;
            case RankType.Fighting:
                return _selfAccount.fightingRank;
            case RankType.Level:
                return _selfAccount.levelRank;
            default:
                return 0;
        }
    }

    private bool CheckDisplay()
    {
        switch (_ranklist.Type)
        {
            case RankType.Competition:
                return _XmlSet.Instance.rankConfig.showFightingCompetition;
            case RankType.Money:
                return _XmlSet.Instance.rankConfig.showFightingMoney;
            case RankType.Food:
                return _XmlSet.Instance.rankConfig.showFightingFood;
            case RankType.Composite:
                return _XmlSet.Instance.rankConfig.showFightingComposite;
            case RankType.Fighting:
                return _XmlSet.Instance.rankConfig.showFightingFighting;
            case RankType.Level:
                return _XmlSet.Instance.rankConfig.showFightingLevel;
            default:
                return false;
        }
    }

  /// <summary>
  /// A challenge costs at least one against token. The opponent is queried first, and the garrison
  /// screen opens only in that callback.
  /// </summary>
  private void RequestAttack()
  {
    if (AccountSet.Instance.self.againstToken < 1)
    {
      UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NoToken"));
      return;
    }

    var gsRandomWar = Client.instance.gsRandomWar;
    gsRandomWar.SetOpponent((uint)_ranklist.AccountID, OnOpponentQueried);
  }

  private void OnOpponentQueried()
  {
    UIManager.instance.garrisonRoot.garrison = AccountSet.Instance.self.encounterGarrison;
    UIManager.instance.garrisonRoot.stageID = _XmlSet.Instance.battleParam.stage.randomWar;
    UIManager.instance.garrisonRoot.confirmAction = OnConfirmAttack;
    UIManager.instance.garrisonRoot.Open();
  }

  private void OnConfirmAttack()
  {
    // Starts the war against the opponent that SetOpponent stored.
    Client.instance.RequestStartRandomWar(Client.instance.gsRandomWar.Opponent.id);
  }
}
