using UnityEngine;
using cslib;
using elnovik;
using elnovik.excel;
using Building = elnovik.Building;

namespace belratia.client
{
	//负责处理任务的更新，当需要自动选择任务列表中的主线任务时，会通过事件通知一次
	public class MissionHelper
	{
		/// <summary>
		/// Eagerly created singleton. Its constructor runs ResetAccount, so it binds to whatever
		/// account AccountSet holds on first access.
		/// </summary>
		private static readonly MissionHelper instance = new MissionHelper();
		public static MissionHelper Instance
		{
			get { return instance; }
		}
		private ClientAccount account;	//引用的帐户数据

		public ClientMission current {get; private set;}
		

		/// <summary>
		/// This binds to the current account at once. Account switches are only followed after
		/// RegistEvents attaches OnAppointAccount.
		/// </summary>
		public MissionHelper()
		{
			ResetAccount();
		}

		//注册事件
		public void RegistEvents()
		{
			AccountSet.Instance.appointEvent += OnAppointAccount;
		}

		//反注册事件
		public void UnRegistEvents()
		{
			AccountSet.Instance.appointEvent -= OnAppointAccount;
		}

		//处理帐户切换事件
		void OnAppointAccount(elnovik.WatchMode _watchMode, bool _manual)
		{
			ResetAccount();
		}

		//重设当前帐户
		void ResetAccount()
		{
			// Unsubscribe from the previous account before replacing it, so that account's events
			// no longer trigger checks against the new one.
			if (account != null)
			{
				account.attributes.changedEvent -= OnAccountChanged;
				account.heroChangedEvent -= OnAccountHeroChanged;
				account.materialEvent -= OnMaterialEvent;
				account.competitionEvent -= OnCompetitionEvent;
				account.marchEvent -= OnMarchEvent;
				account.attentionEvent -= OnAttentionEvent;
				account.missionEvent -= OnMissionEvent;
				RemoveBuildingEvents();
			}

			// Cleared before rebinding, so CheckAllMission below always re-picks the main mission.
			// switchEvent fires if one is found, or if the previous one is dropped without a replacement.
			ClientMission last_current = current;
			current = null;
			account = AccountSet.Instance.current;

			if (account != null)
			{
				account.heroChangedEvent += OnAccountHeroChanged;
				account.attributes.changedEvent += OnAccountChanged;
				account.materialEvent += OnMaterialEvent;
				account.competitionEvent += OnCompetitionEvent;
				account.marchEvent += OnMarchEvent;
				account.attentionEvent += OnAttentionEvent;
				account.missionEvent += OnMissionEvent;
				AddBuildingEvents();

				CheckAllMission();
			}

			if (last_current != null && current == null && switchEvent != null)
			{
				switchEvent();
			}
		}

		/// <summary>
		/// Only buildings present in buildingsClone right now get handlers. OnAccountChanged
		/// re-subscribes on key 10.
		/// </summary>
		void AddBuildingEvents()
		{
			foreach (var kv in account.buildingsClone)
			{
				// Every entry is assumed to be a ClientBuilding; the result of the as-cast is used
				// without a null check.
				var building = kv.Value as ClientBuilding;
				building.attributes.initializedEvent += OnBuildingInitialized;
				building.attributes.changedEvent += OnBuildingChanged;
			}
		}

		void RemoveBuildingEvents()
		{
			foreach (var kv in account.buildingsClone)
			{
				var building = kv.Value as ClientBuilding;
				building.attributes.initializedEvent -= OnBuildingInitialized;
				building.attributes.changedEvent -= OnBuildingChanged;
			}
		}

		//处理帐户属性变化事件
		void OnAccountChanged(Attributes attributes, byte key, object oldValue, object newValue)
		{
			// Remove-then-add leaves exactly one subscription per building, including for
			// buildings that were already subscribed.
			switch (key)
			{
				case 10:
				{
					RemoveBuildingEvents();
					AddBuildingEvents();
				}
				break;
			}
			// Any account attribute change re-evaluates every active mission, not just the ones
			// that depend on it.
			CheckAllMission();
		}

		//处理武将添加或移除的事件
		void OnAccountHeroChanged(elnovik.Account account, elnovik.Hero hero, bool add)
		{
			CheckAllMission();
		}

		//处理材料数量变化事件
		void OnMaterialEvent(ClientAccount account, string materialID, int oldNum, int newNum)
		{
			CheckAllMission();
		}

