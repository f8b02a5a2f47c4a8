using System;
using UnityEngine;
using System.Collections.Generic;
using cslib;
using elnovik;
using elnovik.excel;
using belratia.client;
using Account = elnovik.Account;

/// <summary>
/// Client side of the account. It mirrors server state, counts timers down locally, raises events
/// for the interface and sends requests through Client.instance.
/// </summary>
public class ClientAccount : elnovik.Account
{
	//-> 引出神兵收集界面用
	public Dictionary<string, elnovik.Science> ClientSciences { get { return sciences; } }

	public ClientAccount(uint _id)
		: base(_id)
	{
		// Both the first load and later changes of LandNum pass through RevisionLand, so land
		// plots exist either way.
		attributes.initializedEvent += OnAttributesInitialized;
		attributes.changedEvent += OnAttributesChanged;
	}

	public event MissionEventHandler missionEvent;
	public event AttentionEventHandler attentionEvent;
	public event MarchEventHandler marchEvent;
	public event MaterialEventHandler materialEvent;
	public event TimerEventHandler timerEvent;
	public event CompetitionEventHandler competitionEvent;
	public event GarrisonEventHandler garrisonEvent;

	public ClientGarrison encounterGarrison
	{
		get
		{
			// Null when the base garrison is not a ClientGarrison.
			return base.encounterGarrison as ClientGarrison;
		}
	}

	/// <summary>
	/// Makes the base build its mission tree as a ClientMissionTree.
	/// </summary>
	protected override MissionTree NewMissionTree()
	{
		return new ClientMissionTree(this);
	}

	/// <summary>
	/// Sends one request per dictionary entry: the entry key goes under Num, and the list items
	/// fill consecutive byte keys from Args onward in list order, so Args, Args+1, Args+2 for three
	/// items. A null list sends only Id and Num.
	/// </summary>
	protected override void Query(Dictionary<int, List<object>> _dict)
	{
		foreach (KeyValuePair<int, List<object>> kvp in _dict)
		{
			Dictionary<byte, object> param = new Dictionary<byte, object>();
			int value = (int)id;
			param[(byte)ParameterCode.S2CAccount.Key.Id] = value;
			param[(byte)ParameterCode.S2CAccount.Key.Num] = kvp.Key;

			if (kvp.Value != null)
			{
				byte index = (byte)ParameterCode.S2CAccount.Key.Args;

				foreach (object o in kvp.Value)
				{
					param[index++] = o;
				}
			}
			Client.instance.SendRequest((byte)OperationCode.C2S.queryAccount, param);
		}
	}

	protected override void QueryFull()
	{
		base.QueryFull();
	}

	/// <summary>
	/// Counts down buildings, marches and timers by the frame time, clamping each at zero. A
	/// building at 0.3 with deltaTime 0.5 ends at 0, not -0.2.
	/// </summary>
	public void OnUpdate(float deltaTime)
	{
		foreach (var i in buildingsClone)
		{
			ClientBuilding building = i.Value as ClientBuilding;
			// Buildings that have ExceptTime set, or that already reached zero, keep their time.
			if (building.stateTime > 0.0f && !building.ExceptTime)
			{
				building.stateTime -= deltaTime;
				if (building.stateTime < 0.0f)
				{
					building.stateTime = 0.0f;
				}
			}
		}

		foreach (var i in marchDataClone)
		{
			March march = i.Value;
			march.leftTime -= deltaTime;

			if (march.leftTime < 0.0f)
			{
				march.leftTime = 0.0f;
			}
		}

		foreach (var i in timersClone)
		{
			Timer timer = i.Value;
			if (timer.value > 0.0f)
			{
				timer.value = System.Math.Max(timer.value - deltaTime, 0.0f);
			}
		}
	}

	/// <summary>
	/// Get-or-create: the result is never null. A hero not yet present is created and added.
	/// </summary>
	public ClientHero RetrieveHero(string heroID)
	{
		ClientHero hero = FindHero(heroID) as ClientHero;
		if (hero == null)
		{
			hero = new ClientHero(this, heroID);
			_AddHero(hero);
		}
		return hero;
	}

