// Stand-in game server (see Server.cs): the requests of getting in (role select, newbie school and sign-up).
using System.Collections.Generic;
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
	}
}
