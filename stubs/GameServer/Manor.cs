// Stand-in for the game server's manor: building(2) and its sub-codes applied to the stored buildings with the building, product
// and config tables, each change answered with building(4), account(2) and the harvest message of the building's type; a
// construction or production ends when its time has passed (a clock checks the logged-in accounts' buildings).
using System;
using System.Collections.Generic;

using ExitGames.Client.Photon;
using elnovik;
using Product = elnovik.excel.Product;
using Template = elnovik.excel.Building;
using _ExcelSet = elnovik.excel._ExcelSet;
using elnovik.xml;
using static elnovik.OperationCode;

namespace GameServer
{
	public partial class StoredAccount
	{
		/// <summary>
		/// When each building's current state (BUILD, WORK, ESTABLISHED) ends, by position.
		/// </summary>
		public readonly Dictionary<int, DateTime> stateEnds = new Dictionary<int, DateTime>();

		/// <summary>
		/// The building at a position; a plot below landNum that the seed left out is an empty one.
		/// </summary>
		public Dictionary<byte, object> Building(int position)
		{
			Dictionary<byte, object> building;
			if (!buildings.TryGetValue(position, out building))
			{
				buildings[position] = building = NewBuilding();
				building[2] = elnovik.Building.spaceID;
			}
			return building;
		}

		public void Add(Account.SyncKey key, int amount)
		{
			attributes[(byte)key] = (int)attributes[(byte)key] + amount;
		}
	}

	public partial class Server
	{
		System.Threading.Timer manorClock;
		/// <summary>
		/// The harvest messages of the request or clock tick under way, sent after its building(4)s (SendHarvests): a building(4)
		/// of the selected building deselects it, which would close the chat the harvest message opens.
		/// </summary>
		readonly List<Action> harvests = new List<Action>();

		// Building attribute keys (BuildingAttributes).
		const byte excelKey = 2, stateKey = 3, timeKey = 4, productKey = 5, heroKey = 7;

