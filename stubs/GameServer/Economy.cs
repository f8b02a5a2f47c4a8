// Stand-in for the game server's economy requests (storage, store, charge, trade, buying action power and tokens): each
// request's direct effect on the stored account, answered with the messages the client's handlers parse. Charges are never paid.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using ExitGames.Client.Photon;
using elnovik;
using elnovik.excel;
using elnovik.xml;
using static elnovik.OperationCode;

namespace GameServer
{
	public partial class StoredAccount
	{
		/// <summary>
		/// How often each store item was bought, by store key.
		/// </summary>
		public readonly Dictionary<string, int> storeBought = new Dictionary<string, int>();

		public int Value(Account.SyncKey key)
		{
			return Convert.ToInt32(this[key]);
		}

		public int Material(string id)
		{
			int num;
			return materials.TryGetValue(id, out num) ? num : 0;
		}
	}

	public partial class Server
	{
		/// <summary>
		/// The store's items, read from data/store.xml beside the seed: each item's attributes are the fields StoreHelper reads
		/// (key, tag, name, description, iconFront, iconBack, productType, spendType, oriPrice, price, vipNeed, timesLimit), and
		/// material, the item one buy gives.
		/// </summary>
		List<XmlElement> storeItems;

		readonly Random economyRandom = new Random();
		/// <summary>
		/// Sets the amount of a material and tells the client in material(8).
		/// </summary>
		void PutMaterial(ServerPeer peer, StoredAccount account, string id, int num)
		{
			account.materials[id] = num;
			SendMaterial(peer, account, id);
		}

		/// <summary>
		/// Adds what a material group gives to the account: its resources and values, and its items.
		/// </summary>
		void GiveMaterialGroup(ServerPeer peer, StoredAccount account, MaterialGroup group)
		{
			var gains = new[] {
				Tuple.Create(Account.SyncKey.money, group.money), Tuple.Create(Account.SyncKey.food, group.food),
				Tuple.Create(Account.SyncKey.wood, group.wood), Tuple.Create(Account.SyncKey.deposit, group.deposit),
				Tuple.Create(Account.SyncKey.exp, group.accountExp), Tuple.Create(Account.SyncKey.prestigeExp, group.prestigeExp),
				Tuple.Create(Account.SyncKey.actionPower, group.action), Tuple.Create(Account.SyncKey.prosperity, group.prosperity),
				Tuple.Create(Account.SyncKey.loyalty, group.loyalty), Tuple.Create(Account.SyncKey.againstToken, group.token),
				Tuple.Create(Account.SyncKey.challengeTimes, group.challengeTimes) };
			List<Account.SyncKey> changed = new List<Account.SyncKey>();
			foreach (var gain in gains.Where(g => g.Item2 != 0))
			{
				account[gain.Item1] = account.Value(gain.Item1) + gain.Item2;
				changed.Add(gain.Item1);
			}
			if (changed.Count > 0)
			{
				SendAttributes(peer, account, changed.ToArray());
			}
			foreach (MaterialGroup.Item item in group.items)
			{
				PutMaterial(peer, account, item.material, account.Material(item.material) + item.num);
			}
		}

