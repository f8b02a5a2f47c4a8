// Plain stand-in for the game server's city hall requests (not a rebuilt server): hall rank, levy, daily affairs, science and soldier
// research, prestige and camp. Each applies the request's direct effect, costs and yields from the tables the client reads, to the
// stored account and answers with the messages the client's handlers parse.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using elnovik;
using elnovik.excel;
using static elnovik.OperationCode;

namespace GameServer
{
	public partial class StoredAccount
	{
		/// <summary>
		/// When the levy's cool-down (timer SummonClear) ends.
		/// </summary>
		public DateTime levyCoolDownEnd;
		/// <summary>
		/// The level of each science researched, by science id.
		/// </summary>
		public readonly SortedDictionary<string, int> sciences = new SortedDictionary<string, int>(StringComparer.Ordinal);
		/// <summary>
		/// Today's affairs, by the slot (hero index) each was taken for, and the affair last offered and not yet taken.
		/// </summary>
		public readonly SortedDictionary<int, DayAffair> dayAffairs = new SortedDictionary<int, DayAffair>();
		public DayAffair offeredAffair;
	}

	/// <summary>
	/// The shared model's account over a stored account's attributes and materials, for the rules it holds (CheckPack).
	/// </summary>
	class HallAccount : Account
	{
		public HallAccount(StoredAccount stored)
			: base(stored.id)
		{
			attributes.Fill(stored.attributes);
			foreach (KeyValuePair<string, int> material in stored.materials)
			{
				_SetMaterial(material.Key, material.Value);
			}
		}

		protected override void Query(Dictionary<int, List<object>> dict)
		{
		}

		protected override void QueryFull()
		{
		}
	}

	public partial class Server
	{
		/// <summary>
		/// upRank(28) {Num:position}: the next rank of the centre table, when the level reaches the next row's levelNeed and money, food,
		/// wood, prosperity and loyalty reach the current row's values × calcParam UpRankParam[0]; money, food and wood are paid, and
		/// the next row's plots are given.
		/// </summary>
		[Request(C2S.upRank)]
		void UpRank(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			int rank = account.Value(Account.SyncKey.rank);
			CenterData row = _ExcelSet.Instance.centerData.Items[rank.ToString()];
			CenterData next;
			if (!_ExcelSet.Instance.centerData.Items.TryGetValue((rank + 1).ToString(), out next))
			{
				Log.WriteLine("upRank: rank {0} is the last", rank);
				return;
			}
			float param = _ExcelSet.Instance.calcParam.Items["UpRankParam"][0];
			int money = (int)(row.money * param), food = (int)(row.food * param), wood = (int)(row.wood * param);
			if (account.Value(Account.SyncKey.level) < next.levelNeed || account.Value(Account.SyncKey.money) < money
				|| account.Value(Account.SyncKey.food) < food || account.Value(Account.SyncKey.wood) < wood
				|| account.Value(Account.SyncKey.prosperity) < (int)(row.prosperityNeed * param)
				|| account.Value(Account.SyncKey.loyalty) < (int)(row.loyaltyNeed * param))
			{
				Log.WriteLine("upRank: the needs of rank {0} are not met", rank + 1);
				return;
			}
			account[Account.SyncKey.money] = account.Value(Account.SyncKey.money) - money;
			account[Account.SyncKey.food] = account.Value(Account.SyncKey.food) - food;
			account[Account.SyncKey.wood] = account.Value(Account.SyncKey.wood) - wood;
			account[Account.SyncKey.landNum] = Math.Max(account.Value(Account.SyncKey.landNum), next.landNum);
			account[Account.SyncKey.rank] = rank + 1;
			SendAttributes(peer, account, Account.SyncKey.money, Account.SyncKey.food, Account.SyncKey.wood, Account.SyncKey.landNum, Account.SyncKey.rank);
		}