	public void RemoveHero(elnovik.Hero hero)
	{
		// A null hero is ignored without a message.
		if (hero == null)
		{
			return;
		}

		_RemoveHero(hero);

		string heroName = ClientHero.GetHeroName(hero.id);
		string mes = UITextLib.Text("ui_DeleteHero");
		// The localized text uses {0} as the placeholder for the hero name.
		mes = mes.Replace("{0}", heroName);
		UIMessage.instance.SendMes(mes);
	}

	public void SetMission(string missionID, int missionRank, int fightCount)
	{
		ClientMission mission = missionTree.missions[missionID] as ClientMission;
		mission.rank = missionRank;
		mission.FightCount = fightCount;
		if (missionEvent != null)
		{
			missionEvent(this, mission);
		}
	}

	public void RaiseAttentionEvent(List<uint> accounts, OperationCode.S2CAttention operation, int param)
	{
		if (attentionEvent != null)
		{
			attentionEvent(this, accounts, operation, param);
		}
	}

	void OnAttributesInitialized(Attributes attributes, byte key, object oldValue, object newValue)
	{
		Account.SyncKey code = (Account.SyncKey)key;
		switch (code)
		{
			case Account.SyncKey.landNum:
				RevisionLand((int)oldValue, (int)newValue);
				break;
		}
	}

	void OnAttributesChanged(Attributes attributes, byte key, object oldValue, object newValue)
	{
		Account.SyncKey code = (Account.SyncKey)key;
		switch (code)
		{
			case Account.SyncKey.landNum:
				RevisionLand((int)oldValue, (int)newValue);
				break;
		}
	}

	/// <summary>
	/// Adds an empty plot for each index from oldNum up to newNum - 1. Going from 3 to 5 adds
	/// buildings 3 and 4. A count that shrinks or stays the same adds and removes nothing.
	/// </summary>
	void RevisionLand(int oldNum, int newNum)
	{
		for (int i = oldNum; i < newNum; i++)
		{
			ClientBuilding building = new ClientBuilding(this, i);
			building.excelID = elnovik.Building.spaceID;
			building.state = elnovik.Building.State.READY;
			_AddBuilding(building);
		}
	}

	public string RankToString()
	{
		string key = "pl_rank_XianLing";
		// Ranks outside 0 to 3 fall back to the XianLing key. The values match PlayerRank.
		switch (rank)
		{
			case 0: 
				key = "pl_rank_XianLing";
				break;
			case 1:
				key = "pl_rank_TaiShou";
				break;
			case 2:
				key = "pl_rank_ZhouMu";
				break;
			case 3:
				key = "pl_rank_ShuWang";
				break;
			default: break;
		}
		
		return UITextLib.Text(key);
	}

	public string LordIconName()
	{
		// An account with no camp, or any other camp value, gets the freshman icon.
		string UIName = "Ico_Freshman";
		switch (camp)
		{
			case CampKey.Shu:
				UIName = "Ico_CampShu";
				break;
			case Account.CampKey.Wei:
				UIName = "Ico_CampWei";
				break;
			case Account.CampKey.Wu:
				UIName = "Ico_CampWu";
				break;
			default:
				break;
		}

		return UIName;
	}

	public string LordCampName()
	{
		// An account with no camp gets an empty string.
		string name = string.Empty;
		switch (camp)
		{
			case CampKey.Shu:
				name = UITextLib.Text("ui_Base_Shu");
				break;
			case Account.CampKey.Wei:
				name = UITextLib.Text("ui_Base_Wei");
				break;
			case Account.CampKey.Wu:
				name = UITextLib.Text("ui_Base_Wu");
				break;
			default:
				break;
		}

		return name;
	}

	public void AddAttention(uint account_id)
	{
		// Adds without a duplicate check, and the event is always raised.
		_AddAttention(new Attention(account_id));

		List<uint> accounts = new List<uint>();
		accounts.Add(account_id);
		RaiseAttentionEvent(accounts, OperationCode.S2CAttention.Add, 0);
	}