		/// <summary>
		/// building(2) {0:position, 1:sub-code, ...}.
		/// </summary>
		[Request(C2S.building)]
		void BuildingRequest(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			if (account == null)
			{
				return;
			}
			if (manorClock == null)
			{
				manorClock = new System.Threading.Timer(_ => ManorClock(), null, 250, 250);
			}
			EndStates(peer, account);
			if (session.visiting != null)
			{
				Assist(peer, session, (int)parameters[0], (C2SBuilding)(int)parameters[1]);
				SendHarvests();
				return;
			}
			int position = (int)parameters[0];
			Dictionary<byte, object> building = account.Building(position);
			Template template = _ExcelSet.Instance.building.Items[(string)building[excelKey]];
			ManorParam.Global manor = _XmlSet.Instance.manorParam.global;
			C2SBuilding sub = (C2SBuilding)(int)parameters[1];
			switch (sub)
			{
			case C2SBuilding.Build:
				Construct(peer, account, position, (string)parameters[2], template.type == elnovik.Building.Type.WALL);
				break;
			case C2SBuilding.Upgrade:
				Construct(peer, account, position, (string)parameters[2], template.levelupBuildings[0] == (string)parameters[2]);
				break;
			case C2SBuilding.Combine:
				int target = (int)parameters[2];
				if (Construct(peer, account, position, template.levelupBuildings[0], (string)account.Building(target)[excelKey] == template.levelupBuildings[1]))
				{
					Clear(account, target);
					SendBuilding(peer, account, target);
				}
				break;
			case C2SBuilding.ChangePosition:
				int to = (int)parameters[2];
				if (!string.IsNullOrEmpty(manor.buildingMoveItem))
				{
					account.materials[manor.buildingMoveItem] = account.materials.GetValueOrDefault(manor.buildingMoveItem) - 1;
					SendMaterial(peer, account, manor.buildingMoveItem);
				}
				account.buildings[position] = account.Building(to);
				account.buildings[to] = building;
				DateTime end;
				bool ends = account.stateEnds.Remove(position, out end);
				DateTime otherEnd;
				if (account.stateEnds.Remove(to, out otherEnd))
				{
					account.stateEnds[position] = otherEnd;
				}
				if (ends)
				{
					account.stateEnds[to] = end;
				}
				SendBuilding(peer, account, to);
				break;
			case C2SBuilding.Sell:
				// The refund the sell window shows: the build cost at the config's depreciation. No table or attribute gives a sale's deposit.
				account.Add(Account.SyncKey.money, (int)(template.buildMoney * manor.depreciation));
				account.Add(Account.SyncKey.wood, (int)(template.buildWood * manor.depreciation));
				Clear(account, position);
				SendAttributes(peer, account, Account.SyncKey.money, Account.SyncKey.wood);
				break;
			case C2SBuilding.Produce:
				if ((elnovik.Building.State)(int)building[stateKey] == elnovik.Building.State.HARVEST)
				{
					Collect(peer, account, position);
				}
				// A building at work or under construction goes on with it.
				if ((elnovik.Building.State)(int)building[stateKey] != elnovik.Building.State.READY)
				{
					break;
				}
				Work(peer, account, position, elnovik.Building.State.WORK, (string)parameters[2], (string)parameters[3], Account.SyncKey.money);
				break;
			case C2SBuilding.ChangeState:
				Work(peer, account, position, (elnovik.Building.State)(int)parameters[2], (string)parameters[3], (string)parameters[4], Account.SyncKey.food);
				break;
			case C2SBuilding.DraftSolider:
				Product draft = _ExcelSet.Instance.product.Items[(string)parameters[2]];
				account.Add(Account.SyncKey.money, -draft.price);
				SendAttributes(peer, account, Account.SyncKey.money);
				Gain(peer, account, template.type, draft, (string)parameters[3], (string)parameters[2]);
				break;
			case C2SBuilding.Harvest:
				if ((elnovik.Building.State)(int)building[stateKey] == elnovik.Building.State.HARVEST)
				{
					Collect(peer, account, position);
				}
				else if (template.type == elnovik.Building.Type.BARREN_LAND)
				{
					// Weeds cleared leave an empty plot.
					Clear(account, position);
				}
				break;
			case C2SBuilding.Water:
				// Watered barren land under construction is ready now (the castle's Water stands where its speed-up would).
				if ((elnovik.Building.State)(int)building[stateKey] == elnovik.Building.State.BUILD)
				{
					account.stateEnds[position] = DateTime.Now;
					EndStates(peer, account);
				}
				break;
			case C2SBuilding.Speedup:
				SpeedUp(peer, account, position, (SpeedUpBy)(int)parameters[2], (int)parameters[3], manor);
				break;
			default:
				Log.WriteLine("Building request {0} is not kept by this stand-in: no answer", sub);
				SendHarvests();
				return;
			}
			SendBuilding(peer, account, position);
			SendHarvests();
		}

		void SendHarvests()
		{
			harvests.ForEach(send => send());
			harvests.Clear();
		}

		/// <summary>
		/// Puts the building id at the position, under construction for its build time, its money and wood taken; false when allowed is false.
		/// </summary>
		bool Construct(ServerPeer peer, StoredAccount account, int position, string id, bool allowed)
		{
			if (!allowed)
			{
				return false;
			}
			Template template = _ExcelSet.Instance.building.Items[id];
			account.Add(Account.SyncKey.money, -template.buildMoney);
			account.Add(Account.SyncKey.wood, -template.buildWood);
			Clear(account, position);
			Dictionary<byte, object> building = account.buildings[position];
			building[excelKey] = id;
			building[stateKey] = (int)elnovik.Building.State.BUILD;
			account.stateEnds[position] = DateTime.Now.AddSeconds(template.buildTime);
			SendAttributes(peer, account, Account.SyncKey.money, Account.SyncKey.wood);
			return true;
		}

		/// <summary>
		/// The position holds an empty plot, ready.
		/// </summary>
		static void Clear(StoredAccount account, int position)
		{
			account.buildings.Remove(position);
			account.stateEnds.Remove(position);
			account.Building(position);
		}

		/// <summary>
		/// Starts the product with the hero (or none) for the product's time, its price paid in the given resource.
		/// </summary>
		void Work(ServerPeer peer, StoredAccount account, int position, elnovik.Building.State state, string productId, string hero, Account.SyncKey payment)
		{
			Product product = _ExcelSet.Instance.product.Items[productId];
			account.Add(payment, -product.price);
			Dictionary<byte, object> building = account.Building(position);
			building[stateKey] = (int)state;
			building[productKey] = productId;
			building[heroKey] = string.IsNullOrEmpty(hero) ? null : hero;
			account.stateEnds[position] = DateTime.Now.AddSeconds(product.time);
			SendAttributes(peer, account, payment);
		}