		/// <summary>
		/// levy(46) {Force:0 normal, 1 forced, 3 clear the cool-down; ResType:0 money, 1 food}. A levy yields rank × LevyParam[0] +
		/// LevyParam[1] × prosperity (loyalty for food). A normal one uses one of the day's levies and starts the cool-down
		/// (levyTimesCd, timer SummonClear); a forced one uses a forced levy and costs (vip levy − forced levies left + 1) × rank gold;
		/// clearing the cool-down costs levyTimesDeposit gold.
		/// </summary>
		[Request(C2S.levy)]
		void Levy(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			int force = (int)parameters[(byte)ParameterCode.C2SAccount.Key.Force];
			int type = (int)parameters[(byte)ParameterCode.C2SAccount.Key.ResType];
			elnovik.xml.AccountParam config = elnovik.xml._XmlSet.Instance.accountParam;
			int rank = account.Value(Account.SyncKey.rank), deposit = account.Value(Account.SyncKey.deposit);
			float coolDown = (float)Math.Max(0, (account.levyCoolDownEnd - DateTime.Now).TotalSeconds);
			if (force == 3)
			{
				if (deposit < config.levyTimesDeposit)
				{
					Log.WriteLine("levy: not enough gold to clear the cool-down");
					return;
				}
				account[Account.SyncKey.deposit] = deposit - config.levyTimesDeposit;
				SetLevyCoolDown(peer, account, 0);
				SendAttributes(peer, account, Account.SyncKey.deposit);
				return;
			}
			if (rank < _ExcelSet.Instance.tutorKey.Items["levyRank"].level)
			{
				Log.WriteLine("levy: rank {0} is too low", rank);
				return;
			}
			if (force == 0)
			{
				if (account.Value(Account.SyncKey.levy) <= 0 || coolDown > 0)
				{
					Log.WriteLine("levy: no levy left or cooling down");
					return;
				}
				account[Account.SyncKey.levy] = account.Value(Account.SyncKey.levy) - 1;
				SetLevyCoolDown(peer, account, config.levyTimesCd);
			}
			else
			{
				int left = account.Value(Account.SyncKey.levyForce);
				int price = (_ExcelSet.Instance.vip.Items[account[Account.SyncKey.vip].ToString()].levy - left + 1) * rank;
				if (left <= 0 || deposit < price)
				{
					Log.WriteLine("levy: no forced levy left or not enough gold");
					return;
				}
				account[Account.SyncKey.levyForce] = left - 1;
				account[Account.SyncKey.deposit] = deposit - price;
			}
			CalcParam calc = _ExcelSet.Instance.calcParam.Items["LevyParam"];
			Account.SyncKey resource = type == 0 ? Account.SyncKey.money : Account.SyncKey.food;
			int basis = account.Value(type == 0 ? Account.SyncKey.prosperity : Account.SyncKey.loyalty);
			account[resource] = account.Value(resource) + (int)(rank * calc[0] + calc[1] * basis);
			SendAttributes(peer, account, resource, Account.SyncKey.levy, Account.SyncKey.levyForce, Account.SyncKey.deposit);
		}

		/// <summary>
		/// upPrestige(27): the next prestige level, when the account exp table has a row for it and the prestige exp reaches the current
		/// level's row, which is paid.
		/// </summary>
		[Request(C2S.upPrestige)]
		void UpPrestige(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			int level = account.Value(Account.SyncKey.prestigeLevel), exp = account.Value(Account.SyncKey.prestigeExp);
			AccountExp row;
			if (!_ExcelSet.Instance.accountExp.Items.TryGetValue(level.ToString(), out row) || !_ExcelSet.Instance.accountExp.Items.ContainsKey((level + 1).ToString())
				|| exp < row.prestigeExp)
			{
				Log.WriteLine("upPrestige: prestige level {0} is the last or its exp is not reached", level);
				return;
			}
			account[Account.SyncKey.prestigeExp] = exp - row.prestigeExp;
			account[Account.SyncKey.prestigeLevel] = level + 1;
			SendAttributes(peer, account, Account.SyncKey.prestigeExp, Account.SyncKey.prestigeLevel);
		}