	public void RemoveAttention(uint account_id)
	{
		// Unknown ids are ignored and raise no event.
		Attention attention = FindAttention(account_id);
		if (attention == null)
		{
			return;
		}
		_RemoveAttention(attention);

		List<uint> accounts = new List<uint>();
		accounts.Add(account_id);
		RaiseAttentionEvent(accounts, OperationCode.S2CAttention.Remove, 0);
	}

	public void SortAttention(uint account_id)
	{
		Attention attention = FindAttention(account_id);
		if (attention == null)
		{
			return;
		}
		// Removing and re-adding moves the entry to wherever _AddAttention places new entries,
		// while assistTimes is carried over. No event is raised.
		int assistTimes = attention.assistTimes;
		_RemoveAttention(attention);
		_AddAttention(new Attention(account_id) { assistTimes = assistTimes });
	}

	public void AddFans(uint account_id)
	{
		// A duplicate follower is ignored and raises no event.
		Fans fans = FindFans(account_id);
		if (fans != null)
		{
			return;
		}
		_AddFans(new Fans(account_id));

		List<uint> accounts = new List<uint>();
		accounts.Add(account_id);
		RaiseAttentionEvent(accounts, OperationCode.S2CAttention.AddFans, 0);
	}

	public void RemoveFans(uint account_id)
	{
		Fans fans = FindFans(account_id);
		if (fans == null)
		{
			return;
		}
		_RemoveFans(fans);
		List<uint> accounts = new List<uint>();
		accounts.Add(account_id);
		RaiseAttentionEvent(accounts, OperationCode.S2CAttention.RemoveFans, 0);
	}

	public void SetGarrison(int garrisonKey, ClientGarrison garrison)
	{
		_AddGarrison(garrison);
	}

	public void FillGarrison(ClientGarrison garrison, Dictionary<byte, object> parameters)
	{
		garrison.freeSoldier = (int)parameters[(byte)ParameterCode.S2CAccount.Key.FreeSoldier];
		garrison.masterPos = (int)parameters[(byte)ParameterCode.S2CAccount.Key.SelfGarrisonSelfMasterPos];
		byte index = (byte)ParameterCode.S2CAccount.Key.SelfGarrisonPos;
		// The six groups are read from consecutive keys starting at SelfGarrisonPos, heroID first
		// and then soldier. With SelfGarrisonPos = k, group 0 uses k and k+1 and group 5 uses k+10
		// and k+11. A missing key throws KeyNotFoundException, and a value of the wrong type
		// throws InvalidCastException.
		for (int i = 0; i < 6; ++i)
		{
			garrison.groups[i].heroID = (string)parameters[index++];
			garrison.groups[i].soldier = (int)parameters[index++];
		}

		if (garrisonEvent != null)
		{
			garrisonEvent(this, garrison);
		}
	}

	/// <summary>
	/// Updates local state only; nothing is sent back to the server.
	/// </summary>
	public void FillTutorial(string tutorialID, int value)
	{
		_SetTutorial(tutorialID, value);
		Debug.Log(string.Format("ReceiveTutorial: {0} = {1}", tutorialID, value));
	}

	public int ReadTutorial(string tutorialID)
	{
		Tutorial tutorial = FindTutorial(tutorialID);
		// A tutorial with no record counts as finished.
		return tutorial != null ? tutorial.value : Account.tutorialFinishValue;
	}

	public void WriteTutorial(string tutorialID, int value)
	{
		// The local value is set before the request goes out, so reads see the new value at once.
		_SetTutorial(tutorialID, value);
		Debug.Log(string.Format("WriteTutorial: {0} = {1}", tutorialID, value));
		Dictionary<byte, object> param = new Dictionary<byte, object>();
		param[(byte)ParameterCode.Tutorial.Key.ID] = tutorialID;
		param[(byte)ParameterCode.Tutorial.Key.Value] = value;
		Client.instance.SendRequest((byte)OperationCode.C2S.tutorial, param);
		Debug.Log(string.Format("SendTutorial: {0} = {1}", param[(byte)ParameterCode.Tutorial.Key.ID], param[(byte)ParameterCode.Tutorial.Key.Value]));
	}

