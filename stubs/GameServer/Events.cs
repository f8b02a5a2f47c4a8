// Stand-in for the game server's events (sign-in, treasure hunt, activeness, top-up and level rewards, extra deposit,
// luck star, activation keys, invite codes): each event's claimed state per account, and the direct effect of a claim
// from the tables and configs. No payment is ever made: the paid totals are only what the seed sets.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using ExitGames.Client.Photon;
using LitJson;
using elnovik;
using elnovik.excel;
using static elnovik.OperationCode;

namespace GameServer
{
	public partial class StoredAccount
	{
		/// <summary>
		/// The day the account last signed in (dailysignin).
		/// </summary>
		public DateTime lastSignIn;
		/// <summary>
		/// The levels whose level reward the account has claimed.
		/// </summary>
		public readonly List<int> levelRewarded = new List<int>();
		/// <summary>
		/// The top-up amounts whose top-up reward the account has claimed.
		/// </summary>
		public readonly List<int> payRewarded = new List<int>();
		/// <summary>
		/// Today's count of each daily behaviour type (seed: behavior type, count), the types whose free hero star is
		/// taken, and the activeness rewards (by id) claimed.
		/// </summary>
		public Dictionary<int, int> behaviors;
		public readonly List<int> behaviorStars = new List<int>();
		public readonly List<int> behaviorRewarded = new List<int>();
		/// <summary>
		/// The luck star slot a spin stopped at, paid when the wheel has stopped; 0 when none.
		/// </summary>
		public int slotPending;
		/// <summary>
		/// The accounts that signed up with this account's invite code (seed: invitee account, level), the invite rewards claimed (one
		/// decimal digit per position, 1 when claimed), and whether this account used a code at sign-up.
		/// </summary>
		public List<uint> invitees;
		public int inviteRewarded;
		public bool usedInviteCode;
	}

	public partial class Server
	{
		/// <summary>
		/// Sends the values the event changed, then gives what the material group gives (GiveMaterialGroup).
		/// </summary>
		void GiveEventPack(ServerPeer peer, StoredAccount account, string packID, params Account.SyncKey[] alsoChanged)
		{
			if (alsoChanged.Length > 0)
			{
				SendAttributes(peer, account, alsoChanged);
			}
			GiveMaterialGroup(peer, account, _ExcelSet.Instance.materialGroup.Items[packID]);
			Log.WriteLine("Account {0} gets {1}", account.id, packID);
		}

		/// <summary>
		/// dailysignin(34) {}: signs the account in for today, once a day (a new entry, unclaimed, in the signDays
		/// list); answers account(2) {signDays} and dailysignin(38) {0:signDays}.
		/// </summary>
		[Request(C2S.dailysignin)]
		void DailySignIn(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			List<DailySignIn> days = JsonMapper.ToObject<List<DailySignIn>>((string)account[Account.SyncKey.signDays] ?? "[]");
			if (account.lastSignIn != DateTime.Today)
			{
				account.lastSignIn = DateTime.Today;
				days.Add(new DailySignIn { id = days.Count + 1 });
				account[Account.SyncKey.signDays] = SignDaysJson(days);
			}
			SendAttributes(peer, account, Account.SyncKey.signDays);
			peer.Send((byte)S2C.dailysignin, new Dictionary<byte, object> { { 0, account[Account.SyncKey.signDays] } });
		}

		/// <summary>
		/// rewarddaily(35) {0:id}: claims a signed day's reward once: the daily reward row of that day (its position).
		/// </summary>
		[Request(C2S.rewarddaily)]
		void RewardDaily(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			List<DailySignIn> days = JsonMapper.ToObject<List<DailySignIn>>((string)account[Account.SyncKey.signDays] ?? "[]");
			int index = days.FindIndex(d => d.id == (int)parameters[0] && d.reward == 0);
			DailyReward row = index < 0 ? null : _ExcelSet.Instance.dailyReward.Items.Values.FirstOrDefault(r => r.signDays == index + 1);
			if (row == null)
			{
				return;
			}
			days[index].reward = 1;
			account[Account.SyncKey.signDays] = SignDaysJson(days);
			GiveEventPack(peer, account, row.materialGroup, Account.SyncKey.signDays);
		}