		/// <summary>
		/// upgradeSoldierLevel(48) {} raises the soldier level below 4 with the science config's spend UpgradeSoldierLevelN (its material
		/// group and rank); {Type:science, Num:level} researches the science's next level, up to the table's level, when the rank, the
		/// required science and the material group are there. The material group is paid; a science is told with science(51).
		/// </summary>
		[Request(C2S.upgradeSoldierLevel)]
		void UpgradeSoldierLevel(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			HallAccount model = new HallAccount(account);
			object id;
			if (!parameters.TryGetValue((byte)ParameterCode.C2SAccount.Key.Type, out id))
			{
				elnovik.xml.Science.Param spend;
				if (model.soldierLevel >= 4 || !elnovik.xml._XmlSet.Instance.science.Spends.TryGetValue("UpgradeSoldierLevel" + (model.soldierLevel + 1), out spend)
					|| !model.CheckPack(spend.material) || model.rank < spend.rankLevel)
				{
					Log.WriteLine("upgradeSoldierLevel: soldier level {0} cannot go up", model.soldierLevel);
					return;
				}
				PayHallPack(peer, account, spend.material);
				account[Account.SyncKey.soldierLevel] = model.soldierLevel + 1;
				SendAttributes(peer, account, Account.SyncKey.soldierLevel);
				return;
			}
			elnovik.excel.Science science = _ExcelSet.Instance.science.Items[(string)id];
			int level;
			account.sciences.TryGetValue(science.id, out level);
			string required = cslib.ExcelItem.NullOrData(science.requiredScience);
			if (!model.CheckPack(science.requiredMaterialGroup) || model.rank < science.requiredRankLevel || level + 1 > science.level
				|| (required != null && !account.sciences.ContainsKey(required)))
			{
				Log.WriteLine("upgradeSoldierLevel: science {0} cannot go past level {1}", science.id, level);
				return;
			}
			PayHallPack(peer, account, science.requiredMaterialGroup);
			account.sciences[science.id] = level + 1;
			SendHallScience(peer, account, science.id);
		}

		/// <summary>
		/// Every science the account has researched, as science(51) messages.
		/// </summary>
		static void SendSciences(ServerPeer peer, StoredAccount account)
		{
			foreach (string id in account.sciences.Keys)
			{
				SendHallScience(peer, account, id);
			}
		}

		static void SendHallScience(ServerPeer peer, StoredAccount account, string id)
		{
			peer.Send((byte)S2C.science, new Dictionary<byte, object> {
				{ (byte)S2CScience.Account, (int)account.id }, { (byte)S2CScience.ScienceID, _ExcelSet.Instance.science.Items.Keys.ToList().IndexOf(id) + 1 },
				{ (byte)S2CScience.SHString, id }, { (byte)S2CScience.IntLevel, account.sciences[id] } });
		}

		/// <summary>
		/// Takes a material group's resources and its first maxItems materials (the leading hero's for the default hero material), as
		/// CheckPack counts them.
		/// </summary>
		void PayHallPack(ServerPeer peer, StoredAccount account, string packID)
		{
			TakePack(peer, account, packID);
			account[Account.SyncKey.prestigeExp] = account.Value(Account.SyncKey.prestigeExp) - _ExcelSet.Instance.materialGroup.Items[packID].prestigeExp;
			SendAttributes(peer, account, Account.SyncKey.prestigeExp);
		}