	public void SetMarch(int marchID, string missionID, float leftTime, int garrisonID)
	{
		March march = _AddMarch(marchID);
		march.mission = missionID;
		march.leftTime = leftTime;
		// int.MaxValue marks a march with no garrison. Any other value must be a key in
		// garrisonsClone.
		if (garrisonID != int.MaxValue)
		{
			march.garrison = garrisonsClone[garrisonID];
		}

		// The event fires only when the march arrives already finished. The countdown in OnUpdate
		// reaches zero without raising it.
		if (march.leftTime <= 0.0f && marchEvent != null)
		{
			marchEvent(this, march);
		}
	}

	public void SetMaterial(string materialID, int num)
	{
		// The old count is read before the overwrite so handlers get both values.
		int oldone = GetMaterial(materialID).num;
		_SetMaterial(materialID, num);
		if (materialEvent != null)
		{
			materialEvent(this, materialID, oldone, num);
		}
	}

	public void SetTimer(int key, float value)
	{
		_SetTimer(key, value);

		if (timerEvent != null)
		{
			timerEvent(this, key, value);
		}
	}

	public void SetCompetition(int score, int win, int lose, DateTime avoidTime, DateTime avoidCDTime)
	{
		// The snapshot is taken before any field changes, so handlers receive the prior state next
		// to the updated competition.
		Competition oldValue = competition.Clone() as Competition;
		competition.score = score;
		competition.win = win;
		competition.lose = lose;
		competition.avoidWarEndTime = avoidTime;
		competition.avoidWarCDTime = avoidCDTime;
		if (competitionEvent != null)
		{
			competitionEvent(this, oldValue);
		}
	}

	/// <summary>
	/// Compares the argument with excelID and returns the first match, or null when none matches.
	/// </summary>
	public ClientBuilding FindBuilding(string index)
	{
		foreach (var building in buildingsClone)
		{
			if (building.Value.excelID == index)
			{
				return building.Value as ClientBuilding;
			}
		}

		return null;
	}

	//---网络接口---

	public void SelectCamp()
	{
		Dictionary<byte, object> param = new Dictionary<byte, object>();

		param[(byte)ParameterCode.C2SAccount.Key.Type] = camp;
		Client.instance.SendRequest((byte)OperationCode.C2S.selectCamp, param);
	}

	public void UpRank(int position)
	{
		Dictionary<byte, object> param = new Dictionary<byte, object>();
		param.Add((byte)ParameterCode.C2SRank.Key.Num, position);
		Client.instance.SendRequest((byte)OperationCode.C2S.upRank, param);
	}

	public void QueryFullAffairReward()
	{
		// Sends only when affairTimes is zero. Otherwise the call does nothing.
		if(affairTimes == 0)
		{
			Dictionary<byte, object> param = new Dictionary<byte, object>();
			Client.instance.SendRequest((byte)OperationCode.C2S.executeFullAffair, param);
		}
	}

	public void RemoveGarrison(int garrisonKey)
	{
		_RemoveGarrison(garrisonKey);
	}

	public void AddDefense(Defense defense)
	{
		_AddDefense(defense);
	}

	public void MaterialUse(string mid)
	{
		Dictionary<byte, object> param = new Dictionary<byte, object>();
		param.Add((byte)ParameterCode.C2SAccount.Key.Type, OperationCode.C2SMaterial.use);
		param.Add((byte)ParameterCode.C2SAccount.Key.Num, mid);
		Client.instance.SendRequest((byte)OperationCode.C2S.material, param);
	}

	public void MaterialDelete(string mid)
	{
		Dictionary<byte, object> param = new Dictionary<byte, object>();
		param.Add((byte)ParameterCode.C2SAccount.Key.Type, OperationCode.C2SMaterial.delete);
		param.Add((byte)ParameterCode.C2SAccount.Key.Num, mid);
		Client.instance.SendRequest((byte)OperationCode.C2S.material, param);
	}

