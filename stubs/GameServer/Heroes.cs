// Plain stand-in for the game server's hero requests (not a rebuilt server): each request's direct effect on the stored
// account (a hero added, raised or removed, items taken), answered with hero(5), material(8) and account(2); the rules'
// values come from the shared model and its tables.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using elnovik;
using elnovik.excel;
using elnovik.xml;
using static elnovik.OperationCode;
using Hero = elnovik.Hero;
using Building = elnovik.Building;
using EquipTree = elnovik.EquipTree;

namespace GameServer
{
	public partial class Server
	{
		static readonly Random random = new Random();

		/// <summary>
		/// hero(8) {0:C2SHero, 1:id}: Summon uses a summon item; Handbook shows a hero whose stars open its handbook entry
		/// (handBook(57)); HandbookFirst gives the first hero's handbook item while prestige is under 4; Exchange recruits;
		/// Upgrade raises the star grade; Delete dismisses one hero, or exchanges two ({1:quality, 2, 3:heroes}).
		/// </summary>
		[Request(C2S.hero)]
		void HeroRequest(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			string id = parameters[(byte)ParameterCode.C2SHero.Key.ID] as string;
			switch ((C2SHero)(int)parameters[(byte)ParameterCode.C2SHero.Key.SubFunction])
			{
			case C2SHero.Summon:
				if (account.Material(id) > 0 && account.heroes.Count < Model(account).HeroNumLimit)
				{
					Take(peer, account, id, 1);
					Summon(peer, account, id);
				}
				break;
			case C2SHero.Handbook:
				if (account.Material(id) >= _ExcelSet.Instance.hero.Items[id].starNum)
				{
					peer.Send((byte)S2C.handBook, new Dictionary<byte, object> { { 0, id } });
				}
				break;
			case C2SHero.HandbookFirst:
				if ((int)account[Account.SyncKey.prestigeLevel] < 4 && !string.IsNullOrEmpty(_ExcelSet.Instance.hero.Items[id].handbookItem))
				{
					GiveMaterial(peer, account, _ExcelSet.Instance.hero.Items[id].handbookItem, 1);
					peer.Send((byte)S2C.handBook, new Dictionary<byte, object> { { 0, id } });
				}
				break;
			case C2SHero.Exchange:
				Recruit(peer, account, id);
				break;
			case C2SHero.Upgrade:
				Upgrade(peer, account, id);
				break;
			case C2SHero.Delete:
				if (id != null)
				{
					Delete(peer, account, id);
				}
				else
				{
					ExchangeHeroes(peer, account, (int)parameters[1], new[] { (string)parameters[2], (string)parameters[3] });
				}
				break;
			default:
				Log.WriteLine("hero(8) {0} not handled", parameters[0]);
				break;
			}
		}