		/// <summary>
		/// queryAffair(38) {0:slot, 1:hero}: while affairs are left today and the slot is free, the hero is sent (affaired) and brings an
		/// affair from its row of the affair hero table (the hero's affairRandom, as the hero window shows it): the type of a trait
		/// drawn by the row's innerRandom, a star in minRandom..maxRandom; queryAffair(41) {0:success, 1:hero, 2:type, 3:slot, 4:star},
		/// else {0:herobusy or timesout}.
		/// </summary>
		[Request(C2S.queryAffair)]
		void QueryAffair(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			int slot = (int)parameters[0];
			string heroID = (string)parameters[1];
			Dictionary<byte, object> hero;
			if (account.Value(Account.SyncKey.affairTimes) <= 0 || slot > 2 || account.dayAffairs.ContainsKey(slot))
			{
				peer.Send((byte)S2C.queryAffair, new Dictionary<byte, object> { { 0, (int)S2CAffair.timesout } });
				return;
			}
			if (!account.heroes.TryGetValue(heroID, out hero) || (int)hero[(byte)elnovik.Hero.SyncKey.affaired] == 1)
			{
				peer.Send((byte)S2C.queryAffair, new Dictionary<byte, object> { { 0, (int)S2CAffair.herobusy } });
				return;
			}
			AffairHero traits = _ExcelSet.Instance.affairHero.Items[_ExcelSet.Instance.hero.Items[heroID].affairRandom.ToString()];
			float draw = (float)random.NextDouble();
			int type = traits.innerRandom.Last(t => draw >= t.Value.min).Key;
			int star = random.Next(traits.minRandom, traits.maxRandom + 1);
			account.offeredAffair = new DayAffair { Account = (int)account.id, AffairDay = DateTime.Now.Date, HeroIndex = slot, HeroExcelID = heroID,
				AffairType = type, Star = star, CreateTime = DateTime.Now };
			SetHeroAffaired(peer, account, heroID, 1);
			peer.Send((byte)S2C.queryAffair, new Dictionary<byte, object> {
				{ 0, (int)S2CAffair.success }, { 1, heroID }, { 2, type }, { 3, slot }, { 4, star } });
		}

		/// <summary>
		/// queryAffairConfirm(44) {PLAYER_STRING:hero, PLAYER_INT1:type, PLAYER_INT2:slot, PLAYER_INT3:star}: the affair offered is taken
		/// for today; affair(43) tells it.
		/// </summary>
		[Request(C2S.queryAffairConfirm)]
		void QueryAffairConfirm(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			DayAffair offered = account.offeredAffair;
			if (offered == null || offered.HeroExcelID != (string)parameters[(byte)P.PLAYER_STRING] || offered.AffairType != (int)parameters[(byte)P.PLAYER_INT1]
				|| offered.HeroIndex != (int)parameters[(byte)P.PLAYER_INT2] || offered.Star != (int)parameters[(byte)P.PLAYER_INT3])
			{
				Log.WriteLine("queryAffairConfirm: no such affair was offered");
				return;
			}
			account.offeredAffair = null;
			offered.ID = account.dayAffairs.Count + 1;
			account.dayAffairs[offered.HeroIndex] = offered;
			peer.Send((byte)S2C.affair, new Dictionary<byte, object> {
				{ (byte)S2CAffair.AccountId, (int)account.id }, { (byte)S2CAffair.id, offered.ID }, { (byte)S2CAffair.account, offered.Account },
				{ (byte)S2CAffair.affairday, offered.AffairDay }, { (byte)S2CAffair.heroIndex, offered.HeroIndex },
				{ (byte)S2CAffair.heroExcelID, offered.HeroExcelID }, { (byte)S2CAffair.affairType, offered.AffairType },
				{ (byte)S2CAffair.star, offered.Star }, { (byte)S2CAffair.createtime, offered.CreateTime } });
		}

		/// <summary>
		/// freeHeroAffair(40) {PLAYER_STRING:heroes of today's affairs, by commas}: for busy heroes × calcParam RefreshHero[0] gold, every
		/// busy hero that is on none of those affairs is free again; freeHeroAffair(42).
		/// </summary>
		[Request(C2S.freeHeroAffair)]
		void FreeHeroAffair(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			List<string> busy = account.heroes.Where(h => (int)h.Value[(byte)elnovik.Hero.SyncKey.affaired] == 1).Select(h => h.Key).ToList();
			int cost = (int)(busy.Count * _ExcelSet.Instance.calcParam.Items["RefreshHero"][0]);
			if (account.Value(Account.SyncKey.deposit) < cost)
			{
				Log.WriteLine("freeHeroAffair: not enough gold");
				return;
			}
			account[Account.SyncKey.deposit] = account.Value(Account.SyncKey.deposit) - cost;
			SendAttributes(peer, account, Account.SyncKey.deposit);
			string[] kept = ((string)parameters[(byte)P.PLAYER_STRING]).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			foreach (string heroID in busy.Except(kept))
			{
				SetHeroAffaired(peer, account, heroID, 0);
			}
			peer.Send((byte)S2C.freeHeroAffair, new Dictionary<byte, object>());
		}

