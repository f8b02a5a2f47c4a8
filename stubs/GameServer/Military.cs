// Stand-in for the game server's military requests: missions (mission(10), missionOperate(11)), garrison (garrison(7)),
// campaign stages and sweeps. Each request's direct effect on the stored account; where a value is a game rule's outcome
// (a mission's factor, a reward pack, a troop's food) it is computed from the stored state with the shared model's tables.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using ExitGames.Client.Photon;
using elnovik;
using elnovik.excel;
using static elnovik.OperationCode;

namespace GameServer
{
	public partial class StoredAccount
	{
		/// <summary>
		/// Missions the account has progress in, by id: {rank (the bits of the stars won), fight count}; from the seed's
		/// mission elements.
		/// </summary>
		public readonly SortedDictionary<string, int[]> missions = new SortedDictionary<string, int[]>(StringComparer.Ordinal);
		/// <summary>
		/// Garrisons by key: {freeSoldier, masterPos} and the six slots' heroes and soldiers; from the seed's garrison elements
		/// (&lt;garrison key masterPos hero0 soldier0 .../&gt;). The one at encounterGarrisonID is made when missing.
		/// </summary>
		public readonly SortedDictionary<int, StoredGarrison> garrisons = new SortedDictionary<int, StoredGarrison>();
		/// <summary>
		/// The groups whose all-star reward was taken.
		/// </summary>
		public readonly HashSet<string> groupRewards = new HashSet<string>();
		bool militaryLoaded;

		/// <summary>
		/// Reads the seed's military elements once: &lt;mission id rank fight/&gt;.
		/// </summary>
		public void LoadMilitary()
		{
			if (militaryLoaded)
			{
				return;
			}
			militaryLoaded = true;
			foreach (XmlElement element in seed.Where(e => e.Name == "mission"))
			{
				missions[element.GetAttribute("id")] = new[] { Int(element.GetAttribute("rank")), Int(element.GetAttribute("fight")) };
			}
			foreach (XmlElement element in seed.Where(e => e.Name == "garrison"))
			{
				StoredGarrison garrison = new StoredGarrison { masterPos = Int(element.GetAttribute("masterPos")) };
				for (int i = 0; i < Garrison.maxHeroNum; i++)
				{
					garrison.heroes[i] = element.HasAttribute("hero" + i) ? element.GetAttribute("hero" + i) : null;
					garrison.soldiers[i] = element.HasAttribute("soldier" + i) ? Int(element.GetAttribute("soldier" + i)) : 0;
				}
				garrisons[Int(element.GetAttribute("key"))] = garrison;
			}
			int encounter = Convert.ToInt32(this[Account.SyncKey.encounterGarrisonID]);
			if (!garrisons.ContainsKey(encounter))
			{
				garrisons[encounter] = new StoredGarrison();
			}
		}

		public int[] Mission(string id)
		{
			int[] progress;
			if (!missions.TryGetValue(id, out progress))
			{
				missions[id] = progress = new int[2];
			}
			return progress;
		}
	}

	/// <summary>
	/// A garrison as the server keeps it: the soldiers not placed in a slot are the account's free soldiers.
	/// </summary>
	public class StoredGarrison
	{
		public int masterPos;
		public readonly string[] heroes = new string[Garrison.maxHeroNum];
		public readonly int[] soldiers = new int[Garrison.maxHeroNum];

		public int FreeSoldier(StoredAccount account)
		{
			return Math.Max(0, Convert.ToInt32(account[Account.SyncKey.soldier]) - soldiers.Sum());
		}
	}

	public partial class Server
	{
		/// <summary>
		/// mission(10) for each mission the account has progress in.
		/// </summary>
		void SendMissions(ServerPeer peer, StoredAccount account)
		{
			account.LoadMilitary();
			foreach (int key in account.garrisons.Keys)
			{
				SendGarrison(peer, account, key);
			}
			foreach (string id in account.missions.Keys)
			{
				SendMission(peer, account, id);
			}
		}

		void SendMission(ServerPeer peer, StoredAccount account, string id)
		{
			int[] progress = account.Mission(id);
			peer.Send((byte)S2C.mission, new Dictionary<byte, object> {
				{ (byte)S2CMission.Account, (int)account.id }, { (byte)S2CMission.Mission, id },
				{ (byte)S2CMission.Progress, progress[0] }, { (byte)S2CMission.Status, progress[1] } });
		}

