// Stand-in for the game server's social side: mail, attentions (following and fans), visits, chat relay, account
// queries and the ranking lists. Only each request's direct effect on the stored accounts; no game rules beyond that.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using ExitGames.Client.Photon;
using elnovik;
using _ExcelSet = elnovik.excel._ExcelSet;
using static elnovik.OperationCode;

namespace GameServer
{
	public partial class StoredAccount
	{
		/// <summary>
		/// Whether the reward of the account's composite ranking has been taken.
		/// </summary>
		public bool rankRewarded;
		List<Mail> _mails;
		List<uint> _attentions;

		/// <summary>
		/// The account's mail, first read from the seed's mail elements
		/// (&lt;mail id type from title time&gt;content JSON&lt;/mail&gt;).
		/// </summary>
		public List<Mail> mails
		{
			get
			{
				if (_mails == null)
				{
					_mails = new List<Mail>();
					foreach (XmlElement e in seed.Where(e => e.Name == "mail"))
					{
						Mail mail = new Mail();
						mail.id = Convert.ToUInt32(e.GetAttribute("id"));
						mail.type = (Mail.Type)Enum.Parse(typeof(Mail.Type), e.GetAttribute("type"));
						mail.from = Convert.ToUInt32(e.GetAttribute("from"));
						mail.to = id;
						mail.title = e.GetAttribute("title");
						mail.time = DateTime.Parse(e.GetAttribute("time"), CultureInfo.InvariantCulture);
						mail.content.data = e.InnerText;
						_mails.Add(mail);
					}
				}
				return _mails;
			}
		}

		/// <summary>
		/// The ids of the accounts this one follows, first read from the seed's &lt;attention id="..."/&gt; elements.
		/// </summary>
		public List<uint> attentions
		{
			get
			{
				if (_attentions == null)
				{
					_attentions = seed.Where(e => e.Name == "attention").Select(e => Convert.ToUInt32(e.GetAttribute("id"))).ToList();
				}
				return _attentions;
			}
		}

		/// <summary>
		/// The assists done at each followed account's manor, by its id.
		/// </summary>
		public readonly Dictionary<uint, int> assists = new Dictionary<uint, int>();
	}

	public partial class Server
	{
		partial class Session
		{
			/// <summary>
			/// The other account whose manor the session watches after visit(22), null at home.
			/// </summary>
			public StoredAccount visiting;
		}

		/// <summary>
		/// The server's mail page size, as the client's AccountParam mail pageCapacity: a shorter page ends the client's paging.
		/// </summary>
		const int MailPage = 10;

		ServerPeer PeerOf(StoredAccount account)
		{
			return sessions.Where(s => s.Value.account == account).Select(s => s.Key).FirstOrDefault();
		}

		/// <summary>
		/// At login: the accounts followed (each one's attributes, then attention Add), the fans (AddFans) and the
		/// mail counts, key n for Mail.Type n - 1.
		/// </summary>
		void SendSocial(ServerPeer peer, StoredAccount account)
		{
			foreach (uint id in account.attentions)
			{
				SendAttributes(peer, FindAccount(id));
				SendAttention(peer, account, S2CAttention.Add, id);
			}
			foreach (StoredAccount fan in accounts.Values.Where(a => a.attentions.Contains(account.id)))
			{
				SendAttention(peer, account, S2CAttention.AddFans, fan.id);
			}
			Dictionary<byte, object> counts = new Dictionary<byte, object> { { (byte)S2CMail.Mode, (int)S2CMail.count } };
			for (Mail.Type type = Mail.Type.system; type < Mail.Type._Count; type++)
			{
				counts[(byte)(type + 1)] = account.mails.Count(m => m.type == type);
			}
			peer.Send((byte)S2C.mail, counts);
		}

		void SendAttributes(ServerPeer peer, StoredAccount account)
		{
			Dictionary<byte, object> values = new Dictionary<byte, object>(account.attributes);
			values[(byte)Account.SyncKey.id] = (int)account.id;
			peer.Send((byte)S2C.account, values);
		}