		/// <summary>
		/// material(45) {0:use 0 | delete 1, 1:material}: a use takes one and gives what it holds (its material group, or for a box
		/// its key and, per the box config's count, a material of a reward type drawn by the box's weights, shown by openBox(55));
		/// a delete throws the whole stack away. Both end with materialFinish(46).
		/// </summary>
		[Request(C2S.material)]
		void UseMaterial(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			string id = parameters[1] as string;
			if (account == null || id == null || account.Material(id) <= 0 || !_ExcelSet.Instance.material.Items.ContainsKey(id))
			{
				Log.WriteLine("material: no {0} in store", id);
				return;
			}
			elnovik.excel.Material template = _ExcelSet.Instance.material.Items[id];
			if ((C2SMaterial)(int)parameters[0] == C2SMaterial.delete)
			{
				if (template.canDelete)
				{
					PutMaterial(peer, account, id, 0);
				}
			}
			else if (template.canUse && template.useType == 1)
			{
				BoxConfig.Box box = _XmlSet.Instance.boxConfig.Boxes[id];
				if (!string.IsNullOrEmpty(box.boxKey) && account.Material(box.boxKey) <= 0)
				{
					Log.WriteLine("material: {0} needs {1}", id, box.boxKey);
					return;
				}
				PutMaterial(peer, account, id, account.Material(id) - 1);
				if (!string.IsNullOrEmpty(box.boxKey))
				{
					PutMaterial(peer, account, box.boxKey, account.Material(box.boxKey) - 1);
				}
				Dictionary<string, int> found = new Dictionary<string, int>();
				for (int i = 0; i < box.num; i++)
				{
					double roll = economyRandom.NextDouble();
					BoxConfig.RewardType type = box.rewardTypes.Values.FirstOrDefault(t => roll >= t.min && roll < t.max) ?? box.rewardTypes.Values.Last();
					List<string> kinds = _ExcelSet.Instance.material.Items.Values.Where(m => m.rewardType == type.rewardTypeId).Select(m => m.id).ToList();
					string kind = kinds[economyRandom.Next(kinds.Count)];
					found[kind] = (found.TryGetValue(kind, out int n) ? n : 0) + 1;
				}
				foreach (KeyValuePair<string, int> item in found)
				{
					PutMaterial(peer, account, item.Key, account.Material(item.Key) + item.Value);
				}
				peer.Send((byte)S2C.openBox, new Dictionary<byte, object> { { 0, string.Join(",", found.Keys) }, { 1, string.Join(",", found.Values) } });
			}
			else if (template.canUse)
			{
				PutMaterial(peer, account, id, account.Material(id) - 1);
				MaterialGroup group;
				if (template.usedMaterialGroup != null && _ExcelSet.Instance.materialGroup.Items.TryGetValue(template.usedMaterialGroup, out group))
				{
					GiveMaterialGroup(peer, account, group);
				}
			}
			peer.Send((byte)S2C.materialFinish, new Dictionary<byte, object>());
		}

		List<XmlElement> StoreItems()
		{
			if (storeItems == null)
			{
				XmlDocument doc = new XmlDocument();
				doc.Load(Path.Combine(Path.GetDirectoryName(DataFile), "store.xml"));
				storeItems = doc.DocumentElement.GetElementsByTagName("item").Cast<XmlElement>().ToList();
			}
			return storeItems;
		}

		static int StoreInt(XmlElement item, string name)
		{
			return item.HasAttribute(name) ? Convert.ToInt32(item.GetAttribute(name)) : 0;
		}

		// The store's currencies by spend type: 1 prestige exp, 2 money, 3 deposit, 4 score.
		static readonly Account.SyncKey[] spendKeys = { Account.SyncKey.id, Account.SyncKey.prestigeExp, Account.SyncKey.money, Account.SyncKey.deposit, Account.SyncKey.score };