		/// <summary>
		/// garrison(6) sync: {Account, Mode, Location, FreeSoldier, MasterPos, then each slot's hero and soldiers}.
		/// </summary>
		void SendGarrison(ServerPeer peer, StoredAccount account, int key)
		{
			StoredGarrison garrison = account.garrisons[key];
			Dictionary<byte, object> message = new Dictionary<byte, object> {
				{ (byte)S2CGarrison.Account, (int)account.id }, { (byte)S2CGarrison.Mode, (int)S2CGarrison.sync }, { (byte)S2CGarrison.Location, key },
				{ (byte)ParameterCode.S2CAccount.Key.FreeSoldier, garrison.FreeSoldier(account) },
				{ (byte)ParameterCode.S2CAccount.Key.SelfGarrisonSelfMasterPos, garrison.masterPos } };
			byte index = (byte)ParameterCode.S2CAccount.Key.SelfGarrisonPos;
			for (int i = 0; i < Garrison.maxHeroNum; i++)
			{
				message[index++] = garrison.heroes[i];
				message[index++] = garrison.soldiers[i];
			}
			peer.Send((byte)S2C.garrison, message);
		}

		/// <summary>
		/// garrison(7) Setup {1:key, 2:masterPos, 3..14: each slot's hero and soldiers}: the account's heroes in those slots, each
		/// with no more soldiers than the account has left; garrison(6) tells the client.
		/// </summary>
		[Request(C2S.garrison)]
		void SetupGarrison(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			account.LoadMilitary();
			if ((C2SGarrison)(int)parameters[0] != C2SGarrison.Setup)
			{
				Log.WriteLine("garrison(7) {0} not handled", (C2SGarrison)(int)parameters[0]);
				return;
			}
			int key = (int)parameters[1];
			StoredGarrison garrison = new StoredGarrison { masterPos = (int)parameters[2] };
			int left = Convert.ToInt32(account[Account.SyncKey.soldier]);
			for (int i = 0; i < elnovik.Garrison.maxHeroNum; i++)
			{
				string hero = (string)parameters[(byte)(3 + i * 2)];
				if (hero != null && account.heroes.ContainsKey(hero) && !garrison.heroes.Contains(hero))
				{
					garrison.heroes[i] = hero;
					garrison.soldiers[i] = Math.Min(left, (int)parameters[(byte)(4 + i * 2)]);
					left -= garrison.soldiers[i];
				}
			}
			account.garrisons[key] = garrison;
			SendGarrison(peer, account, key);
		}

		/// <summary>
		/// mission(10) {0:C2SMission, 1:mission, group or stage}.
		/// </summary>
		[Request(C2S.mission)]
		void Mission(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			account.LoadMilitary();
			switch ((C2SMission)(int)parameters[0])
			{
			case C2SMission.Operate:
				if (_ExcelSet.Instance.mission.Items[(string)parameters[1]].completeFactor == elnovik.excel.Mission.CompleteFactor.WinStage)
				{
					StartStage(peer, session, (string)parameters[1]);
				}
				else
				{
					OperateMission(peer, account, (string)parameters[1]);
				}
				break;
			case C2SMission.QuerySupply:
				FastSupply(peer, account);
				break;
			case C2SMission.QueryReward:
				GroupReward(peer, account, (string)parameters[1]);
				break;
			case C2SMission.Sweep:
				Sweep(peer, account, (string)parameters[1], false);
				break;
			case C2SMission.DepositSweep:
				Sweep(peer, account, (string)parameters[1], true);
				break;
			case C2SMission.FreeSweep:
				FreeSweep(peer, account, (string)parameters[1]);
				break;
			default:
				Log.WriteLine("mission(10) {0} not handled", (C2SMission)(int)parameters[0]);
				break;
			}
		}

		/// <summary>
		/// Operate on a mission whose factor the stored state meets claims it: its rank becomes 1, its reward pack is
		/// given, and missionOperate(11) Finish follows the mission's mission(10).
		/// </summary>
		void OperateMission(ServerPeer peer, StoredAccount account, string id)
		{
			elnovik.excel.Mission record = _ExcelSet.Instance.mission.Items[id];
			int[] progress = account.Mission(id);
			if (progress[0] > 0 || !FactorMet(account, record))
			{
				Log.WriteLine("mission {0}: not ready to claim", id);
				return;
			}
			progress[0] = 1;
			Give(peer, account, record.rewardPack, 1);
			SendMission(peer, account, id);
			peer.Send((byte)S2C.missionOperate, new Dictionary<byte, object> { { 0, (int)S2CMissionOperate.Finish } });
		}

