// Stand-in game server (see Server.cs): the requests of getting in (role select, newbie school and sign-up).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using ExitGames.Client.Photon;
using elnovik;
using elnovik.excel;
using static elnovik.OperationCode;

namespace GameServer
{
	public partial class Server
	{
		/// <summary>
		/// heroSelect(3) {0:heroID}: an account with no leading role takes that hero of the hero table as its leading role;
		/// account(2) carries the role, hero(5) the new hero (its values as the shared model's Hero starts them).
		/// </summary>
		[Request(C2S.heroSelect)]
		void HeroSelect(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			string heroID = parameters[0] as string;
			StoredAccount account = session.account;
			if (account == null || account[Account.SyncKey.leadingRole] != null || heroID == null || !_ExcelSet.Instance.hero.Items.ContainsKey(heroID))
			{
				Log.WriteLine("heroSelect {0}: no such hero, or the account has its role", heroID);
				return;
			}
			account[Account.SyncKey.leadingRole] = heroID;
			Dictionary<byte, object> hero = StoreHero(account, heroID);
			SendAttributes(peer, account, Account.SyncKey.leadingRole, Account.SyncKey.heroNum);
			peer.Send((byte)S2C.hero, hero);
		}
		/// <summary>
		/// Stores a new hero of that template, with the values the shared model's Hero starts with, and counts it in heroNum; gives its hero(5) message.
		/// </summary>
		Dictionary<byte, object> StoreHero(StoredAccount account, string heroID)
		{
			elnovik.Hero model = new elnovik.Hero(null, heroID);
			Dictionary<byte, object> hero = new Dictionary<byte, object>();
			for (elnovik.Hero.SyncKey key = elnovik.Hero.SyncKey.Start; key < elnovik.Hero.SyncKey.Count; key++)
			{
				hero[(byte)key] = model.attributes[(byte)key];
			}
			account.heroes[heroID] = hero;
			account[Account.SyncKey.heroNum] = account.heroes.Count;
			Dictionary<byte, object> message = new Dictionary<byte, object>(hero);
			message[(byte)elnovik.Hero.SyncKey.account] = (int)account.id;
			message[(byte)elnovik.Hero.SyncKey.id] = heroID;
			return message;
		}

		/// <summary>
		/// account(2) with the account's id and the given attributes.
		/// </summary>
		void SendAttributes(ServerPeer peer, StoredAccount account, params Account.SyncKey[] keys)
		{
			Dictionary<byte, object> values = new Dictionary<byte, object> { { (byte)Account.SyncKey.id, (int)account.id } };
			foreach (Account.SyncKey key in keys)
			{
				values[(byte)key] = account[key];
			}
			peer.Send((byte)S2C.account, values);
		}

		/// <summary>
		/// tutorial(12) {ID, Value}: the account's tutorial record is now at that step; tutorial(18) gives the record back.
		/// </summary>
		[Request(C2S.tutorial)]
		void Tutorial(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			string id = (string)parameters[(byte)ParameterCode.Tutorial.Key.ID];
			int step = (int)parameters[(byte)ParameterCode.Tutorial.Key.Value];
			session.account.tutorials[id] = step;
			peer.Send((byte)S2C.tutorial, new Dictionary<byte, object> {
				{ (byte)S2CTutorial.Account, (int)session.account.id }, { (byte)S2CTutorial.TutorialID, id }, { (byte)S2CTutorial.Step, step } });
		}

		/// <summary>
		/// school(13) {0:C2SSchool, 1:stage}: Battle starts that stage's battle (the newbie battle, battleParam.stage.newbie01), which
		/// the account's leading hero fights; after a win the client moves its fight tutorial on itself.
		/// </summary>
		[Request(C2S.school)]
		void School(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			string stageID = parameters[1] as string;
			if ((C2SSchool)(int)parameters[0] != C2SSchool.Battle || stageID == null || !_ExcelSet.Instance.stage.Items.ContainsKey(stageID))
			{
				Log.WriteLine("school {0}: no such stage", stageID);
				return;
			}
			StartBattle(peer, session, stageID, null);
		}

		bool NicknameTaken(string nickname)
		{
			return accounts.Values.Any(a => string.Equals(a.nickname, nickname, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// checkAccAndNick(21) {0:nickname}: checkAccAndNick(26) {0:true} when an account has that nickname.
		/// </summary>
		[Request(C2S.checkAccAndNick)]
		void CheckAccAndNick(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			peer.Send((byte)S2C.checkAccAndNick, new Dictionary<byte, object> { { 0, NicknameTaken((string)parameters[0]) } });
		}

		/// <summary>
		/// register(20) {0:nickname}: an account with no nickname takes that one, when no account has it; account(2) tells the client.
		/// </summary>
		[Request(C2S.register)]
		void Register(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			string nickname = (string)parameters[0];
			if (!string.IsNullOrEmpty(session.account.nickname) || NicknameTaken(nickname))
			{
				Log.WriteLine("register {0}: the account has a nickname, or the name is taken", nickname);
				return;
			}
			session.account[Account.SyncKey.nickname] = nickname;
			SendAttributes(peer, session.account, Account.SyncKey.nickname);
		}

		/// <summary>
		/// selectCamp(26) {Type:camp}: an account of no camp joins that one; account(2) tells the client, and selectCamp(31) {HeroID}
		/// names the leading role that introduces itself.
		/// </summary>
		[Request(C2S.selectCamp)]
		void SelectCamp(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			int camp = Convert.ToInt32(parameters[(byte)ParameterCode.C2SAccount.Key.Type]);
			if (Convert.ToInt32(session.account[Account.SyncKey.camp]) != (int)Account.CampKey.None || !Enum.IsDefined(typeof(Account.CampKey), camp) || camp == (int)Account.CampKey.None)
			{
				Log.WriteLine("selectCamp {0}: the account has a camp, or there is no such camp", camp);
				return;
			}
			session.account[Account.SyncKey.camp] = camp;
			SendAttributes(peer, session.account, Account.SyncKey.camp);
			peer.Send((byte)S2C.selectCamp, new Dictionary<byte, object> { { (byte)S2CSelectCamp.HeroID, session.account[Account.SyncKey.leadingRole] } });
		}
	}
}