		/// <summary>
		/// equip(9) {OperationCode, HeroID, EquipType, EquipIndex}: Upgrade makes or raises the node's item when the tree allows
		/// it and the next item's pack is paid, by the chance of the node's item (equipUpgradeFail(44) when it fails); Use wears
		/// it; Break and DepositBreak (for calcParam BreakEquipParam of its Item_TianDiJingHua in deposit) take it back to
		/// level 0. The tree is answered with equip(9).
		/// </summary>
		[Request(C2S.equip)]
		void EquipRequest(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			string heroId = (string)parameters[(byte)DataKey.HeroID];
			Equip.Type type = (Equip.Type)(int)parameters[(byte)DataKey.EquipType];
			int index = (int)parameters[(byte)DataKey.EquipIndex];
			Account model = Model(account);
			Hero hero = model.FindHero(heroId);
			EquipTree tree;
			if (hero == null || !hero.equips.TryGetValue(type, out tree) || index < 0 || index >= EquipTree.nodeNum)
			{
				return;
			}
			Dictionary<byte, object> stored = account.Equips(heroId, type);
			EquipNode node = tree.nodes[index];
			switch ((C2SEquip)(int)parameters[(byte)DataKey.OperationCode])
			{
			case C2SEquip.Upgrade:
				EquipData next = node.level > 0 ? (node.equip.advance != null ? _ExcelSet.Instance.equipData.Items[node.equip.advance] : null) : node.equip;
				if (!node.active || next == null || next.levelNeed > hero.level || (next.requireBuilding != null && model.CountBuilding(next.requireBuilding) <= 0)
					|| !model.CheckPack(next.material))
				{
					return;
				}
				TakePack(peer, account, next.material);
				if (node.level > 0 && random.NextDouble() >= node.equip.randomParam)
				{
					peer.Send((byte)S2C.equipUpgradeFail, new Dictionary<byte, object> { { 0, heroId } });
					return;
				}
				stored[(byte)((byte)Equip.SyncKey.level_0 + index)] = node.level + 1;
				break;
			case C2SEquip.Use:
				if (node.level <= 0)
				{
					return;
				}
				stored[(byte)Equip.SyncKey.selected] = index;
				break;
			case C2SEquip.Break:
			case C2SEquip.DepositBreak:
				if (node.level <= 0 || node.nextNodes.Any(n => n.active && n.level > 0))
				{
					return;
				}
				if ((C2SEquip)(int)parameters[(byte)DataKey.OperationCode] == C2SEquip.DepositBreak)
				{
					int essence = 0;
					for (EquipData data = _ExcelSet.Instance.equipData.Items[node.equip.id]; data != null; data = _ExcelSet.Instance.equipData.Items.Values.SingleOrDefault(e => e.advance == data.id))
					{
						essence += _ExcelSet.Instance.materialGroup.Items[data.material].items.Where(i => i.material == "Item_TianDiJingHua").Sum(i => i.num);
					}
					if (!Pay(account, Account.SyncKey.deposit, (int)(essence * _ExcelSet.Instance.calcParam.Items["BreakEquipParam"][1])))
					{
						return;
					}
					SendAttributes(peer, account, Account.SyncKey.deposit);
				}
				stored[(byte)((byte)Equip.SyncKey.level_0 + index)] = 0;
				if ((int)stored[(byte)Equip.SyncKey.selected] == index)
				{
					stored[(byte)Equip.SyncKey.selected] = -1;
				}
				break;
			}
			Dictionary<byte, object> message = new Dictionary<byte, object>(stored);
			message[(byte)Equip.SyncKey.account] = (int)account.id;
			message[(byte)Equip.SyncKey.hero] = heroId;
			message[(byte)Equip.SyncKey.type] = (int)type;
			peer.Send((byte)S2C.equip, message);
		}

		/// <summary>
		/// skill(29) {Param0: learn 0, forget 1, forget with VIP 2, unlock 3; Param1: hero; Param2: slot; Param3: book}: learning
		/// puts the book's skill in an open empty slot for the book and skillParam's learn pack; forgetting empties the slot for
		/// its pack (with VIP the book comes back); unlocking opens the slot at skillParam's level for its pack, by its chance,
		/// answered with skill(32) operateResult. Each answers the tree with skill(32) sync.
		/// </summary>
		[Request(C2S.skill)]
		void SkillRequest(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			string heroId = (string)parameters[1];
			int slot = (int)parameters[2];
			Account model = Model(account);
			Hero hero = model.FindHero(heroId);
			if (hero == null || slot < 0 || slot >= SkillTree.MaxSlotCount)
			{
				return;
			}
			Dictionary<byte, object> tree = account.Skills(hero);
			byte flagKey = (byte)((byte)SkillTree.SyncKey.Slot + slot), branchKey = (byte)((byte)SkillTree.SyncKey.Branch + slot);
			bool opened = (int)tree[flagKey] == (int)SkillTree.Slot.Flag.opened;
			SkillParam skills = _XmlSet.Instance.skillParam;
			switch ((C2SSkill)(int)parameters[0])
			{
			case C2SSkill.learn:
				string book = (string)parameters[3];
				if (!opened || tree[branchKey] != null || account.Material(book) < 1 || !_ExcelSet.Instance.skill.Items.ContainsKey(book) || !model.CheckPack(skills.cost.learn))
				{
					return;
				}
				Take(peer, account, book, 1);
				TakePack(peer, account, skills.cost.learn);
				tree[branchKey] = book;
				break;
			case C2SSkill.forget:
			case C2SSkill.forgetVIP:
				bool vip = (C2SSkill)(int)parameters[0] == C2SSkill.forgetVIP;
				string learnt = (string)tree[branchKey];
				if (learnt == null || !model.CheckPack(vip ? skills.cost.forgetVip : skills.cost.forget))
				{
					return;
				}
				TakePack(peer, account, vip ? skills.cost.forgetVip : skills.cost.forget);
				if (vip)
				{
					GiveMaterial(peer, account, learnt, 1);
				}
				tree[branchKey] = null;
				break;
			case C2SSkill.unlock:
				if (opened || hero.level < skills.slots[slot].level || !model.CheckPack(skills.slots[slot].pack))
				{
					return;
				}
				TakePack(peer, account, skills.slots[slot].pack);
				bool success = random.NextDouble() < skills.slots[slot].chance;
				if (success)
				{
					tree[flagKey] = (int)SkillTree.Slot.Flag.opened;
				}
				peer.Send((byte)S2C.skill, new Dictionary<byte, object> {
					{ (byte)S2CSkill.Code, (int)S2CSkill.operateResult }, { (byte)S2CSkill.SkillSlot, (int)(success ? SkillResult.slotSuccess : SkillResult.slotFailed) } });
				break;
			}
			Dictionary<byte, object> message = new Dictionary<byte, object>(tree);
			message[(byte)S2CSkill.Code] = (int)S2CSkill.sync;
			message[(byte)S2CSkill.AccountID] = (int)account.id;
			message[(byte)S2CSkill.HeroID] = heroId;
			peer.Send((byte)S2C.skill, message);
		}