		/// <summary>
		/// Operate on a stage (a WinStage mission) with the action power it costs and fights left: the action power is spent
		/// and the fight counted, march(7) sends the garrison there and the battle starts; a win adds its fight points to
		/// the mission's rank.
		/// </summary>
		void StartStage(ServerPeer peer, Session session, string id)
		{
			StoredAccount account = session.account;
			elnovik.excel.Mission record = _ExcelSet.Instance.mission.Items[id];
			Stage stage = _ExcelSet.Instance.stage.Items[record.completeFactorParams[0]];
			int[] progress = account.Mission(id);
			int key = Convert.ToInt32(account[Account.SyncKey.encounterGarrisonID]);
			int action = Convert.ToInt32(account[Account.SyncKey.actionPower]);
			if (action < stage.actionPower || progress[1] >= record.maxFightCount || account.garrisons[key].heroes.All(h => h == null))
			{
				Log.WriteLine("stage {0}: no action power, fights or garrison", id);
				return;
			}
			account[Account.SyncKey.actionPower] = action - stage.actionPower;
			peer.Send((byte)S2C.account, new Dictionary<byte, object> { { (byte)Account.SyncKey.id, (int)account.id },
				{ (byte)Account.SyncKey.actionPower, account[Account.SyncKey.actionPower] } });
			progress[1]++;
			SendMission(peer, account, id);
			peer.Send((byte)S2C.march, new Dictionary<byte, object> { { (byte)S2CMarch.Account, (int)account.id },
				{ (byte)S2CMarch.Location, key }, { (byte)S2CMarch.Page, id }, { (byte)S2CMarch.Time, 0f } });
			StartBattle(peer, session, record.completeFactorParams[0], (won, fightPoint) =>
			{
				progress[0] |= fightPoint;
				SendMission(peer, account, id);
			});
		}

		/// <summary>
		/// QuerySupply (the garrison window's fast supply) while fastSupplyTime is under the VIP's supply: each hero of the
		/// garrison at encounterGarrisonID gets the soldiers it leads (the model's Hero.soldierLead at its level), the account
		/// the soldiers that lacks, for FastSupply's deposit times the supplies so far squared.
		/// </summary>
		void FastSupply(ServerPeer peer, StoredAccount account)
		{
			int times = Convert.ToInt32(account[Account.SyncKey.fastSupplyTime]);
			int cost = (int)(_ExcelSet.Instance.calcParam.Items["FastSupply"][0] * Math.Pow(times, 2));
			int deposit = Convert.ToInt32(account[Account.SyncKey.deposit]);
			if (times >= _ExcelSet.Instance.vip.Items[account[Account.SyncKey.vip].ToString()].supply || deposit < cost)
			{
				Log.WriteLine("fast supply: none left or not enough deposit");
				return;
			}
			int key = Convert.ToInt32(account[Account.SyncKey.encounterGarrisonID]);
			StoredGarrison garrison = account.garrisons[key];
			Side side = new Side(account.id);
			for (int i = 0; i < elnovik.Garrison.maxHeroNum; i++)
			{
				if (garrison.heroes[i] != null)
				{
					garrison.soldiers[i] = (int)side.Add(garrison.heroes[i], Convert.ToInt32(account.heroes[garrison.heroes[i]][(byte)elnovik.Hero.SyncKey.level])).soldierLead;
				}
			}
			int soldier = Math.Max(Convert.ToInt32(account[Account.SyncKey.soldier]), garrison.soldiers.Sum());
			account[Account.SyncKey.soldier] = soldier;
			account[Account.SyncKey.deposit] = deposit - cost;
			account[Account.SyncKey.fastSupplyTime] = times + 1;
			peer.Send((byte)S2C.account, new Dictionary<byte, object> { { (byte)Account.SyncKey.id, (int)account.id },
				{ (byte)Account.SyncKey.soldier, soldier }, { (byte)Account.SyncKey.deposit, deposit - cost }, { (byte)Account.SyncKey.fastSupplyTime, times + 1 } });
			SendGarrison(peer, account, key);
		}