		void SendAttention(ServerPeer peer, StoredAccount account, S2CAttention mode, uint other)
		{
			peer.Send((byte)S2C.attention, new Dictionary<byte, object> {
				{ (byte)S2CAttention.Account, (int)account.id }, { (byte)S2CAttention.Mode, (int)mode }, { (byte)S2CAttention.AttentionUser, (int)other } });
		}

		void SendMail(ServerPeer peer, Mail mail)
		{
			peer.Send((byte)S2C.mail, new Dictionary<byte, object> {
				{ (byte)S2CMail.Mode, (int)S2CMail.content },
				{ (byte)Mail.ParameterCode.MAIL_ID, (int)mail.id },
				{ (byte)Mail.ParameterCode.MAIL_TYPE, (int)mail.type },
				{ (byte)Mail.ParameterCode.MAIL_SENDER, (int)mail.from },
				{ (byte)Mail.ParameterCode.MAIL_RECEIVER, (int)mail.to },
				{ (byte)Mail.ParameterCode.MAIL_TITLE, mail.title },
				{ (byte)Mail.ParameterCode.MAIL_TEXT, mail.content.data },
				{ (byte)Mail.ParameterCode.MAIL_TIME, mail.time.ToString() } });
		}

		/// <summary>
		/// Stores a new mail for the receiver and hands it to his session when he is online.
		/// </summary>
		void Post(StoredAccount to, Mail mail)
		{
			mail.id = accounts.Values.SelectMany(a => a.mails).Select(m => m.id).DefaultIfEmpty(0u).Max() + 1;
			mail.to = to.id;
			to.mails.Add(mail);
			ServerPeer peer = PeerOf(to);
			if (peer != null)
			{
				SendMail(peer, mail);
			}
		}

		/// <summary>
		/// mail(25) {0:C2SMail}: receive {1:type, 2:below id (-1 from the newest)} answers a page of that type, newest
		/// first, then requestResult {GROUP_TYPE, SENT_COUNT}; delete {1:id}; rewared {1:id} adds the mail's reward (rt
		/// material: rtn of material rtv) and drops the mail; deleteInType {1:account, 2:type} drops that type.
		/// </summary>
		[Request(C2S.mail)]
		void MailRequest(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			switch ((C2SMail)(int)parameters[0])
			{
			case C2SMail.receive:
				Mail.Type type = (Mail.Type)(int)parameters[1];
				uint below = (uint)(int)parameters[2];
				List<Mail> page = account.mails.Where(m => m.type == type && m.id < below).OrderByDescending(m => m.id).Take(MailPage).ToList();
				foreach (Mail mail in page)
				{
					SendMail(peer, mail);
				}
				peer.Send((byte)S2C.mail, new Dictionary<byte, object> {
					{ (byte)S2CMail.Mode, (int)S2CMail.requestResult },
					{ (byte)Mail.ParameterCode.GROUP_TYPE, (int)type },
					{ (byte)Mail.ParameterCode.SENT_COUNT, page.Count } });
				break;
			case C2SMail.delete:
				account.mails.RemoveAll(m => m.id == (uint)(int)parameters[1]);
				break;
			case C2SMail.rewared:
				Mail claimed = account.mails.FirstOrDefault(m => m.id == (uint)(int)parameters[1]);
				if (claimed == null)
				{
					return;
				}
				account.mails.Remove(claimed);
				object rt = claimed.content["rt"];
				if (rt != null && (int)rt == (int)Mail.RewardType.material)
				{
					GiveMaterial(peer, account, (string)claimed.content["rtv"], (int)claimed.content["rtn"]);
					SendFeedBack(peer, FeedBack.FeedBackType.EFBT_TIPS, FeedBack.tips_get_reward, claimed.content["rtn"]);
				}
				break;
			case C2SMail.deleteInType:
				FindAccount((uint)(int)parameters[1]).mails.RemoveAll(m => m.type == (Mail.Type)(int)parameters[2]);
				break;
			}
		}