		/// <summary>
		/// queryCatchHero(58): the account's catches, done and left today.
		/// </summary>
		[Request(C2S.queryCatchHero)]
		void QueryCatchHero(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			SendAttributes(peer, session.account, Account.SyncKey.catchHero, Account.SyncKey.catchHeroToday);
		}

		/// <summary>
		/// requestHeroStar(56) {SubFunction, ID:hero}: a catch of the hero's stars (calcParam RequestHeroStar: costs in 0 and 1,
		/// stars in 2 to 3 and 4 to 5). 0: one of today's catches, or prestige when none is left; 1: deposit; 2: a catch more
		/// for activityConfig.moreCatchDeposit.
		/// </summary>
		[Request(C2S.requestHeroStar)]
		void RequestHeroStar(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			string heroId = (string)parameters[(byte)ParameterCode.C2SHero.Key.ID];
			CalcParam cost = _ExcelSet.Instance.calcParam.Items["RequestHeroStar"];
			int stars;
			switch ((int)parameters[(byte)ParameterCode.C2SHero.Key.SubFunction])
			{
			case 0:
				if ((int)account[Account.SyncKey.catchHeroToday] > 0)
				{
					account[Account.SyncKey.catchHeroToday] = (int)account[Account.SyncKey.catchHeroToday] - 1;
				}
				else if (!Pay(account, Account.SyncKey.prestigeExp, (int)cost[0]))
				{
					return;
				}
				stars = random.Next((int)cost[2], (int)cost[3] + 1);
				break;
			case 1:
				if (!Pay(account, Account.SyncKey.deposit, (int)cost[1]))
				{
					return;
				}
				stars = random.Next((int)cost[4], (int)cost[5] + 1);
				break;
			default:
				if (Pay(account, Account.SyncKey.deposit, _XmlSet.Instance.activityConfig.moreCatchDeposit))
				{
					account[Account.SyncKey.catchHeroToday] = (int)account[Account.SyncKey.catchHeroToday] + 1;
					SendAttributes(peer, account, Account.SyncKey.deposit, Account.SyncKey.catchHeroToday);
				}
				return;
			}
			account[Account.SyncKey.catchHero] = (int)account[Account.SyncKey.catchHero] + 1;
			GiveMaterial(peer, account, heroId, stars);
			SendAttributes(peer, account, Account.SyncKey.prestigeExp, Account.SyncKey.deposit, Account.SyncKey.catchHero, Account.SyncKey.catchHeroToday);
		}