		/// <summary>
		/// QueryReward of a group whose every stage has all its stars (Mission.CalcRankStar): its reward pack, once.
		/// </summary>
		void GroupReward(ServerPeer peer, StoredAccount account, string groupID)
		{
			List<elnovik.excel.Mission> stages = _ExcelSet.Instance.mission.Items.Values.Where(m => m.group == groupID).ToList();
			if (account.groupRewards.Contains(groupID) || stages.Any(m => elnovik.Mission.CalcRankStar(account.Mission(m.id)[0]) < elnovik.Mission.FullStar))
			{
				Log.WriteLine("group {0}: reward taken or stars missing", groupID);
				return;
			}
			account.groupRewards.Add(groupID);
			Give(peer, account, _ExcelSet.Instance.missionGroup.Items[groupID].RewardItemID, 1);
		}

		/// <summary>
		/// Sweep of a group: one of the VIP's sweeps of the day, else one of the gold sweeps at SweepCostDeposit; a deposit sweep
		/// (UISweepWindowNew) is always one of those. It takes the group's need pack and gives its give pack; sweepFinish(58)
		/// (depositSweepFinish(68)) {0:group, then the roll of each item of the give pack}.
		/// </summary>
		void Sweep(ServerPeer peer, StoredAccount account, string groupID, bool deposit)
		{
			elnovik.excel.MissionGroup group = _ExcelSet.Instance.missionGroup.Items[groupID];
			string need = deposit ? group.DepositSweepNeedMaterialGroupID : group.SweepNeedMaterialGroupID;
			string give = deposit ? group.DepositSweepGiveMaterialGroupID : group.SweepGiveMaterialGroupID;
			int sweeps = Convert.ToInt32(account[Account.SyncKey.sweepCount]);
			int depositSweeps = Convert.ToInt32(account[Account.SyncKey.depositSweepCount]);
			int cost = Convert.ToInt32(account[Account.SyncKey.SweepCostDeposit]);
			bool free = !deposit && sweeps < _ExcelSet.Instance.vip.Items[account[Account.SyncKey.vip].ToString()].maxSweepCount;
			if (!Holds(account, _ExcelSet.Instance.materialGroup.Items[need], 1)
				|| (!free && (depositSweeps >= elnovik.xml._XmlSet.Instance.accountParam.maxDepositSweepCount || Convert.ToInt32(account[Account.SyncKey.deposit]) < cost)))
			{
				Log.WriteLine("sweep {0}: no food, action power or sweeps", groupID);
				return;
			}
			Dictionary<byte, object> counts = new Dictionary<byte, object> { { (byte)Account.SyncKey.id, (int)account.id } };
			if (free)
			{
				counts[(byte)Account.SyncKey.sweepCount] = account[Account.SyncKey.sweepCount] = sweeps + 1;
			}
			else
			{
				counts[(byte)Account.SyncKey.depositSweepCount] = account[Account.SyncKey.depositSweepCount] = depositSweeps + 1;
				counts[(byte)Account.SyncKey.deposit] = account[Account.SyncKey.deposit] = Convert.ToInt32(account[Account.SyncKey.deposit]) - cost;
			}
			peer.Send((byte)S2C.account, counts);
			Give(peer, account, need, -1);
			SweepFinish(peer, account, deposit ? S2C.depositSweepFinish : S2C.sweepFinish, groupID, give);
		}

		/// <summary>
		/// FreeSweep of a group: its give pack without need or count; freeSweepFinish(69).
		/// </summary>
		void FreeSweep(ServerPeer peer, StoredAccount account, string groupID)
		{
			SweepFinish(peer, account, S2C.freeSweepFinish, groupID, _ExcelSet.Instance.missionGroup.Items[groupID].SweepGiveMaterialGroupID);
		}

		void SweepFinish(ServerPeer peer, StoredAccount account, S2C code, string groupID, string give)
		{
			Dictionary<byte, object> message = new Dictionary<byte, object> { { 0, groupID } };
			List<float> rolls = new List<float>();
			for (int i = 0; i < _ExcelSet.Instance.materialGroup.Items[give].items.Count; i++)
			{
				rolls.Add((float)random.NextDouble());
				message[(byte)(i + 1)] = rolls[i];
			}
			Give(peer, account, give, 1, rolls);
			peer.Send((byte)code, message);
		}