		/// <summary>
		/// activationkey(33) {0:code}: a key of the account's seed (activationKey code, pack) gives its material group once;
		/// activationkey(36) {0:text} says what came of it.
		/// </summary>
		[Request(C2S.activationkey)]
		void ActivationKey(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			XmlElement key = account.seed.FirstOrDefault(e => e.Name == "activationKey" && e.GetAttribute("code") == (string)parameters[0]);
			string text;
			if (key == null)
			{
				text = "This key is not valid";
			}
			else if (key.GetAttribute("used") == "true")
			{
				text = "This key has been used";
			}
			else
			{
				key.SetAttribute("used", "true");
				GiveEventPack(peer, account, key.GetAttribute("pack"));
				text = "The key is redeemed: its reward is yours";
			}
			peer.Send((byte)S2C.activationkey, new Dictionary<byte, object> { { 0, text } });
		}

		/// <summary>
		/// GetPayRewardShow(83) {}: GetPayRewardShow(66) {0:the claimed top-up tiers (their amounts) as csv, 1:paidActive}: the top-up
		/// rewards are an event (ActivityConfig's PayReward), reached while the first-charge tab that holds them shows (paid 0).
		/// </summary>
		[Request(C2S.GetPayRewardShow)]
		void GetPayRewardShow(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			peer.Send((byte)S2C.GetPayRewardShow, new Dictionary<byte, object> {
				{ 0, string.Join(",", session.account.payRewarded) }, { 1, session.account[Account.SyncKey.paidActive] } });
		}

		/// <summary>
		/// GetPayReward(85) {0:amount}: the top-up tier of that amount, once the event's paid total reaches it, gives its group once.
		/// </summary>
		[Request(C2S.GetPayReward)]
		void GetPayReward(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			int amount = (int)parameters[0];
			PayReward row = _ExcelSet.Instance.payReward.Items.Values.FirstOrDefault(r => r.paymoney == amount);
			if (row != null && (int)account[Account.SyncKey.paidActive] >= amount && !account.payRewarded.Contains(amount))
			{
				account.payRewarded.Add(amount);
				GiveEventPack(peer, account, row.materialGroup);
			}
			GetPayRewardShow(peer, session, parameters);
		}

		/// <summary>
		/// GetLevelRewardShow(82) {}: GetLevelRewardShow(65) {0:the claimed levels as csv, 1:level}.
		/// </summary>
		[Request(C2S.GetLevelRewardShow)]
		void GetLevelRewardShow(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			peer.Send((byte)S2C.GetLevelRewardShow, new Dictionary<byte, object> {
				{ 0, string.Join(",", session.account.levelRewarded) }, { 1, session.account[Account.SyncKey.level] } });
		}

		/// <summary>
		/// GetLevelReward(84) {0:level}: the level reward of that level, once the lord's level reaches it, gives its group once.
		/// </summary>
		[Request(C2S.GetLevelReward)]
		void GetLevelReward(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			int level = (int)parameters[0];
			LevelReward row = _ExcelSet.Instance.levelReward.Items.Values.FirstOrDefault(r => r.level == level);
			if (row != null && (int)account[Account.SyncKey.level] >= level && !account.levelRewarded.Contains(level))
			{
				account.levelRewarded.Add(level);
				GiveEventPack(peer, account, row.materialGroup);
			}
			GetLevelRewardShow(peer, session, parameters);
		}

		/// <summary>
		/// queryBehavior(54) {}: responseBehavior(54) {1:types, 2:counts, 3:reward ids, 4:claimed (0/1), 5:types, 6:stars taken (0/1)},
		/// each a csv list, one entry per daily behaviour row and per activeness reward.
		/// </summary>
		[Request(C2S.queryBehavior)]
		void QueryBehavior(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			List<int> types = _ExcelSet.Instance.dailyBehavior.Items.Values.Select(b => b.behaviorType).ToList();
			IList<elnovik.xml.BehaviorReward.Reward> rewards = elnovik.xml._XmlSet.Instance.behaviorReward.rewards;
			peer.Send((byte)S2C.responseBehavior, new Dictionary<byte, object> {
				{ 1, string.Join(",", types) }, { 2, string.Join(",", types.Select(t => BehaviorCount(account, t))) },
				{ 3, string.Join(",", rewards.Select(r => r.id)) }, { 4, string.Join(",", rewards.Select(r => account.behaviorRewarded.Contains(r.id) ? 1 : 0)) },
				{ 5, string.Join(",", types) }, { 6, string.Join(",", types.Select(t => account.behaviorStars.Contains(t) ? 1 : 0)) } });
		}