		static bool Pay(StoredAccount account, Account.SyncKey key, int cost)
		{
			if ((int)account[key] < cost)
			{
				return false;
			}
			account[key] = (int)account[key] - cost;
			return true;
		}

		/// <summary>
		/// Exchange {1:hero}: a hero the account has not is recruited for exchangeNum of its stars and exchangeItemNum of its
		/// exchange item (the hero first, so that a window that follows the stars sees it).
		/// </summary>
		void Recruit(ServerPeer peer, StoredAccount account, string heroId)
		{
			elnovik.excel.Hero row = _ExcelSet.Instance.hero.Items[heroId];
			bool item = !string.IsNullOrEmpty(row.exchnageItem) && row.exchangeItemNum > 0;
			if (account.heroes.ContainsKey(heroId) || account.Material(heroId) < row.exchangeNum || (item && account.Material(row.exchnageItem) < row.exchangeItemNum)
				|| account.heroes.Count >= Model(account).HeroNumLimit)
			{
				return;
			}
			AddHero(peer, account, heroId);
			Take(peer, account, heroId, row.exchangeNum);
			if (item)
			{
				Take(peer, account, row.exchnageItem, row.exchangeItemNum);
			}
		}

		/// <summary>
		/// combinHeroStar(62) {Num:hero, ID, HeroID, Exp:three stars of other heroes of its quality}: one of each makes one
		/// star of the hero.
		/// </summary>
		[Request(C2S.combinHeroStar)]
		void CombinHeroStar(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			string heroId = (string)parameters[(byte)ParameterCode.C2SHero.Key.Num];
			string[] stars = { (string)parameters[(byte)ParameterCode.C2SHero.Key.ID], (string)parameters[(byte)ParameterCode.C2SHero.Key.HeroID],
				(string)parameters[(byte)ParameterCode.C2SHero.Key.Exp] };
			int quality = _ExcelSet.Instance.hero.Items[heroId].quality;
			if (stars.Any(s => s == heroId || !_ExcelSet.Instance.hero.Items.ContainsKey(s) || _ExcelSet.Instance.hero.Items[s].quality != quality || account.Material(s) < stars.Count(t => t == s)))
			{
				return;
			}
			foreach (string star in stars)
			{
				Take(peer, account, star, 1);
			}
			GiveMaterial(peer, account, heroId, 1);
		}

		/// <summary>
		/// Delete {1:hero}: a deletable hero (Hero.IsDeleteable) leaves and gives back summonHero.backStar by its star limit of
		/// its stars.
		/// </summary>
		void Delete(ServerPeer peer, StoredAccount account, string heroId)
		{
			Hero hero = Model(account).FindHero(heroId);
			if (hero == null || !hero.IsDeleteable())
			{
				return;
			}
			RemoveHero(peer, account, heroId);
			int back;
			if (_XmlSet.Instance.summonHero.backStar.TryGetValue(hero.template.starLimit, out back) && back > 0)
			{
				GiveMaterial(peer, account, heroId, back);
			}
		}

		/// <summary>
		/// Delete {1:quality, 2, 3:heroes}: two deletable heroes of that quality leave for the quality's exchange item
		/// (summonHero.itemExchange).
		/// </summary>
		void ExchangeHeroes(ServerPeer peer, StoredAccount account, int quality, string[] heroIds)
		{
			Account model = Model(account);
			List<SummonHero.ExchangeParam> exchanges = _XmlSet.Instance.summonHero.itemExchange;
			if (quality < 0 || quality >= exchanges.Count || heroIds[0] == heroIds[1]
				|| heroIds.Any(id => model.FindHero(id) == null || !model.FindHero(id).IsDeleteable() || model.FindHero(id).template.quality != quality))
			{
				return;
			}
			foreach (string id in heroIds)
			{
				RemoveHero(peer, account, id);
			}
			GiveMaterial(peer, account, exchanges[quality].ToId, exchanges[quality].Num);
		}