		/// <summary>
		/// Deposit finishes the state now, at the deposit the speed-up window asks (the config's rate per second left, at least 1);
		/// an item of that level takes one off and its config time off the state.
		/// </summary>
		void SpeedUp(ServerPeer peer, StoredAccount account, int position, SpeedUpBy by, int level, ManorParam.Global manor)
		{
			DateTime end;
			if (!account.stateEnds.TryGetValue(position, out end))
			{
				return;
			}
			if (by == SpeedUpBy.staticVal)
			{
				account.Add(Account.SyncKey.deposit, -Math.Max(1, (int)(_XmlSet.Instance.summonHero.speedupDepositParam * (float)(end - DateTime.Now).TotalSeconds)));
				account.stateEnds[position] = DateTime.Now;
				SendAttributes(peer, account, Account.SyncKey.deposit);
			}
			else
			{
				string item = level == 1 ? manor.speedupItemLv1 : level == 2 ? manor.speedupItemLv2 : manor.speedupItemLv3;
				string time = level == 1 ? manor.speedupItemLv1Time : level == 2 ? manor.speedupItemLv2Time : manor.speedupItemLv3Time;
				account.materials[item] = account.materials.GetValueOrDefault(item) - 1;
				account.stateEnds[position] = end.AddSeconds(-Convert.ToDouble(time, System.Globalization.CultureInfo.InvariantCulture));
				SendMaterial(peer, account, item);
			}
			EndStates(peer, account);
		}

		/// <summary>
		/// The finished product goes to the account; the building is ready again and its hero free.
		/// </summary>
		void Collect(ServerPeer peer, StoredAccount account, int position)
		{
			Dictionary<byte, object> building = account.Building(position);
			string productId = (string)building[productKey];
			Gain(peer, account, _ExcelSet.Instance.building.Items[(string)building[excelKey]].type, _ExcelSet.Instance.product.Items[productId],
				(string)building[heroKey], productId);
			building[stateKey] = (int)elnovik.Building.State.READY;
			building[productKey] = null;
			building[heroKey] = null;
		}

		/// <summary>
		/// A product's output added to the resource of its type (an item for the others), and the harvest message of the building's
		/// type (after the building(4)s: SendHarvests), spoken by the hero who worked (the leading hero when none). Soldiers gain the
		/// stored hero's share as the recruit window reckons it: output x (power x the HeroOperate parameter).
		/// </summary>
		void Gain(ServerPeer peer, StoredAccount account, elnovik.Building.Type type, Product product, string hero, string productId)
		{
			int count = product.output;
			if (product.type == ProductType.Soldier && !string.IsNullOrEmpty(hero))
			{
				float charming = Model(account).FindHero(hero).power * _ExcelSet.Instance.calcParam.Items["HeroOperate"][1];
				count += (int)(product.output * charming);
			}
			Account.SyncKey key = product.type == ProductType.Food ? Account.SyncKey.food : product.type == ProductType.Wood ? Account.SyncKey.wood
				: product.type == ProductType.Tax ? Account.SyncKey.money : Account.SyncKey.soldier;
			if (product.type == ProductType.Food || product.type == ProductType.Wood || product.type == ProductType.Tax || product.type == ProductType.Soldier)
			{
				account.Add(key, count);
				SendAttributes(peer, account, key);
				if (product.type == ProductType.Food)
				{
					// supplies(16) {0:the product's item, 1:whether the food reached the store of the hall's rank}.
					int store = _ExcelSet.Instance.centerData.Items[account[Account.SyncKey.rank].ToString()].food;
					peer.Send((byte)S2C.supplies, new Dictionary<byte, object> { { 0, product.item }, { 1, (int)account[Account.SyncKey.food] >= store } });
				}
			}
			else
			{
				account.materials[product.item] = account.materials.GetValueOrDefault(product.item) + count;
				SendMaterial(peer, account, product.item);
			}
			Dictionary<byte, object> message = new Dictionary<byte, object> {
				{ 0, count }, { 1, string.IsNullOrEmpty(hero) ? (string)account[Account.SyncKey.leadingRole] : hero }, { 3, productId } };
			switch (type)
			{
			case elnovik.Building.Type.FARM:
			case elnovik.Building.Type.FARMLAND:
			case elnovik.Building.Type.PLANTATION:
			case elnovik.Building.Type.ORCHARD:
			case elnovik.Building.Type.PASTURE:
			case elnovik.Building.Type.WOOD_FARM:
			case elnovik.Building.Type.TREE_NURSERY:
			case elnovik.Building.Type.PRODUCT_FOOD:
				harvests.Add(() => peer.Send((byte)S2C.plantHavest, message));
				break;
			case elnovik.Building.Type.Castle:
			case elnovik.Building.Type.CAMP:
			case elnovik.Building.Type.BARRACKS:
			case elnovik.Building.Type.PRODUCT_UNIT:
			case elnovik.Building.Type.UNIT_FORBIDDEN_CITY:
				harvests.Add(() => peer.Send((byte)S2C.addsoldier, message));
				break;
			case elnovik.Building.Type.ORDNANCE:
				harvests.Add(() => peer.Send((byte)S2C.orandanceHavest, message));
				break;
			default:
				harvests.Add(() => peer.Send((byte)S2C.factoryHavest, message));
				break;
			}
		}