		/// <summary>
		/// executeAffair(39) {0:affair}: the affair's materialGroupUse is paid and its materialGroupBase given, one of today's affairs is
		/// used, and the heroes of today's affairs come back; affairClear(45).
		/// </summary>
		[Request(C2S.executeAffair)]
		void ExecuteAffair(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			Affair affair;
			if (account.dayAffairs.Count == 0 || account.Value(Account.SyncKey.affairTimes) <= 0
				|| !_ExcelSet.Instance.affair.Items.TryGetValue((string)parameters[0], out affair) || !new HallAccount(account).CheckPack(affair.materialGroupUse))
			{
				Log.WriteLine("executeAffair: no affair to execute or not enough to pay it");
				return;
			}
			PayHallPack(peer, account, affair.materialGroupUse);
			MaterialGroup gain = _ExcelSet.Instance.materialGroup.Items[affair.materialGroupBase];
			Dictionary<Account.SyncKey, int> gains = new Dictionary<Account.SyncKey, int> {
				{ Account.SyncKey.money, gain.money }, { Account.SyncKey.food, gain.food }, { Account.SyncKey.wood, gain.wood },
				{ Account.SyncKey.deposit, gain.deposit }, { Account.SyncKey.exp, gain.accountExp }, { Account.SyncKey.prestigeExp, gain.prestigeExp },
				{ Account.SyncKey.actionPower, gain.action }, { Account.SyncKey.loyalty, gain.loyalty }, { Account.SyncKey.prosperity, gain.prosperity },
				{ Account.SyncKey.affairTimes, -1 } };
			foreach (KeyValuePair<Account.SyncKey, int> g in gains)
			{
				account[g.Key] = account.Value(g.Key) + g.Value;
			}
			SendAttributes(peer, account, gains.Keys.ToArray());
			foreach (DayAffair done in account.dayAffairs.Values)
			{
				SetHeroAffaired(peer, account, done.HeroExcelID, 0);
			}
			account.dayAffairs.Clear();
			peer.Send((byte)S2C.affairClear, new Dictionary<byte, object> { { (byte)S2CAffair.AccountId, (int)account.id } });
		}

		/// <summary>
		/// executeFullAffair(43): once today's affairs are all used (affairTimes 0), the day's affairs are complete (affairTimes −1).
		/// </summary>
		[Request(C2S.executeFullAffair)]
		void ExecuteFullAffair(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			if (account.Value(Account.SyncKey.affairTimes) != 0)
			{
				Log.WriteLine("executeFullAffair: affairs are left today");
				return;
			}
			account[Account.SyncKey.affairTimes] = -1;
			SendAttributes(peer, account, Account.SyncKey.affairTimes);
		}

		void SetHeroAffaired(ServerPeer peer, StoredAccount account, string heroID, int affaired)
		{
			account.heroes[heroID][(byte)elnovik.Hero.SyncKey.affaired] = affaired;
			peer.Send((byte)S2C.hero, new Dictionary<byte, object> {
				{ (byte)elnovik.Hero.SyncKey.account, (int)account.id }, { (byte)elnovik.Hero.SyncKey.id, heroID }, { (byte)elnovik.Hero.SyncKey.affaired, affaired } });
		}

		void SetLevyCoolDown(ServerPeer peer, StoredAccount account, float seconds)
		{
			account.levyCoolDownEnd = DateTime.Now.AddSeconds(seconds);
			account.timers[TimerType.SummonClear] = seconds;
			peer.Send((byte)S2C.timer, new Dictionary<byte, object> {
				{ (byte)S2CTimer.Account, (int)account.id }, { (byte)S2CTimer.SystemId, TimerType.SummonClear }, { (byte)S2CTimer.Time, seconds } });
		}
	}
}