		/// <summary>
		/// depositBuyHeroLimit(67): manorParam's step more heroes for BuyHeroLimitCostDeposit, up to its total.
		/// </summary>
		[Request(C2S.depositBuyHeroLimit)]
		void DepositBuyHeroLimit(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			ManorParam.Global manor = _XmlSet.Instance.manorParam.global;
			int bought = (int)account[Account.SyncKey.buyHeroLimitNum], cost = (int)account[Account.SyncKey.BuyHeroLimitCostDeposit];
			if (bought + manor.buyHeroUpperLimitNum > manor.buyHeroUpperLimitTotalNum || (int)account[Account.SyncKey.deposit] < cost)
			{
				return;
			}
			account[Account.SyncKey.deposit] = (int)account[Account.SyncKey.deposit] - cost;
			account[Account.SyncKey.buyHeroLimitNum] = bought + manor.buyHeroUpperLimitNum;
			SendAttributes(peer, account, Account.SyncKey.deposit, Account.SyncKey.buyHeroLimitNum);
		}

		/// <summary>
		/// depositSummonHero(66) {0:item}: the summon paid with the item's deposit cost (summonHero.listSummonCost).
		/// </summary>
		[Request(C2S.depositSummonHero)]
		void DepositSummonHero(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			string item = (string)parameters[0];
			SummonHero.SummonCost cost;
			if (!_XmlSet.Instance.summonHero.listSummonCost.TryGetValue(item, out cost) || (int)account[Account.SyncKey.deposit] < cost.cost
				|| account.heroes.Count >= Model(account).HeroNumLimit)
			{
				return;
			}
			account[Account.SyncKey.deposit] = (int)account[Account.SyncKey.deposit] - cost.cost;
			SendAttributes(peer, account, Account.SyncKey.deposit);
			Summon(peer, account, item);
		}

		/// <summary>
		/// addHeroExp(60) {Num:hero, ID:star items, comma separated}: every unit of each star item is absorbed
		/// (summonHero.starExp by the item hero's quality) and the hero gains that exp (Hero.AddExp).
		/// </summary>
		[Request(C2S.addHeroExp)]
		void AddHeroExp(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			string heroId = (string)parameters[(byte)ParameterCode.C2SHero.Key.Num];
			if (!account.heroes.ContainsKey(heroId))
			{
				return;
			}
			Hero hero = Model(account).FindHero(heroId);
			int exp = 0;
			foreach (string item in ((string)parameters[(byte)ParameterCode.C2SHero.Key.ID]).Split(','))
			{
				int num = account.Material(item);
				int starExp = _XmlSet.Instance.summonHero.starExp[_ExcelSet.Instance.hero.Items[item].quality];
				exp += (starExp >= 1 ? starExp : hero.exp * starExp) * num;
				Take(peer, account, item, num);
			}
			hero.AddExp(exp);
			account.heroes[heroId][(byte)Hero.SyncKey.level] = hero.level;
			account.heroes[heroId][(byte)Hero.SyncKey.exp] = hero.exp;
			SendHero(peer, account, heroId);
		}

		/// <summary>
		/// Upgrade: the next star effect row's level, the hero's parts (heroStar collectNum) and the row's pack are needed;
		/// parts and pack are taken.
		/// </summary>
		void Upgrade(ServerPeer peer, StoredAccount account, string heroId)
		{
			Account model = Model(account);
			Hero hero = model.FindHero(heroId);
			HeroStarEffect effect;
			if (hero == null || hero.starGrade >= _XmlSet.Instance.heroParam.global.maxStarGrade
				|| !_ExcelSet.Instance.heroStarEffect.Items.TryGetValue((hero.starGrade + 1).ToString(), out effect) || hero.level < effect.requireLevel)
			{
				return;
			}
			int parts = _ExcelSet.Instance.heroStar.Items[(hero.template.star + hero.starGrade + 1).ToString()].collectNum;
			if (account.Material(heroId) < parts || (effect.needMaterial != null && !model.CheckPack(effect.needMaterial)))
			{
				return;
			}
			Take(peer, account, heroId, parts);
			if (effect.needMaterial != null)
			{
				TakePack(peer, account, effect.needMaterial);
			}
			account.heroes[heroId][(byte)Hero.SyncKey.starGrade] = hero.starGrade + 1;
			SendHero(peer, account, heroId);
			SendMakeUp(peer, account, heroId);
		}