	public void TakeLevy(int force, int type)
	{
		Dictionary<byte, object> param = new Dictionary<byte, object>();
		param.Add((byte)ParameterCode.C2SAccount.Key.Force, force);
		param.Add((byte)ParameterCode.C2SAccount.Key.ResType, type);
		Client.instance.SendRequest((byte)OperationCode.C2S.levy, param);
	}

	public void TakeRankReward()
	{
		Dictionary<byte, object> param = new Dictionary<byte, object>();
		Client.instance.SendRequest((byte)OperationCode.C2S.rankReward, param);
	}

	public void UpgradeSoldierLevel()
	{
		Dictionary<byte, object> param = new Dictionary<byte, object>();
		Client.instance.SendRequest((byte)OperationCode.C2S.upgradeSoldierLevel, param);
	}

	public void UpgradeScience(string id, int lv)
	{
		// Shares the upgradeSoldierLevel operation with UpgradeSoldierLevel. Only the Type and Num
		// parameters set the two requests apart.
		Dictionary<byte, object> param = new Dictionary<byte, object>();
		param[(byte)ParameterCode.C2SAccount.Key.Type] = id;
		param[(byte)ParameterCode.C2SAccount.Key.Num] = lv;
		Client.instance.SendRequest((byte)OperationCode.C2S.upgradeSoldierLevel, param);
	}

	public void QueryRmbReward(int rewardId, int choose)
	{
		Dictionary<byte, object> param = new Dictionary<byte, object>();
		param.Add((byte)ParameterCode.C2SAccount.Key.Num, rewardId);
		param.Add((byte)ParameterCode.C2SAccount.Key.Last, choose);
		Client.instance.SendRequest((byte)OperationCode.C2S.queryRmbReward, param);
	}

	public void OnLogin()
	{
		int tutorialFight = ReadTutorial("tutorial_fight");
		Client.instance.gsBattle.Reset();

		GameState.Type type = GameState.Type.manor;

		// The checks run in this order: an account with no leading role always goes to roleSelect
		// first, and the tutorial fight is only considered once a role exists. A missing tutorial
		// record reads as finished, so it leads to manor.
		if (leadingRole == null)
		{
			type = GameState.Type.roleSelect;
		}
		else if (tutorialFight != Account.tutorialFinishValue)
		{
			type = GameState.Type.school;
		}

		Client.instance.RequestChangeState(type);

		// Only accounts above level 1 get the current server saved to the last-login list.
		if (AccountSet.Instance.self.level > 1)
		{
			//不是新手
			ServerInfo server = Client.instance.serverInfo;
			Singleton<SingletonLastLoginList>.Instance.AddServer(server.addr, server.port);
		}
	}

	public void RequestDailyMissionBegin()
	{
		Dictionary<byte, object> param = new Dictionary<byte, object>();
		param.Add((byte)ParameterCode.C2SDailyMission.Key.ID, OperationCode.C2SDailyMission.beginMission);
		param.Add((byte)ParameterCode.C2SDailyMission.Key.Num, dailyMissionID);
		Client.instance.SendRequest((byte)OperationCode.C2S.DailyMission, param);
	}

	public void RequestDailyMissionComplete()
	{
		Dictionary<byte, object> param = new Dictionary<byte, object>();
		param.Add((byte)ParameterCode.C2SDailyMission.Key.ID, OperationCode.C2SDailyMission.reward);
		param.Add((byte)ParameterCode.C2SDailyMission.Key.Num, dailyMissionID);
		Client.instance.SendRequest((byte)OperationCode.C2S.DailyMission, param);
	}

	public void RequestBehaviorLog()
	{
		// This request carries no parameter dictionary.
		Client.instance.SendRequest((byte)OperationCode.C2S.queryBehavior, null);
	}

	public void RequestBehaviorReward(string rewardid)
	{
		Dictionary<byte, object> param = new Dictionary<byte, object>();
		param.Add((byte)ParameterCode.C2SBehavior.Key.Index, rewardid);
		Client.instance.SendRequest((byte)OperationCode.C2S.queryBehaviorReward, param);
	}