		//处理降服事件
		void OnCompetitionEvent(ClientAccount account, Competition oldValue)
		{
			CheckAllMission();
		}

		//处理行军事件
		void OnMarchEvent(ClientAccount account, elnovik.March march)
		{
			CheckAllMission();
		}

		//处理外交事件
		void OnAttentionEvent(ClientAccount account, System.Collections.Generic.List<uint> accounts, elnovik.OperationCode.S2CAttention operation, int param)
		{
			CheckAllMission();
		}

		//处理任务事件
		void OnMissionEvent(ClientAccount account, elnovik.Mission mission)
		{
			CheckAllMission();
		}

		//处理建筑初始化事件
		void OnBuildingInitialized(Attributes attributes, byte key, object oldValue, object newValue)
		{
			CheckAllMission();
		}

		//处理建筑改变事件
		void OnBuildingChanged(Attributes attributes, byte key, object oldValue, object newValue)
		{
			CheckAllMission();
		}

		/// <summary>
		/// Raised only when the picked main mission reference changes, including a change to null.
		/// </summary>
		public delegate void SwitchEvent();
		public event SwitchEvent switchEvent;

		//重新挑选当前任务
		void ResetCurrentMission()
		{
			ClientMission new_current = PickActiveMainMission();
			if (current != new_current)
			{
				current = new_current;
				if (switchEvent != null)
				{
					switchEvent();
				}
			}
		}

		//挑选一个未完成的主线任务
		ClientMission PickActiveMainMission()
		{
			// Returns the first active main mission in the collection's enumeration order, or null
			// when none is active.
			foreach (var kv in account.missionTree.missions)
			{
				ClientMission mission = kv.Value as ClientMission;
				if(mission.state != elnovik.Mission.State.Active)
					continue;
				if(IsMainMission(mission))
					return mission;
			}
			
			return null;
		}
		
		//检查当前任务是否主线
		public bool IsMainMission(ClientMission mission)
		{
			// A mission is main only if it sits in this group and its whole chain passes the check
			// below.
			elnovik.MissionGroup group = account.missionTree.factions["Faction_Mission"].groups["Group_Mission"];
			if(mission.group != group)
				return false;
			// Walks back through prevMissions[0] and requires each predecessor to list the mission
			// as its nextMissions[0]. Example: in A→B→C, if A.nextMissions[0] is D, then neither B
			// nor C is main.
			if(mission.prevMissions.Count == 0)
				return true;
			ClientMission pmission = mission.prevMissions[0] as ClientMission;
			if(pmission.nextMissions[0] != mission)
				return false;
			
			return IsMainMission(pmission);
		}

		//检查所有任务完成情况
		void CheckAllMission()
		{
			// Only active missions are rechecked. Finished ones keep their last factorItems.
			foreach (var kv in account.missionTree.missions)
			{
				ClientMission mission = kv.Value as ClientMission;
				if (mission.state == elnovik.Mission.State.Active)
				{
					CheckMission(mission);
				}
			}

			//当当前任务空缺或已完成时，重置当前任务
			if (this.current == null || current.state == elnovik.Mission.State.Finished)
			{
				// An active current mission is kept even if another main mission becomes active. A
				// re-pick happens only when current is null or finished.
				ResetCurrentMission();
			}
		}