		/// <summary>
		/// queryBehaviorReward(55) {Index:"i"}: the i-th activeness reward, once today's score (each behaviour's score times its
		/// count, up to its max) reaches it, gives the package of the lord's rank once.
		/// </summary>
		[Request(C2S.queryBehaviorReward)]
		void QueryBehaviorReward(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			elnovik.xml.BehaviorReward.Reward reward = elnovik.xml._XmlSet.Instance.behaviorReward.rewards[Convert.ToInt32(parameters[(byte)ParameterCode.C2SBehavior.Key.Index])];
			int score = _ExcelSet.Instance.dailyBehavior.Items.Values.Sum(b => b.score * Math.Min(BehaviorCount(account, b.behaviorType), b.max));
			int rank = (int)account[Account.SyncKey.compositeRank];
			elnovik.xml.BehaviorReward.RewardPackage package = reward.rewardPackages.FirstOrDefault(p => p.min <= rank && p.max >= rank);
			if (score >= reward.max && package != null && !account.behaviorRewarded.Contains(reward.id))
			{
				account.behaviorRewarded.Add(reward.id);
				GiveEventPack(peer, account, package.package);
			}
			QueryBehavior(peer, session, parameters);
		}

		/// <summary>
		/// requestFreeHeroStar(57) {Num:type}: a behaviour done its full count today has its free star taken, once.
		/// </summary>
		[Request(C2S.requestFreeHeroStar)]
		void RequestFreeHeroStar(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			int type = (int)parameters[(byte)ParameterCode.C2SHero.Key.Num];
			DailyBehavior row = _ExcelSet.Instance.dailyBehavior.Items.Values.FirstOrDefault(b => b.behaviorType == type);
			if (row != null && BehaviorCount(account, type) >= row.max && !account.behaviorStars.Contains(type))
			{
				account.behaviorStars.Add(type);
			}
			QueryBehavior(peer, session, parameters);
		}

		static int BehaviorCount(StoredAccount account, int type)
		{
			if (account.behaviors == null)
			{
				account.behaviors = account.seed.Where(e => e.Name == "behavior").ToDictionary(e => Convert.ToInt32(e.GetAttribute("type")), e => Convert.ToInt32(e.GetAttribute("count")));
			}
			int count;
			account.behaviors.TryGetValue(type, out count);
			return count;
		}

		/// <summary>
		/// DailyMission(53) {ID:query}: the day's treasure hunt (dailyMissionID, dailyMissionState) in account(2); {ID:beginMission}
		/// begins it; {ID:reward, Num:id}: with the first item of each required group held, each group checked alone as the hunt's
		/// window does (two groups of one item ask for it once), they are handed in and the base and mission rewards given, once.
		/// </summary>
		[Request(C2S.DailyMission)]
		void DailyMission(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			int id = (int)account[Account.SyncKey.dailyMissionID];
			switch ((C2SDailyMission)Convert.ToInt32(parameters[(byte)ParameterCode.C2SDailyMission.Key.ID]))
			{
			case C2SDailyMission.beginMission:
				account[Account.SyncKey.dailyMissionState] = (int)elnovik.DailyMission.MissionState.Begining;
				break;
			case C2SDailyMission.reward:
				elnovik.excel.DailyMission mission = _ExcelSet.Instance.dailyMission.Items[id.ToString()];
				List<MaterialGroup.Item> required = mission.requiredItems.Select(r => _ExcelSet.Instance.materialGroup.Items[r].items[0]).ToList();
				int held;
				if (Convert.ToInt32(parameters[(byte)ParameterCode.C2SDailyMission.Key.Num]) != id
					|| (int)account[Account.SyncKey.dailyMissionState] == (int)elnovik.DailyMission.MissionState.Reward
					|| required.Any(r => !account.materials.TryGetValue(r.material, out held) || held < r.num))
				{
					Log.WriteLine("Account {0} cannot complete the treasure hunt {1}", account.id, id);
					return;
				}
				foreach (IGrouping<string, MaterialGroup.Item> item in required.GroupBy(r => r.material))
				{
					Take(peer, account, item.Key, item.Max(r => r.num));
				}
				account[Account.SyncKey.dailyMissionState] = (int)elnovik.DailyMission.MissionState.Reward;
				GiveEventPack(peer, account, mission.rewardBase);
				GiveEventPack(peer, account, mission.rewardMission);
				break;
			}
			SendAttributes(peer, account, Account.SyncKey.dailyMissionID, Account.SyncKey.dailyMissionState);
		}