	public void RequestHeroHandbook(string heroId)
	{
		Dictionary<byte, object> param = new Dictionary<byte, object>();
		param.Add((byte)ParameterCode.C2SHero.Key.SubFunction, OperationCode.C2SHero.Handbook);
		param.Add((byte)ParameterCode.C2SHero.Key.ID, heroId);
		Client.instance.SendRequest((byte)OperationCode.C2S.hero, param);
	}

	public void RequestHeroHandbookFirst(string heroId)
	{
		Dictionary<byte, object> param = new Dictionary<byte, object>();
		param.Add((byte)ParameterCode.C2SHero.Key.SubFunction, OperationCode.C2SHero.HandbookFirst);
		param.Add((byte)ParameterCode.C2SHero.Key.ID, heroId);
		Client.instance.SendRequest((byte)OperationCode.C2S.hero, param);
	}

	public void RequestHeroExchange(string heroId)
	{
		Dictionary<byte, object> param = new Dictionary<byte, object>();
		param.Add((byte)ParameterCode.C2SHero.Key.SubFunction, OperationCode.C2SHero.Exchange);
		param.Add((byte)ParameterCode.C2SHero.Key.ID, heroId);
		Client.instance.SendRequest((byte)OperationCode.C2S.hero, param);
	}

	public void RequestHeroStar(int type, string heroId)
	{
		Dictionary<byte, object> param = new Dictionary<byte, object>();
		param.Add((byte)ParameterCode.C2SHero.Key.SubFunction, type);
		param.Add((byte)ParameterCode.C2SHero.Key.ID, heroId);
		Client.instance.SendRequest((byte)OperationCode.C2S.requestHeroStar, param);
	}

	public void RequestFreeHeroStar(int behaviorId)
	{
		Dictionary<byte, object> param = new Dictionary<byte, object>();
		param.Add((byte)ParameterCode.C2SHero.Key.Num, behaviorId);
		Client.instance.SendRequest((byte)OperationCode.C2S.requestFreeHeroStar, param);
	}

	public void RequestCatchHeroBattle()
	{
		Dictionary<byte, object> param = new Dictionary<byte, object>();
		// Always starts the fixed Stage_Newbie03 campaign.
		param.Add((byte)ParameterCode.C2SCampaign.Key.CampaignID, "Stage_Newbie03");
		Client.instance.SendRequest((byte)OperationCode.C2S.queryCatchHeroBattle, param);
	}

	public void RequestAddHeroExp(string heroId, string stars)
	{
		Dictionary<byte, object> param = new Dictionary<byte, object>();
		param.Add((byte)ParameterCode.C2SHero.Key.Num, heroId);
		param.Add((byte)ParameterCode.C2SHero.Key.ID, stars);
		Client.instance.SendRequest((byte)OperationCode.C2S.addHeroExp, param);
	}

	public void RequestRestoreActoin()
	{
		Dictionary<byte, object> param = new Dictionary<byte, object>();
		Client.instance.SendRequest((byte)OperationCode.C2S.dayAndNightAction, param);
	}

	public void RequestCombinHeroStar(string hero, List<string> materials)
	{
		// materials needs at least three entries; fewer throws ArgumentOutOfRangeException, and
		// entries after the third are not sent.
		Dictionary<byte, object> param = new Dictionary<byte, object>();
		param.Add((byte)ParameterCode.C2SHero.Key.Num, hero);
		param.Add((byte)ParameterCode.C2SHero.Key.ID, materials[0]);
		param.Add((byte)ParameterCode.C2SHero.Key.HeroID, materials[1]);
		param.Add((byte)ParameterCode.C2SHero.Key.Exp, materials[2]);
		Client.instance.SendRequest((byte)OperationCode.C2S.combinHeroStar, param);
	}

	
	public void RequestBuyAction()
	{
		Dictionary<byte, object> param = new Dictionary<byte, object>();
		Client.instance.SendRequest((byte)OperationCode.C2S.buyAction, param);
	}

