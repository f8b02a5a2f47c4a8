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
		/// The account's values under those keys in account(2).
		/// </summary>
		void SendAccountValues(ServerPeer peer, StoredAccount account, params Account.SyncKey[] keys)
		{
			Dictionary<byte, object> values = new Dictionary<byte, object> { { (byte)Account.SyncKey.id, (int)account.id } };
			foreach (Account.SyncKey key in keys)
			{
				values[(byte)key] = account[key];
			}
			peer.Send((byte)S2C.account, values);
		}

		/// <summary>
		/// Sets the amount of a material and tells the client in material(8).
		/// </summary>
		void PutMaterial(ServerPeer peer, StoredAccount account, string id, int num)
		{
			account.materials[id] = num;
			peer.Send((byte)S2C.material, new Dictionary<byte, object> {
				{ (byte)Account.ResponseParameterKey.account, (int)account.id }, { (byte)Account.ResponseParameterKey.reason, id }, { (byte)Account.ResponseParameterKey.num, num } });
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
				SendAccountValues(peer, account, changed.ToArray());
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
			SendAccountValues(peer, account, spendKeys[spendType]);
			string material = buy.GetAttribute("material");
			PutMaterial(peer, account, material, account.Material(material) + num);
		}
	}
}