		//检查任务完成条件
		void CheckMission(ClientMission mission)
		{
			// The old list is kept for the change event, and each CheckMission_ method fills the
			// fresh list.
			var last_items = mission.factorItems;
			mission.factorItems = new System.Collections.Generic.List<ResFactorItem>();

			// For factors not handled below, finishReady keeps its previous value and factorItems
			// stays empty.
			bool finish_ready = mission.finishReady;

			switch(mission.record.completeFactor)
			{
			case elnovik.excel.Mission.CompleteFactor.WinStage:
				finish_ready = CheckMission_WinStage(mission);
				break;
			case elnovik.excel.Mission.CompleteFactor.HaveBuilding:
				finish_ready = CheckMission_HaveBuilding(mission);
				break;
			case elnovik.excel.Mission.CompleteFactor.ReachPolitics:
				finish_ready = CheckMission_ReachPolitics(mission);
				break;
			case elnovik.excel.Mission.CompleteFactor.ReachMilitary:
				finish_ready = CheckMission_ReachMilitary(mission);
				break;
			case elnovik.excel.Mission.CompleteFactor.ReachInfluence:
				finish_ready = CheckMission_ReachInfluence(mission);
				break;
			case elnovik.excel.Mission.CompleteFactor.ReachDiplomacy:
				finish_ready = CheckMission_ReachDiplomacy(mission);
				break;
			case elnovik.excel.Mission.CompleteFactor.HaveMaterial:
			// HaveReward shares the material check: params[0] names a reward pack and every item
			// in it must be held.
			case elnovik.excel.Mission.CompleteFactor.HaveReward:
				finish_ready = CheckMission_HaveMaterial(mission);
				break;
			case elnovik.excel.Mission.CompleteFactor.HaveHero:
				finish_ready = CheckMission_HaveHero(mission);
				break;
			case elnovik.excel.Mission.CompleteFactor.March:
				finish_ready = CheckMission_March(mission);
				break;
			case elnovik.excel.Mission.CompleteFactor.SpaceLand:
				finish_ready = CheckMission_SpaceLand(mission);
				break;
			case elnovik.excel.Mission.CompleteFactor.ExpectMission:
				finish_ready = CheckMission_ExpectMission(mission);
				break;
			case elnovik.excel.Mission.CompleteFactor.RandomWar:
				finish_ready = CheckMission_RandomWar(mission);
				break;
			case elnovik.excel.Mission.CompleteFactor.AssistTimes:
				finish_ready = CheckMission_AssistTimes(mission);
				break;
			case elnovik.excel.Mission.CompleteFactor.RobTimes:
				finish_ready = CheckMission_RobTimes(mission);
				break;
			case elnovik.excel.Mission.CompleteFactor.Equip:
				finish_ready = CheckMission_EquipTimes(mission);
				break;
			case elnovik.excel.Mission.CompleteFactor.Reap:
				finish_ready = CheckMission_ReapTimes(mission);
				break;
			default:
				break;
			}

			// The event is raised before finishReady is updated, so handlers still see the old
			// readiness.
			mission.RaiseFactorChangedEvent(last_items);
			mission.finishReady = finish_ready;
		}

		//检查通关一个关卡条件
		bool CheckMission_WinStage(ClientMission mission)
		{
			return false;	//客户端暂时不检查通关特定关卡任务
		}

		//检查拥有某个建筑条件
		bool CheckMission_HaveBuilding(ClientMission mission)
		{
			// params[0] is a building id and params[1] the minimum count as integer text.
			// Convert.ToInt32 returns 0 for null and throws on non-numeric text.
			string buildingID = mission.record.completeFactorParams[0];
			int min = System.Convert.ToInt32(mission.record.completeFactorParams[1]);
			int num = account.CountBuilding(buildingID);
			var factor_item = new ResFactorItem(ResFactorItem.Type.building, buildingID, 
			                                    min, num, 1f);
			mission.factorItems.Add(factor_item);
			return num >= min;
		}

		//检查达到繁荣度民心条件
		bool CheckMission_ReachPolitics(ClientMission mission)
		{
			// A threshold of zero or less skips its part and adds no factor item. If both are zero
			// the mission is ready with an empty list.
			bool finish = true;
			int minProsperity = System.Convert.ToInt32(mission.record.completeFactorParams[0]);
			int minLoyalty = System.Convert.ToInt32(mission.record.completeFactorParams[1]);
			if(minProsperity > 0)
			{
				var factor_item = new ResFactorItem(ResFactorItem.Type.prosperity, null, minProsperity, account.prosperity, 1f);
				mission.factorItems.Add(factor_item);
				finish = account.prosperity >= minProsperity && finish;
			}
			if(minLoyalty > 0)
			{
				var factor_item = new ResFactorItem(ResFactorItem.Type.loyalty, null, minLoyalty, account.loyalty, 1f);
				mission.factorItems.Add(factor_item);
				finish = account.loyalty >= minLoyalty && finish;
			}
			return finish;
		}
		