		/// <summary>
		/// store(37) {0:query 0 | buy 1, 1:key, 2:num}: a query lists each item in store(40) {0:item, 1..13: the item's fields,
		/// with the account's bought count}; a buy of num pays the price (the sale price when lower) in the item's spend type and
		/// gives num of its material, within the VIP level and the times limit.
		/// </summary>
		[Request(C2S.store)]
		void Store(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			if (account == null)
			{
				return;
			}
			if ((C2SStore)(int)parameters[0] == C2SStore.query)
			{
				foreach (XmlElement item in StoreItems())
				{
					string key = item.GetAttribute("key");
					peer.Send((byte)S2C.store, new Dictionary<byte, object> {
						{ 0, (int)S2CStore.item }, { 1, key }, { 2, StoreInt(item, "tag") }, { 3, item.GetAttribute("name") },
						{ 4, item.GetAttribute("description") }, { 5, item.GetAttribute("iconFront") }, { 6, item.GetAttribute("iconBack") },
						{ 7, StoreInt(item, "productType") }, { 8, StoreInt(item, "spendType") }, { 9, StoreInt(item, "oriPrice") },
						{ 10, StoreInt(item, "price") }, { 11, StoreInt(item, "vipNeed") }, { 12, StoreInt(item, "timesLimit") },
						{ 13, account.storeBought.TryGetValue(key, out int bought) ? bought : 0 } });
				}
				return;
			}
			string wanted = parameters[1] as string;
			int num = parameters.ContainsKey(2) ? (int)parameters[2] : 1;
			XmlElement buy = StoreItems().FirstOrDefault(i => i.GetAttribute("key") == wanted);
			if (buy == null || num < 1)
			{
				Log.WriteLine("store: no item {0}", wanted);
				return;
			}
			int spendType = StoreInt(buy, "spendType"), limit = StoreInt(buy, "timesLimit");
			int price = Math.Min(StoreInt(buy, "oriPrice"), StoreInt(buy, "price")) * num;
			account.storeBought.TryGetValue(wanted, out int times);
			if (spendType < 1 || spendType >= spendKeys.Length || account.Value(spendKeys[spendType]) < price
				|| account.Value(Account.SyncKey.vip) < StoreInt(buy, "vipNeed") || (limit > 0 && times + num > limit))
			{
				Log.WriteLine("store: {0} refused", wanted);
				return;
			}
			account.storeBought[wanted] = times + num;
			account[spendKeys[spendType]] = account.Value(spendKeys[spendType]) - price;
			SendAttributes(peer, account, spendKeys[spendType]);
			string material = buy.GetAttribute("material");
			PutMaterial(peer, account, material, account.Material(material) + num);
		}

		/// <summary>
		/// Takes cost from the account's deposit, adds gain to the value under key (up to max when max is above 0) and counts one
		/// more buy under count (none when count is id); false, with nothing changed, when the deposit is short.
		/// </summary>
		bool BuyWithDeposit(ServerPeer peer, StoredAccount account, int cost, Account.SyncKey key, int gain, int max, Account.SyncKey count)
		{
			if (account.Value(Account.SyncKey.deposit) < cost)
			{
				Log.WriteLine("{0}: deposit {1} short of {2}", key, account[Account.SyncKey.deposit], cost);
				return false;
			}
			account[Account.SyncKey.deposit] = account.Value(Account.SyncKey.deposit) - cost;
			int value = account.Value(key) + gain;
			account[key] = max > 0 ? Math.Min(value, max) : value;
			if (count == Account.SyncKey.id)
			{
				SendAttributes(peer, account, Account.SyncKey.deposit, key);
				return true;
			}
			account[count] = account.Value(count) + 1;
			SendAttributes(peer, account, Account.SyncKey.deposit, key, count);
			return true;
		}

		static VIP VipRow(StoredAccount account)
		{
			return _ExcelSet.Instance.vip.Items[account.Value(Account.SyncKey.vip).ToString()];
		}

		/// <summary>
		/// buyAction(63): the deposit pays BuyActionCostDeposit for the action power rate (the config's) of the VIP level's action
		/// limit, while the buys of the day are below the config's maximum.
		/// </summary>
		[Request(C2S.buyAction)]
		void BuyAction(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			AccountParam config = _XmlSet.Instance.accountParam;
			if (account == null || account.Value(Account.SyncKey.rmbActionBuyCount) >= config.maxRMBActionBuyCount)
			{
				return;
			}
			BuyWithDeposit(peer, account, account.Value(Account.SyncKey.BuyActionCostDeposit), Account.SyncKey.actionPower,
				(int)(VipRow(account).action * config.rmbBuyActionCostDepositRate), 0, Account.SyncKey.rmbActionBuyCount);
		}

		/// <summary>
		/// BuyTaoFaLing(68): the deposit pays BuyTaoFaLingCostDeposit for the config's tokens of one buy, while the buys of the day
		/// are below the config's maximum and the tokens below the VIP level's limit.
		/// </summary>
		[Request(C2S.BuyTaoFaLing)]
		void BuyTaoFaLing(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			AccountParam config = _XmlSet.Instance.accountParam;
			if (account == null || account.Value(Account.SyncKey.buyTaoFaLingCount) >= config.maxBuyTaoFaLingCount
				|| account.Value(Account.SyncKey.againstToken) >= VipRow(account).token)
			{
				return;
			}
			BuyWithDeposit(peer, account, account.Value(Account.SyncKey.BuyTaoFaLingCostDeposit), Account.SyncKey.againstToken,
				config.numBuyOneTaoFaLing, 0, Account.SyncKey.buyTaoFaLingCount);
		}