	public void RequestDeleteHero(string hero)
	{
		Dictionary<byte, object> param = new Dictionary<byte, object>();
		param[(byte)ParameterCode.C2SHero.Key.SubFunction] = OperationCode.C2SHero.Delete;
		param.Add((byte)ParameterCode.C2SHero.Key.ID, hero);
		Client.instance.SendRequest((byte)OperationCode.C2S.hero, param);
	}

	public void RequestBuyHeroLimit()
	{
		Dictionary<byte, object> param = new Dictionary<byte, object>();
		Client.instance.SendRequest((byte)OperationCode.C2S.depositBuyHeroLimit, param);
	}

	public void RequestBuyTaoFaLing()
	{
		Dictionary<byte, object> param = new Dictionary<byte, object>();
		Client.instance.SendRequest((byte)OperationCode.C2S.BuyTaoFaLing, param);
	}

	public void RequestBuyLoyalty()
	{
		Dictionary<byte, object> param = new Dictionary<byte, object>();
		Client.instance.SendRequest((byte)OperationCode.C2S.BuyLoyalty, param);
	}

	public void RequestBuyProsperity()
	{
		Dictionary<byte, object> param = new Dictionary<byte, object>();
		Client.instance.SendRequest((byte)OperationCode.C2S.BuyProsperity, param);
	}
	
	public void RequestMoreDepositBuy()
	{
		Dictionary<byte, object> param = new Dictionary<byte, object>();
		Client.instance.SendRequest((byte)OperationCode.C2S.moreDepositBuy, param);
	}
	
	public void RequestMoreDepositGet()
	{
		Dictionary<byte, object> param = new Dictionary<byte, object>();
		Client.instance.SendRequest((byte)OperationCode.C2S.moreDepositGet, param);
	}

	public void RequestInviteCodeReward(int position)
	{
		Dictionary<byte, object> param = new Dictionary<byte, object>();
		param[(byte)ParameterCode.C2ACInvite.Key.Num] = position;
		Client.instance.SendRequest((byte)OperationCode.C2S.GetInviteReword, param);
	}

	public void RequestUseInvite(string InviteCode, string DeviceCode)
	{
		Dictionary<byte, object> param = new Dictionary<byte, object>();
		param[(byte)ParameterCode.C2ACInvite.Key.Type] = InviteCode;
		param[(byte)ParameterCode.C2ACInvite.Key.Num] = DeviceCode;
		Client.instance.SendRequest((byte)OperationCode.C2S.UseInviteCode, param);
	}

	public bool canFastSupply
	{
		get
		{
			// The VIP level's string form is the row key in the vip table. Fast supply stays
			// available while fastSupplyTime is below that row's supply.
			VIP lvVip = _ExcelSet.Instance.vip.Items[vip.ToString()];
			return fastSupplyTime < lvVip.supply;
		}
	}

	public int maxFastSupply
	{
		get
		{
			// Reads the same VIP row that canFastSupply checks.
			VIP lvVip = _ExcelSet.Instance.vip.Items[vip.ToString()];
			return lvVip.supply;
		}
	}

	public Dictionary<string, string> ListTroopProperty()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		dict["CharAction"] = actionPower.ToString();
		return dict;
	}

	public delegate void AttentionEventHandler(ClientAccount account, List<uint> accounts, OperationCode.S2CAttention operation, int param);

	public delegate void CompetitionEventHandler(ClientAccount account, Competition oldValue);

	public delegate void GarrisonEventHandler(ClientAccount account, ClientGarrison garrison);

	public delegate void MarchEventHandler(ClientAccount account, March march);

	public delegate void MaterialEventHandler(ClientAccount account, string materialID, int oldNum, int newNum);

	public delegate void MissionEventHandler(ClientAccount account, ClientMission mission);

	/// <summary>
	/// Values line up with the cases in RankToString.
	/// </summary>
	public enum PlayerRank : int
	{
		XIANLING = 0,
		TAISHOU = 1,
		ZHOUMU = 2,
		WANG = 3,
	}

	public delegate void TimerEventHandler(ClientAccount account, int key, float value);
}