		/// <summary>
		/// A summon item's pack (its usedMaterialGroup) names the heroes it may bring, by chance: one is drawn; a hero the
		/// account has already comes as one of its stars (the material of its id).
		/// </summary>
		void Summon(ServerPeer peer, StoredAccount account, string item)
		{
			MaterialGroup pack = _ExcelSet.Instance.materialGroup.Items[_ExcelSet.Instance.material.Items[item].usedMaterialGroup];
			double draw = random.NextDouble() * pack.items.Sum(i => i.chance);
			MaterialGroup.Item drawn = pack.items.Last();
			foreach (MaterialGroup.Item i in pack.items)
			{
				if ((draw -= i.chance) < 0)
				{
					drawn = i;
					break;
				}
			}
			if (account.heroes.ContainsKey(drawn.material))
			{
				GiveMaterial(peer, account, drawn.material, drawn.num);
			}
			else
			{
				AddHero(peer, account, drawn.material);
			}
		}

		void AddHero(ServerPeer peer, StoredAccount account, string heroId)
		{
			Dictionary<byte, object> hero = new Dictionary<byte, object>();
			for (Hero.SyncKey key = Hero.SyncKey.Start; key < Hero.SyncKey.Count; key++)
			{
				hero[(byte)key] = 0;
			}
			hero[(byte)Hero.SyncKey.level] = _ExcelSet.Instance.hero.Items[heroId].level;
			account.heroes[heroId] = hero;
			SendHero(peer, account, heroId);
			account[Account.SyncKey.heroNum] = account.heroes.Count;
			SendAttributes(peer, account, Account.SyncKey.heroNum);
		}

		void RemoveHero(ServerPeer peer, StoredAccount account, string heroId)
		{
			account.heroes.Remove(heroId);
			peer.Send((byte)S2C.hero, new Dictionary<byte, object> {
				{ (byte)Hero.SyncKey.account, (int)account.id }, { (byte)Hero.SyncKey.id, heroId }, { (byte)Hero.SyncKey.del, true } });
			account[Account.SyncKey.heroNum] = account.heroes.Count;
			SendAttributes(peer, account, Account.SyncKey.heroNum);
		}

		/// <summary>
		/// The stored account as the shared model's Account: attributes, heroes and materials, for its rules.
		/// </summary>
		static Account Model(StoredAccount account)
		{
			ModelAccount model = new ModelAccount(account.id);
			Dictionary<byte, object> values = new Dictionary<byte, object>(account.attributes.Where(a => a.Value != null).ToDictionary(a => a.Key, a => a.Value));
			values[(byte)Account.SyncKey.id] = (int)account.id;
			model.attributes.Fill(values);
			foreach (KeyValuePair<string, int> material in account.materials)
			{
				model.SetMaterial(material.Key, material.Value);
			}
			foreach (KeyValuePair<int, Dictionary<byte, object>> stored in account.buildings)
			{
				Building building = new Building(model, stored.Key);
				building.attributes.Fill(stored.Value);
				model.AddBuilding(building);
			}
			foreach (KeyValuePair<string, Dictionary<byte, object>> stored in account.heroes)
			{
				Hero hero = new Hero(model, stored.Key);
				hero.attributes.Fill(stored.Value);
				model.AddHero(hero);
				foreach (KeyValuePair<Equip.Type, EquipTree> tree in hero.equips)
				{
					Dictionary<byte, object> equips = account.Equips(stored.Key, tree.Key);
					for (int i = 0; i < EquipTree.nodeNum; i++)
					{
						tree.Value.nodes[i].level = (int)equips[(byte)((byte)Equip.SyncKey.level_0 + i)];
					}
					tree.Value.selected = (int)equips[(byte)Equip.SyncKey.selected];
				}
			}
			return model;
		}

		void SendHero(ServerPeer peer, StoredAccount account, string heroId)
		{
			Dictionary<byte, object> message = new Dictionary<byte, object>(account.heroes[heroId]);
			message[(byte)Hero.SyncKey.account] = (int)account.id;
			message[(byte)Hero.SyncKey.id] = heroId;
			peer.Send((byte)S2C.hero, message);
		}