		/// <summary>
		/// Ends each state whose time has passed: a construction is ready; a production waits to be collected where the client collects it
		/// by a click (product and resource buildings, tavern, arena, camp), else it is collected now.
		/// </summary>
		void EndStates(ServerPeer peer, StoredAccount account)
		{
			foreach (KeyValuePair<int, Dictionary<byte, object>> building in account.buildings)
			{
				elnovik.Building.State state = (elnovik.Building.State)(int)building.Value[stateKey];
				if (state != elnovik.Building.State.BUILD && state != elnovik.Building.State.WORK && state != elnovik.Building.State.ESTABLISHED)
				{
					continue;
				}
				DateTime end;
				if (!account.stateEnds.TryGetValue(building.Key, out end))
				{
					// A seeded state: its time left counts from the account's first building request.
					account.stateEnds[building.Key] = end = DateTime.Now.AddSeconds((float)building.Value[timeKey]);
				}
				if (end > DateTime.Now)
				{
					continue;
				}
				account.stateEnds.Remove(building.Key);
				if (state == elnovik.Building.State.BUILD || Collected(_ExcelSet.Instance.building.Items[(string)building.Value[excelKey]].type))
				{
					building.Value[stateKey] = (int)(state == elnovik.Building.State.BUILD ? elnovik.Building.State.READY : elnovik.Building.State.HARVEST);
				}
				else
				{
					Collect(peer, account, building.Key);
				}
				SendBuilding(peer, account, building.Key);
			}
		}

		static bool Collected(elnovik.Building.Type type)
		{
			return type >= elnovik.Building.Type.RESOURCE_GOLD && type <= elnovik.Building.Type.PRODUCT_SKILLSBOOK
				|| type == elnovik.Building.Type.TARVERN || type == elnovik.Building.Type.ARENA || type == elnovik.Building.Type.CAMP
				|| type == elnovik.Building.Type.AUDITORIUM || type == elnovik.Building.Type.UNION_CITY || type == elnovik.Building.Type.UNIT_FORBIDDEN_CITY;
		}

		void ManorClock()
		{
			lock (sync)
			{
				foreach (KeyValuePair<ServerPeer, Session> session in sessions)
				{
					if (session.Value.account != null)
					{
						EndStates(session.Key, session.Value.account);
					}
				}
				SendHarvests();
			}
		}

		/// <summary>
		/// building(4): the building's attributes, its state time the seconds left.
		/// </summary>
		void SendBuilding(ServerPeer peer, StoredAccount account, int position)
		{
			Dictionary<byte, object> message = new Dictionary<byte, object>(account.Building(position));
			DateTime end;
			message[timeKey] = account.stateEnds.TryGetValue(position, out end) ? (float)Math.Max(0, (end - DateTime.Now).TotalSeconds) : 0f;
			message[(byte)S2CBuilding.Account] = (int)account.id;
			message[(byte)S2CBuilding.Location] = position;
			peer.Send((byte)S2C.building, message);
		}
		void SendMaterial(ServerPeer peer, StoredAccount account, string material)
		{
			peer.Send((byte)S2C.material, new Dictionary<byte, object> {
				{ (byte)Account.ResponseParameterKey.account, (int)account.id }, { (byte)Account.ResponseParameterKey.reason, material }, { (byte)Account.ResponseParameterKey.num, account.materials[material] } });
		}
	}
}