		/// <summary>
		/// The mission's complete factor against the stored state, as the client's MissionHelper reads it.
		/// </summary>
		static bool FactorMet(StoredAccount account, elnovik.excel.Mission record)
		{
			IList<string> p = record.completeFactorParams;
			switch (record.completeFactor)
			{
			case elnovik.excel.Mission.CompleteFactor.HaveBuilding:
				return account.buildings.Values.Count(b => (string)b[2] == p[0]) >= Convert.ToInt32(p[1]);
			case elnovik.excel.Mission.CompleteFactor.HaveMaterial:
			case elnovik.excel.Mission.CompleteFactor.HaveReward:
				return Holds(account, _ExcelSet.Instance.materialGroup.Items[p[0]], 1);
			case elnovik.excel.Mission.CompleteFactor.HaveHero:
				return p.All(hero => account.heroes.ContainsKey(hero));
			case elnovik.excel.Mission.CompleteFactor.ExpectMission:
				return p.All(mission => account.Mission(mission)[0] > 0);
			case elnovik.excel.Mission.CompleteFactor.ReachMilitary:
				return account.heroes.Count >= Convert.ToInt32(p[0]) && Convert.ToInt32(account[Account.SyncKey.soldier]) >= Convert.ToInt32(p[1]);
			default:
				return false;
			}
		}

		// The account attribute each amount of a material group adds to.
		static readonly Dictionary<string, Account.SyncKey> groupAttributes = new Dictionary<string, Account.SyncKey> {
			{ "money", Account.SyncKey.money }, { "food", Account.SyncKey.food }, { "wood", Account.SyncKey.wood },
			{ "deposit", Account.SyncKey.deposit }, { "accountExp", Account.SyncKey.exp }, { "prestigeExp", Account.SyncKey.prestigeExp },
			{ "action", Account.SyncKey.actionPower }, { "loyalty", Account.SyncKey.loyalty }, { "prosperity", Account.SyncKey.prosperity },
			{ "token", Account.SyncKey.againstToken }, { "challengeTimes", Account.SyncKey.challengeTimes } };

		static int Amount(MaterialGroup group, string name)
		{
			return (int)typeof(MaterialGroup).GetProperty(name).GetValue(group);
		}

		/// <summary>
		/// Whether the account holds count times each amount and material of the group.
		/// </summary>
		static bool Holds(StoredAccount account, MaterialGroup group, int count)
		{
			foreach (KeyValuePair<string, Account.SyncKey> a in groupAttributes)
			{
				if (Convert.ToInt64(account[a.Value]) < (long)Amount(group, a.Key) * count)
				{
					return false;
				}
			}
			int held;
			return group.items.All(item => account.materials.TryGetValue(item.material, out held) && held >= item.num * count);
		}

		/// <summary>
		/// Adds count times the material group (a negative count takes it) to the account and tells the client: account(2)
		/// with the changed attributes, material(…) for each material. An item drops when its roll (given, else made here) is
		/// under its chance.
		/// </summary>
		void Give(ServerPeer peer, StoredAccount account, string pack, int count, List<float> rolls = null)
		{
			if (string.IsNullOrEmpty(pack))
			{
				return;
			}
			MaterialGroup group = _ExcelSet.Instance.materialGroup.Items[pack];
			Dictionary<byte, object> changed = new Dictionary<byte, object> { { (byte)Account.SyncKey.id, (int)account.id } };
			foreach (KeyValuePair<string, Account.SyncKey> a in groupAttributes)
			{
				int amount = Amount(group, a.Key) * count;
				if (amount != 0)
				{
					object old = account[a.Value];
					changed[(byte)a.Value] = account[a.Value] = Convert.ChangeType(Convert.ToInt64(old) + amount, old.GetType(), CultureInfo.InvariantCulture);
				}
			}
			peer.Send((byte)S2C.account, changed);
			for (int i = 0; i < group.items.Count; i++)
			{
				MaterialGroup.Item item = group.items[i];
				if (count < 0 || (rolls != null ? rolls[i] : random.NextDouble()) < item.chance)
				{
					GiveMaterial(peer, account, item.material, item.num * count);
				}
			}
		}
	}
}