		void GiveMaterial(ServerPeer peer, StoredAccount account, string material, int num)
		{
			account.materials[material] = account.Material(material) + num;
			SendMaterial(peer, account, material);
		}

		void Take(ServerPeer peer, StoredAccount account, string material, int num)
		{
			GiveMaterial(peer, account, material, -num);
		}

		/// <summary>
		/// Takes what a pack (material group) costs: its money, food, wood, deposit and items.
		/// </summary>
		void TakePack(ServerPeer peer, StoredAccount account, string packId)
		{
			MaterialGroup pack = _ExcelSet.Instance.materialGroup.Items[packId];
			account[Account.SyncKey.money] = (int)account[Account.SyncKey.money] - pack.money;
			account[Account.SyncKey.food] = (int)account[Account.SyncKey.food] - pack.food;
			account[Account.SyncKey.wood] = (int)account[Account.SyncKey.wood] - pack.wood;
			account[Account.SyncKey.deposit] = (int)account[Account.SyncKey.deposit] - pack.deposit;
			SendAttributes(peer, account, Account.SyncKey.money, Account.SyncKey.food, Account.SyncKey.wood, Account.SyncKey.deposit);
			foreach (MaterialGroup.Item item in pack.items.Take(pack.maxItems))
			{
				Take(peer, account, item.material == Account.defaultHeroMaterial ? (string)account[Account.SyncKey.leadingRole] : item.material, item.num);
			}
		}
	}

	/// <summary>
	/// The shared model's account, filled from a stored one; the server asks it no queries.
	/// </summary>
	class ModelAccount : Account
	{
		public ModelAccount(uint id) : base(id) { }

		protected override void Query(Dictionary<int, List<object>> dict) { }

		public void AddHero(Hero hero) { _AddHero(hero); }

		public void SetMaterial(string materialID, int num) { _SetMaterial(materialID, num); }

		public void AddBuilding(Building building) { _AddBuilding(building); }
	}

	public partial class StoredAccount
	{
		/// <summary>
		/// Each hero's equipment trees, by type: the selected node and each node's level, by Equip.SyncKey.
		/// </summary>
		readonly Dictionary<string, Dictionary<Equip.Type, Dictionary<byte, object>>> equips = new Dictionary<string, Dictionary<Equip.Type, Dictionary<byte, object>>>();

		public Dictionary<byte, object> Equips(string heroId, Equip.Type type)
		{
			Dictionary<Equip.Type, Dictionary<byte, object>> trees;
			if (!equips.TryGetValue(heroId, out trees))
			{
				equips[heroId] = trees = new Dictionary<Equip.Type, Dictionary<byte, object>>();
			}
			Dictionary<byte, object> tree;
			if (!trees.TryGetValue(type, out tree))
			{
				trees[type] = tree = new Dictionary<byte, object> { { (byte)Equip.SyncKey.selected, -1 } };
				for (int i = 0; i < EquipTree.nodeNum; i++)
				{
					tree[(byte)((byte)Equip.SyncKey.level_0 + i)] = 0;
				}
			}
			return tree;
		}

		/// <summary>
		/// Each hero's skill slots and the skills learnt in them, by SkillTree.SyncKey; at first as the hero's own tree has them.
		/// </summary>
		readonly Dictionary<string, Dictionary<byte, object>> skills = new Dictionary<string, Dictionary<byte, object>>();

		public Dictionary<byte, object> Skills(Hero hero)
		{
			Dictionary<byte, object> tree;
			if (!skills.TryGetValue(hero.id, out tree))
			{
				skills[hero.id] = tree = new Dictionary<byte, object>();
				for (int i = 0; i < SkillTree.MaxSlotCount; i++)
				{
					tree[(byte)((byte)SkillTree.SyncKey.Slot + i)] = (int)hero.skillTree.slot[i];
					tree[(byte)((byte)SkillTree.SyncKey.Branch + i)] = hero.skillTree.branch[i] == null ? null : hero.skillTree.branch[i].ID;
				}
			}
			return tree;
		}
	}
}
