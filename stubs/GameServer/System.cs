// Stand-in for the game server's notices: the notice list of www/notices.json, and the scrolling notices of the seed file
// (<scrollNotice> elements), sent to each session that logs in; the prompts a request's effect calls for (feedback, makeUp).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using ExitGames.Client.Photon;
using elnovik;
using static elnovik.OperationCode;

namespace GameServer
{
	public partial class Server
	{
		/// <summary>
		/// notice(31): notice(35) {0: the JSON list of notices}; with a raider and his opponent, the raid's notice (Arena.cs).
		/// </summary>
		[Request(C2S.notice)]
		void Notice(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			if (parameters.ContainsKey(0))
			{
				RaidNotice(peer, session, parameters);
				return;
			}
			string file = Path.Combine(WwwRoot, "notices.json");
			peer.Send((byte)S2C.notice, new Dictionary<byte, object> { { 0, File.Exists(file) ? File.ReadAllText(file) : "[]" } });
		}

		/// <summary>
		/// scrollNotice(49) {0 id, 1 title, 2 content, 3 created, 4 times to scroll, 5 order, 6 type} for each scrolling notice of the seed.
		/// </summary>
		void SendScrollNotices(ServerPeer peer)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(DataFile);
			foreach (XmlElement e in doc.DocumentElement.GetElementsByTagName("scrollNotice"))
			{
				peer.Send((byte)S2C.scrollNotice, new Dictionary<byte, object> {
					{ 0, int.Parse(e.GetAttribute("id")) }, { 1, e.GetAttribute("title") }, { 2, e.GetAttribute("content") },
					{ 3, DateTime.Parse(e.GetAttribute("created"), CultureInfo.InvariantCulture) }, { 4, int.Parse(e.GetAttribute("state")) },
					{ 5, int.Parse(e.GetAttribute("order")) }, { 6, int.Parse(e.GetAttribute("type")) } });
			}
		}

		/// <summary>
		/// feedback(34) {0 type, 1 text key, 2.. its arguments}: a prompt of the request's effect that the client shows.
		/// </summary>
		void SendFeedBack(ServerPeer peer, FeedBack.FeedBackType type, string text, params object[] args)
		{
			Dictionary<byte, object> values = new Dictionary<byte, object> { { 0, (int)type }, { 1, text } };
			for (int i = 0; i < args.Length; i++)
			{
				values[(byte)(2 + i)] = args[i];
			}
			peer.Send((byte)S2C.feedback, values);
		}

		/// <summary>
		/// makeUp(56) {0 the made-up hero}: the account's leading role, raised a star, is made up as its template's herpUpdate names.
		/// </summary>
		void SendMakeUp(ServerPeer peer, StoredAccount account, string heroId)
		{
			string madeUp = elnovik.excel._ExcelSet.Instance.hero.Items[heroId].herpUpdate;
			if (madeUp != null && heroId == (string)account[Account.SyncKey.leadingRole])
			{
				peer.Send((byte)S2C.makeUp, new Dictionary<byte, object> { { 0, madeUp } });
			}
		}
	}
}