		/// <summary>
		/// BuyLoyalty(69): the deposit pays the config's cost for its rate of the loyalty limit, up to the limit.
		/// </summary>
		[Request(C2S.BuyLoyalty)]
		void BuyLoyalty(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			AccountParam config = _XmlSet.Instance.accountParam;
			BuyToLimit(peer, session.account, config.BuyLoyaltyCost, Account.SyncKey.loyalty, Account.SyncKey.loyaltyMax, config.BuyLoyaltyAddRate);
		}

		/// <summary>
		/// BuyProsperity(70): the deposit pays the config's cost for its rate of the prosperity limit, up to the limit.
		/// </summary>
		[Request(C2S.BuyProsperity)]
		void BuyProsperity(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			AccountParam config = _XmlSet.Instance.accountParam;
			BuyToLimit(peer, session.account, config.BuyProsperityCost, Account.SyncKey.prosperity, Account.SyncKey.prosperityMax, config.BuyProsperityAddRate);
		}

		/// <summary>
		/// The deposit pays cost for rate of the limit under maxKey added to the value under key, up to the limit.
		/// </summary>
		void BuyToLimit(ServerPeer peer, StoredAccount account, int cost, Account.SyncKey key, Account.SyncKey maxKey, double rate)
		{
			int max = account == null ? 0 : account.Value(maxKey);
			if (account != null && account.Value(key) < max)
			{
				BuyWithDeposit(peer, account, cost, key, (int)(max * rate), max, Account.SyncKey.id);
			}
		}

		/// <summary>
		/// dayAndNightAction(61): inside the day or the night restore hours of the activity config (by time of day), once each: the
		/// restore's material group (the account config's restoremg) is given and the day's or the night's flag set.
		/// </summary>
		[Request(C2S.dayAndNightAction)]
		void RestoreAction(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			List<ActivityConfig.RestoreTime> times = _XmlSet.Instance.activityConfig.restoreTimes;
			TimeSpan now = DateTime.Now.TimeOfDay;
			int index = times.FindIndex(t => now >= t.beginTime.TimeOfDay && now <= t.endTime.TimeOfDay);
			Account.SyncKey flag = index == 0 ? Account.SyncKey.restoreDay : Account.SyncKey.restoreNight;
			if (account == null || index < 0 || index > 1 || account.Value(flag) == 1)
			{
				Log.WriteLine("dayAndNightAction: outside the restore hours, or restored already");
				return;
			}
			account[flag] = 1;
			SendAttributes(peer, account, flag);
			MaterialGroup group;
			if (_ExcelSet.Instance.materialGroup.Items.TryGetValue(_XmlSet.Instance.accountParam.restoremg, out group))
			{
				GiveMaterialGroup(peer, account, group);
			}
		}

		/// <summary>
		/// The market's demand for each commodity the merchant trades, by commodity id; from the supplies' desire at first.
		/// </summary>
		Dictionary<string, int> tradeDemand;

		Dictionary<string, int> TradeDemand()
		{
			if (tradeDemand == null)
			{
				tradeDemand = _ExcelSet.Instance.commodity.Items.Values.ToDictionary(c => c.id, c => _XmlSet.Instance.manorParam.supplies[c.material].desire);
			}
			return tradeDemand;
		}

		/// <summary>
		/// responseTrade(52) {0:ids, 1:demand, 2:prices}: the commodities of no camp or of the account's, each with the market's
		/// demand and the supplies' price of its material.
		/// </summary>
		void SendTradeList(ServerPeer peer, StoredAccount account)
		{
			int camp = account.Value(Account.SyncKey.camp);
			List<Commodity> commodities = _ExcelSet.Instance.commodity.Items.Values
				.Where(c => c.camp == Account.CampKey.None || (int)c.camp == camp).ToList();
			peer.Send((byte)S2C.responseTrade, new Dictionary<byte, object> {
				{ 0, string.Join(",", commodities.Select(c => c.id)) },
				{ 1, string.Join(",", commodities.Select(c => TradeDemand()[c.id])) },
				{ 2, string.Join(",", commodities.Select(c => _XmlSet.Instance.manorParam.supplies[c.material].price.ToString(System.Globalization.CultureInfo.InvariantCulture))) } });
		}