		//检查达到兵力武将条件
		bool CheckMission_ReachMilitary(ClientMission mission)
		{
			bool finish = true;
			int minHeroNum = System.Convert.ToInt32(mission.record.completeFactorParams[0]);
			int minSoldier = System.Convert.ToInt32(mission.record.completeFactorParams[1]);
			if(minHeroNum > 0)
			{
				int heroNum = 0;
				foreach(var kv in account.heroesClone)
				{
					// Only heroes with starGrade of 0 or more are counted.
					if(kv.Value.starGrade >= 0)
					{
						heroNum++;
					}
				}
				var factor_item = new ResFactorItem(ResFactorItem.Type.heroNum, null, minHeroNum, heroNum, 1f);
				mission.factorItems.Add(factor_item);
				finish = heroNum >= minHeroNum && finish;
			}
			if(minSoldier > 0)
			{
				var factor_item = new ResFactorItem(ResFactorItem.Type.soldierNum, null, minSoldier, account.soldier, 1f);
				mission.factorItems.Add(factor_item);
				finish = account.soldier >= minSoldier && finish;
			}
			return finish;
		}
		
		//检查达到影响力条件
		bool CheckMission_ReachInfluence(ClientMission mission)
		{
			bool finish = true;
			int minBuilding = System.Convert.ToInt32(mission.record.completeFactorParams[0]);
			int minLevel = System.Convert.ToInt32(mission.record.completeFactorParams[1]);
			if(minBuilding > 0)
			{
				int num = 0;
				foreach(var kv in account.buildingsClone)
				{
					// spaceID buildings are counted by the SpaceLand check instead.
					if(kv.Value.excelID != Building.spaceID)	//排除飞船
					{
						num ++;
					}
				}
				var factor_item = new ResFactorItem(ResFactorItem.Type.buildingNum, null, minBuilding, num, 1f);
				mission.factorItems.Add(factor_item);
				finish = num >= minBuilding && finish;
			}
			if(minLevel > 0)
			{
				int sum_lv = 0;
				foreach(var kv in account.buildingsClone)
				{
					if(kv.Value.excelID != Building.spaceID)	//排除飞船
					{
						// The total is a sum of template levels; buildings at levels 3, 2 and 1
						// give 6.
						sum_lv += kv.Value.template.level;
					}
				}
				var factor_item = new ResFactorItem(ResFactorItem.Type.buildingLevelSum, null, minLevel, sum_lv, 1f);
				mission.factorItems.Add(factor_item);
				finish = sum_lv >= minLevel && finish;
			}
			return finish;
		}
		
		//检查达到外交条件
		bool CheckMission_ReachDiplomacy(ClientMission mission)
		{
			bool finish = true;
			int minAttention = System.Convert.ToInt32(mission.record.completeFactorParams[0]);
			int minFriend = System.Convert.ToInt32(mission.record.completeFactorParams[1]);
			if(minAttention > 0)
			{
				var factor_item = new ResFactorItem(ResFactorItem.Type.attention, null, minAttention, account.attentionsClone.Count, 1f);
				mission.factorItems.Add(factor_item);
				finish = account.attentionsClone.Count >= minAttention && finish;
			}
			if(minFriend > 0)
			{
				var factor_item = new ResFactorItem(ResFactorItem.Type.friend, null, minFriend, account.friendNum, 1f);
				mission.factorItems.Add(factor_item);
				finish = account.friendNum >= minFriend && finish;
			}
			return finish;
		}

		bool CheckMission_HaveMaterial(ClientMission mission)
		{			
			string rewardPack = mission.record.completeFactorParams[0];
			// Parse clears factorItems before filling it. A null chanceList lists every item up to
			// maxItems.
			PackageHelper.Instance.Parse(rewardPack, mission.factorItems, null);

			//是否达到条件
			foreach(var item in mission.factorItems)
			{
				// Ready only when holdNum is at least num for every item. An empty pack counts as
				// ready.
				if(item.num > item.holdNum)
					return false;
			}
			return true;
		}

		//检查拥有武将条件
		bool CheckMission_HaveHero(ClientMission mission)
		{
			bool finish = true;
			// Each non-null param is a hero id and gets its own factor item: 1 if owned with
			// starGrade of 0 or more, otherwise 0.
			foreach(string heroID in mission.record.completeFactorParams)
			{
				if(heroID == null)
					continue;
				var hero = account.FindHero(heroID) as ClientHero;
				bool exist = (hero != null && hero.starGrade >= 0);
				if(!exist)
					finish = false;
				var factor_item = new ResFactorItem(ResFactorItem.Type.hero, heroID, 1, exist ? 1 : 0, 1f);
				mission.factorItems.Add(factor_item);
			}
			return finish;
		}
		
