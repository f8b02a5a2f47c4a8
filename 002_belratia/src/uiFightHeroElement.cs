using UnityEngine;
using belratia.client;
using elnovik;
using elnovik.excel;
using elnovik.xml;
using cslib;
using Account = elnovik.Account;

/// <summary>
/// One row of the PvP ranking list. The row loads its account's hero details asynchronously.
/// </summary>
public class uiFightHeroElement : MonoBehaviour
{
	
	public UILabel lbPosition;

	public UILabel lbAccountName;

	public UISprite icoHero;
	public UILabel lbHeroLevel;
	public UILabel lbHeroName;
	public UILabel lbHP;
	public UILabel lbAttack;
	public UILabel lbDef;
	public UILabel lbSkill;

	public UILabel lbReword;

	public UISprite selfBG;

    public UIButton btBeginFight;

    public UISprite icoRank_1;
    public UISprite icoRank_2;
    public UISprite icoRank_3;
	
	private ClientAccount thisAccount;
	
	private string heroID;
	private string myHeroID;
	
	public void SetData(int myPosition,string theMyHeroID,PVPListItemData itemData)
	{
		// On the player's own rows, only the hero currently in use is highlighted and cannot be
		// challenged. Their other heroes keep the fight button.
		if(itemData.AccountID == (long)AccountSet.Instance.self.id)
		{
			if(theMyHeroID == itemData.HeroID)
			{
				selfBG.gameObject.SetActive(true);
			    btBeginFight.gameObject.SetActive(false);
			}
			else
			{
				selfBG.gameObject.SetActive(false);
			    btBeginFight.gameObject.SetActive(true);
			}
		}
		else
		{
            selfBG.gameObject.SetActive(false);
            btBeginFight.gameObject.SetActive(true);
		}
		
		lbPosition.text = itemData.Position.ToString();

        // All three icons are cleared first, so only positions 1 to 3 show one.
        icoRank_1.enabled = false;
        icoRank_2.enabled = false;
        icoRank_3.enabled = false;

        switch (itemData.Position)
        {
            case 1:     
                icoRank_1.enabled = true;
                lbPosition.color = Color.red;
            	break;
            case 2:
                icoRank_2.enabled = true;
                lbPosition.color = Color.red;
                break;
            case 3:
                icoRank_3.enabled = true;
                lbPosition.color = Color.red;
            	break;
            default:
                lbPosition.color = Color.green;
            	break;
        }

		if(itemData.AccountID == (long)AccountSet.Instance.self.id)
		{
			lbReword.text = string.Empty;
		}
		else
		{
			int reword = 0;
			// The difference is positive when the target ranks above the player. Example: 10 minus
			// 7 gives 3, which uses row "3" if present. Otherwise row "0" supplies the default
			// score for fighting up or down.
			int dr = myPosition - itemData.Position;
		    if(_ExcelSet.Instance.pvpWinScore.Items.Keys.Contains(dr.ToString()))
			{
				reword = _ExcelSet.Instance.pvpWinScore.Items[dr.ToString()].score;
			}
			else
			{
				reword = dr>0?_ExcelSet.Instance.pvpWinScore.Items["0"].defaultFightUp:_ExcelSet.Instance.pvpWinScore.Items["0"].defaultFightDown;
			}
			lbReword.text ="+"+ reword.ToString();
		}
		
		heroID = itemData.HeroID;
		myHeroID = theMyHeroID;
		
		// The new account is referenced before the previous one is released, so re-setting the
		// same account never releases it in between.
		ClientAccount _thisAccount = AccountSet.Instance.Refrence((uint)itemData.AccountID);
		
		if(thisAccount != null)
		{
			AccountSet.Instance.Release(thisAccount);
		}
		thisAccount = _thisAccount;
		
		// Requests the hero attribute plus this one hero. OnRetrieved fills the labels when the
		// query completes.
		System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<object>> sync = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<object>>();
		System.Collections.Generic.List<object> syncAttr = new System.Collections.Generic.List<object>();
		System.Collections.Generic.List<object> syncHero = new System.Collections.Generic.List<object>();
		
		syncAttr.Add(Account.SyncKey.nickname);
		syncHero.Add(heroID);
		
		sync[(int)Account.QueryCategory.Attribute] = syncAttr;
		sync[(int)Account.QueryCategory.Hero] = syncHero;

        thisAccount.Query(sync, OnRetrieved);
	}

    private void OnRetrieved(Account.QueryResult result)
    {
        lbAccountName.text = thisAccount.nickname;

        // Relies on the query having loaded heroID into heroesClone.
        elnovik.Hero _tmpHero = thisAccount.heroesClone[heroID];

        icoHero.spriteName = _tmpHero.template.prefab;
        lbHeroName.text = UITextLib.Text(_tmpHero.template.name);
        lbHeroLevel.text = _tmpHero.level.ToString();
        lbHP.text = Math.WideInt(_tmpHero.lifeMax).ToString();
        lbAttack.text = Math.WideInt(_tmpHero.attack).ToString();
        lbDef.text = Math.WideInt(_tmpHero.defense).ToString();
        lbSkill.text = Math.WideInt(_tmpHero.stunt).ToString();
    }

	void Start()
	{
	}

    private void Update()
    {
    }
	
	public void StartPVPBattle()
	{

        // Battles are allowed from the begin hour up to, but not including, the end hour, by local
        // time. Example: 12 and 22 allow 12:00 to 21:59.
        if (System.DateTime.Now.Hour < _XmlSet.Instance.accountParam.PVPBeginTime || System.DateTime.Now.Hour >= _XmlSet.Instance.accountParam.PVPEndTime)
        {
            UIMessage.instance.SendMes(UITextLib.Text("ui_HeroFight_LordInfo02") + _XmlSet.Instance.accountParam.PVPBeginTime.ToString() + ":00-" + _XmlSet.Instance.accountParam.PVPEndTime.ToString() + ":00");
            return;
        }

        if (AccountSet.Instance.self.level < System.Convert.ToInt32(_XmlSet.Instance.accountParam.PVPBeginLevel_Iord))
        {
            UIMessage.instance.SendMes(UITextLib.Text("ui_Prompt_NoLv"));
            return;
        }

        // The second comma-separated field of PVPCountLevelAndCount is the daily limit compared
        // against pvpCount.
        if (AccountSet.Instance.self.pvpCount >= System.Convert.ToInt32(AccountSet.Instance.self.PVPCountLevelAndCount.Split(new char[] { ',' })[1]))
        {
            UIMessage.instance.SendMes(UITextLib.Text("ui_NoCountToday"));
            return;
        }

        System.Collections.Generic.Dictionary<byte,object> param = new System.Collections.Generic.Dictionary<byte, object>();
        param[(byte)GsPVP.RequestBattleParamKey.SelfHeroID] = myHeroID;
        param[(byte)GsPVP.RequestBattleParamKey.OpponentAccountId] = (int)thisAccount.id;
        param[(byte)GsPVP.RequestBattleParamKey.OpponentHeroID] = heroID;
        Client.instance.SendRequest((byte)OperationCode.C2S.PVPBattleStar, param);

        // The window closes right after sending, without waiting for a reply.
        UIManager.instance.winPVP.Close();
	}

}