		/// <summary>
		/// friend(14) {0:C2SAttention Find, 1:nickname}: the found list (attention FoundList, the found ids from key 3 on), with the
		/// shared model's not-found prompt when no one has that nickname;
		/// a found account not yet followed is followed: attention Add to the follower (after the account's attributes),
		/// AddFans and an attention mail to the one followed.
		/// </summary>
		[Request(C2S.friend)]
		void Friend(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			if ((int)parameters[0] != (int)C2SAttention.Find)
			{
				return;
			}
			StoredAccount found = accounts.Values.FirstOrDefault(a => a != account && a.nickname == (string)parameters[1]);
			Dictionary<byte, object> list = new Dictionary<byte, object> {
				{ (byte)S2CAttention.Account, (int)account.id }, { (byte)S2CAttention.Mode, (int)S2CAttention.FoundList },
				{ (byte)S2CAttention.AttentionEventType, (int)C2SAttention.Find } };
			if (found != null)
			{
				list[3] = (int)found.id;
			}
			peer.Send((byte)S2C.attention, list);
			if (found == null)
			{
				SendFeedBack(peer, FeedBack.FeedBackType.EFBT_TIPS, FeedBack.tips_User_No_Finding);
				return;
			}
			if (account.attentions.Contains(found.id))
			{
				return;
			}
			account.attentions.Add(found.id);
			SendAttributes(peer, found);
			SendAttention(peer, account, S2CAttention.Add, found.id);
			ServerPeer other = PeerOf(found);
			if (other != null)
			{
				SendAttention(other, found, S2CAttention.AddFans, account.id);
			}
			Mail mail = new Mail { type = Mail.Type.friend, from = account.id, title = "attention" };
			mail.content["type"] = "attention";
			Post(found, mail);
		}

		/// <summary>
		/// visit(22) {0:id}: another account is sent whole and appointed in the friend watch mode; one's own id appoints
		/// one's own account again (watch mode none). The scene changes either way.
		/// </summary>
		[Request(C2S.visit)]
		void Visit(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount visited = FindAccount((uint)(int)parameters[0]);
			if (visited == null)
			{
				return;
			}
			session.visiting = visited != session.account ? visited : null;
			if (visited != session.account)
			{
				SendAccount(peer, visited);
			}
			peer.Send((byte)S2C.appointAccount, new Dictionary<byte, object> {
				{ (byte)S2CAppointAccount.Account, (int)visited.id },
				{ (byte)S2CAppointAccount.WatchMode, (int)(visited == session.account ? WatchMode.none : WatchMode.friend) },
				{ (byte)S2CAppointAccount.ChangeScene, true } });
		}

		/// <summary>
		/// A harvest at a followed friend's manor: his ready product goes to his stores, he gets a help mail, and the helper an
		/// extra action (up to the VIP row's extraActions) and attention Assist with the assists done with that friend, which
		/// the same row caps. Other building requests at someone else's manor change nothing.
		/// </summary>
		void Assist(ServerPeer peer, Session session, int position, C2SBuilding sub)
		{
			StoredAccount account = session.account, friend = session.visiting;
			Dictionary<byte, object> building = friend.Building(position);
			if (sub != C2SBuilding.Harvest || !account.attentions.Contains(friend.id) || (int)building[stateKey] != (int)elnovik.Building.State.HARVEST)
			{
				return;
			}
			int done = account.assists.GetValueOrDefault(friend.id);
			int extraActions = _ExcelSet.Instance.vip.Items[account[Account.SyncKey.vip].ToString()].extraActions;
			if (done >= extraActions)
			{
				SendFeedBack(peer, FeedBack.FeedBackType.EFBT_TIPS, FeedBack.tips_AssistTimes_Limit);
				return;
			}
			string product = (string)building[productKey];
			Collect(peer, friend, position);
			SendBuilding(peer, friend, position);
			Mail mail = new Mail { type = Mail.Type.friend, from = account.id, title = "help" };
			mail.content["type"] = "help";
			mail.content["product_id"] = product;
			mail.content["product_num"] = _ExcelSet.Instance.product.Items[product].output;
			Post(friend, mail);
			account.assists[friend.id] = ++done;
			account[Account.SyncKey.assistTimes] = Convert.ToInt32(account.attributes.GetValueOrDefault((byte)Account.SyncKey.assistTimes, 0)) + 1;
			account[Account.SyncKey.extraActionPower] = Math.Min(extraActions, Convert.ToInt32(account.attributes.GetValueOrDefault((byte)Account.SyncKey.extraActionPower, 0)) + 1);
			peer.Send((byte)S2C.attention, new Dictionary<byte, object> { { (byte)S2CAttention.Account, (int)account.id },
				{ (byte)S2CAttention.Mode, (int)S2CAttention.Assist }, { (byte)S2CAttention.AttentionUser, (int)friend.id }, { (byte)S2CAttention.HelpTimes, done } });
			SendAttributes(peer, account, Account.SyncKey.assistTimes, Account.SyncKey.extraActionPower);
		}