		//检查完成行军
		bool CheckMission_March(ClientMission mission)
		{
			elnovik.March march = account.FindMarchByMission(mission.id);
			int CDTime = System.Convert.ToInt32(mission.record.completeFactorParams[0]);
			// With no march for this mission, time is the value in params[0], so readiness then
			// depends only on that value being 0 or less.
			int time = march == null ? CDTime : (int)march.leftTime;
			// The factor item shows 0/0 once time has run out and 1/0 while it has not.
			var factor_item = (time <= 0) 
				? new ResFactorItem(ResFactorItem.Type.march, mission.id, 0, 0, 1f)
				: new ResFactorItem(ResFactorItem.Type.march, mission.id, 1, 0, 1f);
			mission.factorItems.Add(factor_item);
			return time <= 0;
		}

		//检查收服星球条件
		bool CheckMission_SpaceLand(ClientMission mission)
		{
			int minSpaceLand = System.Convert.ToInt32(mission.record.completeFactorParams[0]);
			int num = 0;
			foreach(var kv in account.buildingsClone)
			{
				if(kv.Value.excelID == Building.spaceID)
				{
					num++;
				}
			}
			var factor_item = new ResFactorItem(ResFactorItem.Type.spaceLand, null, minSpaceLand, num, 1f);
			mission.factorItems.Add(factor_item);
			return num >= minSpaceLand;
		}
		
		//检查完成了其他任务条件
		bool CheckMission_ExpectMission(ClientMission mission)
		{
			bool finish = true;
			foreach(string missionID in mission.record.completeFactorParams)
			{
				if(missionID == null)
					continue;
				var factor_item = new ResFactorItem(ResFactorItem.Type.mission, missionID, 0, 0, 1f);
				mission.factorItems.Add(factor_item);
				// Each non-null id is looked up in missionTree.missions. Items carry 0/0, so only
				// the id is meaningful for display.
				finish = finish && (account.missionTree.missions[missionID].state == elnovik.Mission.State.Finished);
			}
			return finish;
		}
		
		//检查诸侯讨伐胜场条件
		bool CheckMission_RandomWar(ClientMission mission)
		{
			int minPoint = System.Convert.ToInt32(mission.record.completeFactorParams[0]);
			var factor_item = new ResFactorItem(ResFactorItem.Type.randomWar, null, minPoint, account.competition.win, 1f);
			mission.factorItems.Add(factor_item);
			return account.competition.win >= minPoint;
		}
		
		//检查助阵次数条件
		bool CheckMission_AssistTimes(ClientMission mission)
		{			
			int num = account.assistTimes;
			
			int minNum = System.Convert.ToInt32(mission.record.completeFactorParams[0]);
			var factor_item = new ResFactorItem(ResFactorItem.Type.AssistTimes, null, minNum, num, 1f);
			mission.factorItems.Add(factor_item);
			return num >= minNum;
		}
		
		//检查掠夺次数条件
		bool CheckMission_RobTimes(ClientMission mission)
		{			
			int num = account.RobTimes;
			
			int minNum = 0;
			// If params[0] is missing or unparsable, the threshold falls back to 0.
			try{
			string minNumStr = mission.record.completeFactorParams[0];
			minNum = System.Convert.ToInt32(minNumStr);
			}
			catch(System.Exception){
				
			}
			var factor_item = new ResFactorItem(ResFactorItem.Type.RobTimes, null, minNum, num, 1f);
			mission.factorItems.Add(factor_item);
			return num >= minNum;
		}
		
		//检查装备武将次数条件
		bool CheckMission_EquipTimes(ClientMission mission)
		{						
			int minNum = 0;
			try{
			string minNumStr = mission.record.completeFactorParams[0];
			minNum = System.Convert.ToInt32(minNumStr);
			}
			catch(System.Exception){
				
			}
			var factor_item = new ResFactorItem(ResFactorItem.Type.Equip, null, minNum, account.equipTimes, 1f);
			mission.factorItems.Add(factor_item);
			return account.equipTimes >= minNum;
		}
		
		//检查收获次数条件
		bool CheckMission_ReapTimes(ClientMission mission)
		{						
			int minNum = 0;
			try{
			string minNumStr = mission.record.completeFactorParams[0];
			minNum = System.Convert.ToInt32(minNumStr);
			}
			catch(System.Exception){
				
			}
			var factor_item = new ResFactorItem(ResFactorItem.Type.Reap, null, minNum, account.reapTimes, 1f);
			mission.factorItems.Add(factor_item);
			return account.reapTimes >= minNum;
		}
	}
}