		/// <summary>
		/// moreDepositBuy(73) {}: while the offer lasts and the account holds its spend in deposit, it pays the spend and gets the
		/// offer's days (moreDeposit), today's claim among them.
		/// </summary>
		[Request(C2S.moreDepositBuy)]
		void MoreDepositBuy(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			elnovik.xml.ActivityConfig.DepositMore offer = elnovik.xml._XmlSet.Instance.activityConfig.depositMore;
			if (DateTime.Now < offer.beginTime || DateTime.Now > offer.endTime || (int)account[Account.SyncKey.deposit] < offer.spend
				|| (int)account[Account.SyncKey.moreDeposit] > 0)
			{
				Log.WriteLine("Account {0} cannot buy the extra deposit offer", account.id);
				return;
			}
			account[Account.SyncKey.deposit] = (int)account[Account.SyncKey.deposit] - offer.spend;
			account[Account.SyncKey.moreDeposit] = offer.times;
			account[Account.SyncKey.moreDepositToday] = 1;
			SendAttributes(peer, account, Account.SyncKey.deposit, Account.SyncKey.moreDeposit, Account.SyncKey.moreDepositToday);
		}

		/// <summary>
		/// moreDepositGet(74) {}: today's claim of a bought offer: spend times percent in deposit, one day less to come.
		/// </summary>
		[Request(C2S.moreDepositGet)]
		void MoreDepositGet(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			elnovik.xml.ActivityConfig.DepositMore offer = elnovik.xml._XmlSet.Instance.activityConfig.depositMore;
			if ((int)account[Account.SyncKey.moreDeposit] <= 0 || (int)account[Account.SyncKey.moreDepositToday] <= 0)
			{
				Log.WriteLine("Account {0} has no extra deposit to claim today", account.id);
				return;
			}
			account[Account.SyncKey.deposit] = (int)account[Account.SyncKey.deposit] + (int)(offer.spend * offer.percent);
			account[Account.SyncKey.moreDeposit] = (int)account[Account.SyncKey.moreDeposit] - 1;
			account[Account.SyncKey.moreDepositToday] = 0;
			SendAttributes(peer, account, Account.SyncKey.deposit, Account.SyncKey.moreDeposit, Account.SyncKey.moreDepositToday);
		}

		/// <summary>
		/// ContinusLoginDayNum(78) {}: ContinusLoginDayNum(62) {0:the days logged in a row (seed: loginDays count)}.
		/// </summary>
		[Request(C2S.ContinusLoginDayNum)]
		void ContinusLoginDayNum(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			peer.Send((byte)S2C.ContinusLoginDayNum, new Dictionary<byte, object> { { 0, LoginDays(session.account) } });
		}

		/// <summary>
		/// BuySlotMachineCount(75) {}: one more spin for its cost in deposit, up to the buy limit.
		/// </summary>
		[Request(C2S.BuySlotMachineCount)]
		void BuySlotMachineCount(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			elnovik.xml.AccountParam param = elnovik.xml._XmlSet.Instance.accountParam;
			if ((int)account[Account.SyncKey.deposit] < param.SlotMachineBuyOneCountCost || (int)account[Account.SyncKey.slotMachineBuyCount] >= param.SlotMachineBuyMaxCount)
			{
				Log.WriteLine("Account {0} cannot buy a spin", account.id);
				return;
			}
			account[Account.SyncKey.deposit] = (int)account[Account.SyncKey.deposit] - param.SlotMachineBuyOneCountCost;
			account[Account.SyncKey.slotMachineBuyCount] = (int)account[Account.SyncKey.slotMachineBuyCount] + 1;
			SendAttributes(peer, account, Account.SyncKey.deposit, Account.SyncKey.slotMachineBuyCount);
		}