		/// <summary>
		/// Trade(52) {0:list 0 | buy 1 | sell 2, 1:commodity}: the list; a buy takes one lot (the commodity's num) from the market's
		/// demand for the price of the lot, a sell gives one lot from the account's stock to it; each trade takes one of the
		/// account's trade times. The new values, then the list, go back.
		/// </summary>
		[Request(C2S.Trade)]
		void Trade(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			if (account == null)
			{
				return;
			}
			C2STrade command = (C2STrade)(int)parameters[0];
			Commodity commodity;
			if (command != C2STrade.tradeList && parameters.ContainsKey(1) && parameters[1] is string id
				&& _ExcelSet.Instance.commodity.Items.TryGetValue(id, out commodity) && account.Value(Account.SyncKey.tradeTimes) > 0)
			{
				int lot = commodity.num, demand = TradeDemand()[commodity.id];
				int total = (int)(_XmlSet.Instance.manorParam.supplies[commodity.material].price * lot);
				int stock = account.Material(commodity.material);
				bool buy = command == C2STrade.tradeBuy;
				if (buy ? demand >= lot && account.Value(Account.SyncKey.money) >= total : stock >= lot)
				{
					tradeDemand[commodity.id] = demand + (buy ? -lot : lot);
					account[Account.SyncKey.money] = account.Value(Account.SyncKey.money) + (buy ? -total : total);
					account[Account.SyncKey.tradeTimes] = account.Value(Account.SyncKey.tradeTimes) - 1;
					SendAttributes(peer, account, Account.SyncKey.money, Account.SyncKey.tradeTimes);
					PutMaterial(peer, account, commodity.material, stock + (buy ? lot : -lot));
				}
				else
				{
					Log.WriteLine("Trade: {0} of {1} refused", command, commodity.id);
				}
			}
			SendTradeList(peer, account);
		}

		/// <summary>
		/// The charge packs (the shared model's charge table), read from data/Charge.txt beside the seed.
		/// </summary>
		cslib.Excel<Charge> chargePacks;

		int chargeOrders;

		/// <summary>
		/// charge(50) {0:query 0 | buy 1, 1:pack}: a query lists each pack in charge(50) {0:item, Key, Pack, PackPlus, PackFirst,
		/// Price}; a buy opens an order, pay {1:order, 2:pack}, for the platform to take the payment. The platform stand-in never
		/// pays, so no order is paid: the deposit stays and no result is sent.
		/// </summary>
		[Request(C2S.charge)]
		void Charge(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			if (chargePacks == null)
			{
				chargePacks = new cslib.Excel<Charge>();
				chargePacks.SetData(File.ReadAllText(Path.Combine(Path.GetDirectoryName(DataFile), "Charge.txt")));
			}
			if ((C2SCharge)(int)parameters[0] == C2SCharge.query)
			{
				foreach (Charge pack in chargePacks.Items.Values)
				{
					peer.Send((byte)S2C.charge, new Dictionary<byte, object> { { 0, (int)S2CCharge.item }, { (byte)S2CCharge.Key, pack.id },
						{ (byte)S2CCharge.Pack, pack.pack }, { (byte)S2CCharge.PackPlus, pack.packPlus }, { (byte)S2CCharge.PackFirst, pack.packFirst },
						{ (byte)S2CCharge.Price, pack.price } });
				}
				return;
			}
			string key = parameters[1] as string;
			if (session.account == null || key == null || !chargePacks.Items.ContainsKey(key))
			{
				return;
			}
			int order = ++chargeOrders;
			Log.WriteLine("charge: order {0} of {1} for account {2}, waiting for the platform's payment", order, key, session.account.id);
			peer.Send((byte)S2C.charge, new Dictionary<byte, object> { { 0, (int)S2CCharge.pay }, { 1, order }, { 2, key } });
		}
	}
}