		/// <summary>
		/// ChitChat(86) {0:range, 1:sender's id, 2:text}: ChitChat(67) {0:range, 1:sender's nickname, 2:text} to every player
		/// online for world, to the sender and the players he follows for whisper (each client leaves out its own echo).
		/// </summary>
		[Request(C2S.ChitChat)]
		void ChitChat(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			bool world = (byte)parameters[0] == (byte)C2SChitChat.world;
			Dictionary<byte, object> line = new Dictionary<byte, object> { { 0, parameters[0] }, { 1, account.nickname }, { 2, parameters[2] } };
			foreach (KeyValuePair<ServerPeer, Session> other in sessions.ToList())
			{
				if (other.Value.account != null && (world || other.Value.account == account || account.attentions.Contains(other.Value.account.id)))
				{
					other.Key.Send((byte)S2C.ChitChat, line);
				}
			}
		}

		// The boards and the attribute each one ranks by; the composite board ranks by the mean share of the top value
		// on the others.
		static readonly KeyValuePair<RankType, Account.SyncKey>[] boards = {
			new KeyValuePair<RankType, Account.SyncKey>(RankType.Money, Account.SyncKey.money),
			new KeyValuePair<RankType, Account.SyncKey>(RankType.Food, Account.SyncKey.food),
			new KeyValuePair<RankType, Account.SyncKey>(RankType.Competition, Account.SyncKey.score),
			new KeyValuePair<RankType, Account.SyncKey>(RankType.Fighting, Account.SyncKey.fighting),
			new KeyValuePair<RankType, Account.SyncKey>(RankType.Level, Account.SyncKey.level) };

		static readonly Dictionary<RankType, Account.SyncKey> rankKeys = new Dictionary<RankType, Account.SyncKey> {
			{ RankType.Money, Account.SyncKey.moneyRank }, { RankType.Food, Account.SyncKey.foodRank },
			{ RankType.Competition, Account.SyncKey.competitionRank }, { RankType.Fighting, Account.SyncKey.fightingRank },
			{ RankType.Level, Account.SyncKey.levelRank }, { RankType.Composite, Account.SyncKey.compositeRank } };

		/// <summary>
		/// rankinglist(30): ranks the stored accounts that have a nickname on each board, stores each one's place in its
		/// *Rank attributes, sends the asker's attributes and then rankinglist(33) {0:JSON list of RankingList}, the RankConfig's
		/// top of each board; the composite entry's Reward is 1 once its reward is taken.
		/// </summary>
		[Request(C2S.rankinglist)]
		void RankingRequest(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			List<StoredAccount> ranked = accounts.Values.Where(a => a.nickname != null).ToList();
			Dictionary<StoredAccount, double> composite = ranked.ToDictionary(a => a, a => 0.0);
			List<RankingList> list = new List<RankingList>();
			foreach (KeyValuePair<RankType, Account.SyncKey> board in boards)
			{
				double top = ranked.Max(a => Convert.ToDouble(a[board.Value]));
				foreach (StoredAccount a in ranked)
				{
					composite[a] += top > 0 ? Convert.ToDouble(a[board.Value]) / top / boards.Length : 0;
				}
				Rank(list, board.Key, ranked.ToDictionary(a => a, a => Convert.ToDouble(a[board.Value])), v => ((long)v).ToString());
			}
			Rank(list, RankType.Composite, composite, v => v.ToString("0.0000", System.Globalization.CultureInfo.InvariantCulture));
			SendAttributes(peer, session.account);
			peer.Send((byte)S2C.rankinglist, new Dictionary<byte, object> { { 0, LitJson.JsonMapper.ToJson(list) } });
		}