		/// <summary>
		/// SlotMachineStart(76) {}: with a spin left (the free spins of the login days, plus those bought, less those played),
		/// one is played and a slot of the slot machine table picked: SlotMachineEnd(61) {0:slot}.
		/// </summary>
		[Request(C2S.SlotMachineStart)]
		void SlotMachineStart(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			int played = (int)account[Account.SyncKey.slotMachineCount];
			if (new Rules(account.id).SlotMachineCount(LoginDays(account)) + (int)account[Account.SyncKey.slotMachineBuyCount] - played <= 0 || account.slotPending != 0)
			{
				Log.WriteLine("Account {0} has no spin left", account.id);
				return;
			}
			List<string> slots = _ExcelSet.Instance.slotMachine.Items.Keys.ToList();
			account.slotPending = Convert.ToInt32(slots[random.Next(slots.Count)]);
			account[Account.SyncKey.slotMachineCount] = played + 1;
			SendAttributes(peer, account, Account.SyncKey.slotMachineCount);
			peer.Send((byte)S2C.SlotMachineEnd, new Dictionary<byte, object> { { 0, account.slotPending } });
		}

		/// <summary>
		/// SlotMachineEnd(77) {}: the wheel has stopped; the slot's material group is given.
		/// </summary>
		[Request(C2S.SlotMachineEnd)]
		void SlotMachineEnd(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			if (account.slotPending != 0)
			{
				string pack = _ExcelSet.Instance.slotMachine.Items[account.slotPending.ToString()].MaterialGroupID;
				account.slotPending = 0;
				GiveEventPack(peer, account, pack);
			}
		}

		static int LoginDays(StoredAccount account)
		{
			XmlElement days = account.seed.FirstOrDefault(e => e.Name == "loginDays");
			return days == null ? 1 : Convert.ToInt32(days.GetAttribute("count"));
		}

		// The shared model's account rules that need no stored state.
		class Rules : Account
		{
			public Rules(uint id) : base(id) { }

			protected override void Query(Dictionary<int, List<object>> dict) { }
		}

		/// <summary>
		/// GetAccountInviteCode(79) {0:device}: GetAccountInviteCode(63) {0:the account's invite code, 1:the rewards claimed,
		/// 2:the invitees at the config's level, 3:the invitees}.
		/// </summary>
		[Request(C2S.GetAccountInviteCode)]
		void GetAccountInviteCode(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			peer.Send((byte)S2C.GetAccountInviteCode, new Dictionary<byte, object> {
				{ 0, InviteCode(account) }, { 1, account.inviteRewarded }, { 2, InviteesAtLevel(account) }, { 3, Invitees(account).Count } });
		}

		/// <summary>
		/// GetInviteReword(81) {Num:position}: the position's reward, once as many invitees as it requires are at the config's
		/// level, is given once.
		/// </summary>
		[Request(C2S.GetInviteReword)]
		void GetInviteReword(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			elnovik.xml.AccountParam.InviteCodeReward config = elnovik.xml._XmlSet.Instance.accountParam.invitecodeconfig;
			int position = (int)parameters[(byte)ParameterCode.C2ACInvite.Key.Num];
			int digit = (int)Math.Pow(10, position - 1);
			elnovik.xml.AccountParam.InviteCodeReward.Position reward;
			if (config.dicPosition.TryGetValue(position, out reward) && InviteesAtLevel(account) >= reward.requirecount && account.inviteRewarded / digit % 10 == 0)
			{
				account.inviteRewarded += digit;
				GiveEventPack(peer, account, reward.materialgroupid);
			}
			GetAccountInviteCode(peer, session, parameters);
		}

		/// <summary>
		/// UseInviteCode(80) {Type:code, Num:device}: at sign-up, the new account names the code of the account that invited it;
		/// UseInviteCode(64) {0:"1" no such code, "2" the inviter's own device, "3" a code already used, else "0"}. A code
		/// accepted counts the new account for the inviter and gives it the config's use reward.
		/// </summary>
		[Request(C2S.UseInviteCode)]
		void UseInviteCode(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			string device = (string)parameters[(byte)ParameterCode.C2ACInvite.Key.Num];
			StoredAccount inviter = accounts.Values.FirstOrDefault(a => InviteCode(a) == (string)parameters[(byte)ParameterCode.C2ACInvite.Key.Type]);
			string result = inviter == null ? "1" : inviter.device == device ? "2"
				: accounts.Values.Any(a => a.device == device && a.usedInviteCode) ? "3" : "0";
			if (result == "0")
			{
				account.usedInviteCode = true;
				Invitees(inviter).Add(account.id);
				string use = elnovik.xml._XmlSet.Instance.accountParam.invitecodeconfig.usematerialgroupid;
				if (!string.IsNullOrEmpty(use))
				{
					GiveEventPack(peer, account, use);
				}
			}
			peer.Send((byte)S2C.UseInviteCode, new Dictionary<byte, object> { { 0, result } });
		}

