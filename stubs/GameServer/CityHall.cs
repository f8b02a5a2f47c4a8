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
	}

	public partial class Server
	{
		/// <summary>
		/// The changed attributes of the account, in an account(2) message.
		/// </summary>
		static void SendHallAttributes(ServerPeer peer, StoredAccount account, params Account.SyncKey[] keys)
		{
			Dictionary<byte, object> values = new Dictionary<byte, object> { { (byte)Account.SyncKey.id, (int)account.id } };
			foreach (Account.SyncKey key in keys)
			{
				values[(byte)key] = account[key];
			}
			peer.Send((byte)S2C.account, values);
		}

		/// <summary>
		/// The tables and configs these requests read, loaded by the client's own loaders unless a client in this process has loaded them.
		/// </summary>
		static void HallTables()
		{
			if (_ExcelSet.Instance == null)
			{
				new ExcelSet().Setup();
				new XmlSet().Setup();
			}
		}

		static int HallInt(StoredAccount account, Account.SyncKey key)
		{
			return Convert.ToInt32(account[key]);
		}

		/// <summary>
		/// upRank(28) {Num:position}: the next rank of the centre table, when the level reaches the next row's levelNeed and money, food,
		/// wood, prosperity and loyalty reach the current row's values × calcParam UpRankParam[0]; money, food and wood are paid, and
		/// the next row's plots are given.
		/// </summary>
		[Request(C2S.upRank)]
		void UpRank(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			HallTables();
			StoredAccount account = session.account;
			int rank = HallInt(account, Account.SyncKey.rank);
			CenterData row = _ExcelSet.Instance.centerData.Items[rank.ToString()];
			CenterData next;
			if (!_ExcelSet.Instance.centerData.Items.TryGetValue((rank + 1).ToString(), out next))
			{
				Log.WriteLine("upRank: rank {0} is the last", rank);
				return;
			}
			float param = _ExcelSet.Instance.calcParam.Items["UpRankParam"][0];
			int money = (int)(row.money * param), food = (int)(row.food * param), wood = (int)(row.wood * param);
			if (HallInt(account, Account.SyncKey.level) < next.levelNeed || HallInt(account, Account.SyncKey.money) < money
				|| HallInt(account, Account.SyncKey.food) < food || HallInt(account, Account.SyncKey.wood) < wood
				|| HallInt(account, Account.SyncKey.prosperity) < (int)(row.prosperityNeed * param)
				|| HallInt(account, Account.SyncKey.loyalty) < (int)(row.loyaltyNeed * param))
			{
				Log.WriteLine("upRank: the needs of rank {0} are not met", rank + 1);
				return;
			}
			account[Account.SyncKey.money] = HallInt(account, Account.SyncKey.money) - money;
			account[Account.SyncKey.food] = HallInt(account, Account.SyncKey.food) - food;
			account[Account.SyncKey.wood] = HallInt(account, Account.SyncKey.wood) - wood;
			account[Account.SyncKey.landNum] = Math.Max(HallInt(account, Account.SyncKey.landNum), next.landNum);
			account[Account.SyncKey.rank] = rank + 1;
			SendHallAttributes(peer, account, Account.SyncKey.money, Account.SyncKey.food, Account.SyncKey.wood, Account.SyncKey.landNum, Account.SyncKey.rank);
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
			HallTables();
			StoredAccount account = session.account;
			int force = (int)parameters[(byte)ParameterCode.C2SAccount.Key.Force];
			int type = (int)parameters[(byte)ParameterCode.C2SAccount.Key.ResType];
			elnovik.xml.AccountParam config = elnovik.xml._XmlSet.Instance.accountParam;
			int rank = HallInt(account, Account.SyncKey.rank), deposit = HallInt(account, Account.SyncKey.deposit);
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
				SendHallAttributes(peer, account, Account.SyncKey.deposit);
				return;
			}
			if (rank < _ExcelSet.Instance.tutorKey.Items["levyRank"].level)
			{
				Log.WriteLine("levy: rank {0} is too low", rank);
				return;
			}
			if (force == 0)
			{
				if (HallInt(account, Account.SyncKey.levy) <= 0 || coolDown > 0)
				{
					Log.WriteLine("levy: no levy left or cooling down");
					return;
				}
				account[Account.SyncKey.levy] = HallInt(account, Account.SyncKey.levy) - 1;
				SetLevyCoolDown(peer, account, config.levyTimesCd);
			}
			else
			{
				int left = HallInt(account, Account.SyncKey.levyForce);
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
			int basis = HallInt(account, type == 0 ? Account.SyncKey.prosperity : Account.SyncKey.loyalty);
			account[resource] = HallInt(account, resource) + (int)(rank * calc[0] + calc[1] * basis);
			SendHallAttributes(peer, account, resource, Account.SyncKey.levy, Account.SyncKey.levyForce, Account.SyncKey.deposit);
		}

		/// <summary>
		/// upPrestige(27): the next prestige level, when the account exp table has a row for it and the prestige exp reaches the current
		/// level's row, which is paid.
		/// </summary>
		[Request(C2S.upPrestige)]
		void UpPrestige(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			HallTables();
			StoredAccount account = session.account;
			int level = HallInt(account, Account.SyncKey.prestigeLevel), exp = HallInt(account, Account.SyncKey.prestigeExp);
			AccountExp row;
			if (!_ExcelSet.Instance.accountExp.Items.TryGetValue(level.ToString(), out row) || !_ExcelSet.Instance.accountExp.Items.ContainsKey((level + 1).ToString())
				|| exp < row.prestigeExp)
			{
				Log.WriteLine("upPrestige: prestige level {0} is the last or its exp is not reached", level);
				return;
			}
			account[Account.SyncKey.prestigeExp] = exp - row.prestigeExp;
			account[Account.SyncKey.prestigeLevel] = level + 1;
			SendHallAttributes(peer, account, Account.SyncKey.prestigeExp, Account.SyncKey.prestigeLevel);
		}

		/// <summary>
		/// selectCamp(26) {Type:camp}: the camp, only while the account has none; selectCamp(31) {HeroID} has the leading hero introduce
		/// itself.
		/// </summary>
		[Request(C2S.selectCamp)]
		void SelectCamp(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			int camp = (int)parameters[(byte)ParameterCode.C2SAccount.Key.Type];
			if (HallInt(account, Account.SyncKey.camp) != (int)Account.CampKey.None || camp == (int)Account.CampKey.None)
			{
				Log.WriteLine("selectCamp: the camp is chosen already or none is chosen");
				return;
			}
			account[Account.SyncKey.camp] = camp;
			SendHallAttributes(peer, account, Account.SyncKey.camp);
			peer.Send((byte)S2C.selectCamp, new Dictionary<byte, object> { { (byte)S2CSelectCamp.HeroID, account[Account.SyncKey.leadingRole] } });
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