		void Rank(List<RankingList> list, RankType type, Dictionary<StoredAccount, double> values, Func<double, string> text)
		{
			int rank = 0;
			foreach (KeyValuePair<StoredAccount, double> entry in values.OrderByDescending(v => v.Value).ThenBy(v => v.Key.id))
			{
				entry.Key[rankKeys[type]] = ++rank;
				if (rank > elnovik.xml._XmlSet.Instance.rankConfig.RankTop)
				{
					continue;
				}
				list.Add(new RankingList {
					ID = list.Count + 1, AccountID = (int)entry.Key.id, Nickname = entry.Key.nickname, RankValue = text(entry.Value), Rank = rank,
					Type = type, CreateTime = DateTime.Today, Camp = (Account.CampKey)Convert.ToInt32(entry.Key[Account.SyncKey.camp]),
					Reward = type == RankType.Composite && entry.Key.rankRewarded ? 1 : 0 });
			}
		}

		/// <summary>
		/// rankReward(47): once, the package of the RankConfig reward tier that holds the account's composite rank: its money,
		/// food and wood, and its materials (account(2), material(8)).
		/// </summary>
		[Request(C2S.rankReward)]
		void RankReward(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = session.account;
			int rank = (int)account[Account.SyncKey.compositeRank];
			elnovik.xml.RankConfig.Reward tier = elnovik.xml._XmlSet.Instance.rankConfig.RankReward.FirstOrDefault(r => rank >= r.min && rank <= r.max);
			if (account.rankRewarded || tier == null)
			{
				return;
			}
			account.rankRewarded = true;
			elnovik.excel.MaterialGroup package = elnovik.excel._ExcelSet.Instance.materialGroup.Items[tier.package];
			account[Account.SyncKey.money] = (int)account[Account.SyncKey.money] + package.money;
			account[Account.SyncKey.food] = (int)account[Account.SyncKey.food] + package.food;
			account[Account.SyncKey.wood] = (int)account[Account.SyncKey.wood] + package.wood;
			SendAttributes(peer, account);
			foreach (elnovik.excel.MaterialGroup.Item item in package.items)
			{
				GiveMaterial(peer, account, item.material, item.num);
			}
		}

		/// <summary>
		/// queryAccount(18) {0:id, 1:QueryCategory, 2...:keys}: Attribute answers the account's attributes (account(2)),
		/// Hero its heroes (hero(5)), Garrison the garrisons at the keys (garrison(6)), Competition its record (competition(27)).
		/// </summary>
		[Request(C2S.queryAccount)]
		void QueryAccount(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			StoredAccount account = FindAccount((uint)(int)parameters[0]);
			if (account == null)
			{
				return;
			}
			switch ((Account.QueryCategory)(int)parameters[1])
			{
			case Account.QueryCategory.Attribute:
				SendAttributes(peer, account);
				break;
			case Account.QueryCategory.Hero:
				foreach (KeyValuePair<string, Dictionary<byte, object>> hero in account.heroes)
				{
					Dictionary<byte, object> message = new Dictionary<byte, object>(hero.Value);
					message[(byte)Hero.SyncKey.account] = (int)account.id;
					message[(byte)Hero.SyncKey.id] = hero.Key;
					peer.Send((byte)S2C.hero, message);
				}
				break;
			case Account.QueryCategory.Garrison:
				account.LoadMilitary();
				for (byte i = (byte)ParameterCode.S2CAccount.Key.Args; parameters.ContainsKey(i); i++)
				{
					if (account.garrisons.ContainsKey(Convert.ToInt32(parameters[i])))
					{
						SendGarrison(peer, account, Convert.ToInt32(parameters[i]));
					}
				}
				break;
			case Account.QueryCategory.Competition:
				SendCompetition(peer, account);
				break;
			}
		}
	}
}