		// The account's invite code: its id in letters and digits.
		static string InviteCode(StoredAccount account)
		{
			return "INV" + account.id.ToString("D5");
		}

		static List<uint> Invitees(StoredAccount account)
		{
			if (account.invitees == null)
			{
				account.invitees = account.seed.Where(e => e.Name == "invitee").Select(e => Convert.ToUInt32(e.GetAttribute("account"))).ToList();
			}
			return account.invitees;
		}

		// The invitees at the config's level: by their stored level, or for one this server does not hold, the level the seed gives.
		int InviteesAtLevel(StoredAccount account)
		{
			return Invitees(account).Count(id =>
			{
				StoredAccount invitee = FindAccount(id);
				XmlElement seen = account.seed.FirstOrDefault(e => e.Name == "invitee" && e.GetAttribute("account") == id.ToString());
				int level = invitee != null ? (int)invitee[Account.SyncKey.level] : seen != null ? Convert.ToInt32(seen.GetAttribute("level")) : 0;
				return level >= elnovik.xml._XmlSet.Instance.accountParam.invitecodeconfig.level;
			});
		}

		/// <summary>
		/// queryRmbReward(49) {Num:reward id, Last:choice}: a top-up hero tier of the running event, once the paid total of the
		/// event reaches it, gives the chosen one of its heroes, once (payrewarded lists the tiers claimed); rmbRewardComplete(48)
		/// {0:hero}.
		/// </summary>
		[Request(C2S.queryRmbReward)]
		void QueryRmbReward(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			int id = (int)parameters[(byte)ParameterCode.C2SAccount.Key.Num];
			List<string> claimed = ((string)account[Account.SyncKey.payrewarded] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
			IList<elnovik.xml.RmbReward.Reward> rewards = elnovik.xml._XmlSet.Instance.rmbReward.rewards;
			elnovik.xml.RmbReward.Reward reward = rewards == null ? null : rewards.FirstOrDefault(r => r.id == id);
			if (reward == null || (int)account[Account.SyncKey.paidActive] < reward.min || claimed.Contains(id.ToString()))
			{
				Log.WriteLine("Account {0} cannot claim the top-up hero {1}", account.id, id);
				return;
			}
			string heroID = reward.heros[(int)parameters[(byte)ParameterCode.C2SAccount.Key.Last]];
			claimed.Add(id.ToString());
			account[Account.SyncKey.payrewarded] = string.Join(",", claimed);
			if (!account.heroes.ContainsKey(heroID))
			{
				Dictionary<byte, object> hero = new Dictionary<byte, object>();
				for (elnovik.Hero.SyncKey key = elnovik.Hero.SyncKey.Start; key < elnovik.Hero.SyncKey.Count; key++)
				{
					hero[(byte)key] = 0;
				}
				hero[(byte)elnovik.Hero.SyncKey.level] = 1;
				account.heroes[heroID] = hero;
				Dictionary<byte, object> message = new Dictionary<byte, object>(hero);
				message[(byte)elnovik.Hero.SyncKey.account] = (int)account.id;
				message[(byte)elnovik.Hero.SyncKey.id] = heroID;
				peer.Send((byte)S2C.hero, message);
			}
			SendAttributes(peer, account, Account.SyncKey.payrewarded, Account.SyncKey.paidActive);
			peer.Send((byte)S2C.rmbRewardComplete, new Dictionary<byte, object> { { 0, heroID } });
		}

		static string SignDaysJson(List<DailySignIn> days)
		{
			return JsonMapper.ToJson(days.Select(d => new Dictionary<string, int> { { "id", d.id }, { "reward", d.reward } }).ToList());
		}
	}
}
