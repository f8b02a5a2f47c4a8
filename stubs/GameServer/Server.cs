// Plain stand-in for the game's server (not a rebuilt server): keeps accounts in memory, seeded from data/accounts.xml,
// and answers each request the client sends with the messages the client's handlers parse: the request's effect on the
// stored state, where a value is a game rule's outcome computed with the shared model (elnovik's classes, tables and
// configs) from that state. Charges are never paid. It also serves the files of www/ over HTTP (see FileServer).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml;
using ExitGames.Client.Photon;
using elnovik;
using static elnovik.OperationCode;

namespace GameServer
{
	/// <summary>
	/// Start listens for Photon peers on 127.0.0.1:port and for HTTP on 127.0.0.1:httpPort (0 picks a free port;
	/// Port and HttpPort give the ones in use). What is stored and what arrived can be read at any time.
	/// </summary>
	public partial class Server
	{
		// One connected client: the device it joined as and the account it logged in to.
		partial class Session
		{
			public string device;
			public StoredAccount account;
			public bool paused;
		}

		/// <summary>
		/// Marks a method (ServerPeer, Session, Dictionary&lt;byte, object&gt;) of this class, in any of its files, as the handler of a request.
		/// </summary>
		[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
		class RequestAttribute : Attribute
		{
			public readonly C2S code;

			public RequestAttribute(C2S code) { this.code = code; }
		}

		delegate void Handler(ServerPeer peer, Session session, Dictionary<byte, object> parameters);

		readonly Dictionary<C2S, Handler> handlers = new Dictionary<C2S, Handler>();

		readonly object sync = new object();
		readonly Dictionary<uint, StoredAccount> accounts = new Dictionary<uint, StoredAccount>();
		readonly Dictionary<ServerPeer, Session> sessions = new Dictionary<ServerPeer, Session>();
		XmlElement newAccount;
		PhotonListener listener;
		FileServer files;

		/// <summary>
		/// The seed file; data/accounts.xml beside the program unless set before Start.
		/// </summary>
		public string DataFile = Path.Combine(AppContext.BaseDirectory, "data", "accounts.xml");

		/// <summary>
		/// The folder served over HTTP; www/ beside the program unless set before Start.
		/// </summary>
		public string WwwRoot = Path.Combine(AppContext.BaseDirectory, "www");

		/// <summary>
		/// Where each request and what it did is logged.
		/// </summary>
		public TextWriter Log = Console.Out;

		public int Port
		{
			get { return listener.Port; }
		}

		public int HttpPort
		{
			get { return files.Port; }
		}

		/// <summary>
		/// A copy of the stored accounts, by id.
		/// </summary>
		public List<StoredAccount> Accounts
		{
			get { lock (sync) return accounts.Values.OrderBy(a => a.id).ToList(); }
		}

		public StoredAccount FindAccount(uint id)
		{
			StoredAccount account;
			lock (sync) return accounts.TryGetValue(id, out account) ? account : null;
		}

		public void Start(int port, int httpPort)
		{
			// The same codes as the client's, so both ends read DateTime and AccountHead alike.
			PhotonPeer.RegisterType(typeof(DateTime), 0, CustomTypes.Serialize_DateTime, CustomTypes.Deserialize_DateTime);
			PhotonPeer.RegisterType(typeof(AccountHead), 1, CustomTypes.Serialize_AccountHead, CustomTypes.Deserialize_AccountHead);
			foreach (System.Reflection.MethodInfo method in GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic))
			{
				foreach (RequestAttribute request in method.GetCustomAttributes(typeof(RequestAttribute), false))
				{
					handlers[request.code] = (Handler)Delegate.CreateDelegate(typeof(Handler), this, method);
				}
			}
			// The shared model's tables and configs, which the answers are computed with: the client's Resources beside the program, unless a
			// client in this process loaded them already.
			if (elnovik.excel._ExcelSet.Instance == null)
			{
				new ExcelSet().Setup();
				new XmlSet().Setup();
			}
			LoadSeed();
			listener = new PhotonListener(IPAddress.Loopback, port);
			listener.RequestReceived += OnRequest;
			listener.PeerDisconnected += OnDisconnected;
			listener.Start();
			files = new FileServer(WwwRoot, Log);
			files.Start(httpPort);
			Log.WriteLine("Game server on 127.0.0.1:{0}, files on http://127.0.0.1:{1}/", Port, HttpPort);
		}

		public void Stop()
		{
			listener.Stop();
			files.Stop();
		}

		void LoadSeed()
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(DataFile);
			lock (sync)
			{
				accounts.Clear();
				foreach (XmlElement element in doc.DocumentElement.GetElementsByTagName("account"))
				{
					StoredAccount account = new StoredAccount(Convert.ToUInt32(element.GetAttribute("id")), element.GetAttribute("device"));
					account.Load(element);
					accounts[account.id] = account;
				}
				newAccount = doc.DocumentElement["newAccount"];
			}
		}

		void OnRequest(ServerPeer peer, byte code, Dictionary<byte, object> parameters)
		{
			lock (sync)
			{
				Session session;
				if (!sessions.TryGetValue(peer, out session))
				{
					sessions[peer] = session = new Session();
				}
				Handler handler;
				switch ((C2S)code)
				{
				case C2S.join: Join(peer, session, parameters); break;
				case C2S.login: Login(peer, session, parameters); break;
				case C2S.gameState: GameState(peer, session, parameters); break;
				case C2S.logout: Logout(session); break;
				case C2S.gamePause: session.paused = (bool)parameters[0]; break;
				default:
					if (!handlers.TryGetValue((C2S)code, out handler))
					{
						Log.WriteLine("Unhandled request {0}({1}) {{{2}}}: no answer", (C2S)code, code, string.Join(", ", (parameters ?? new Dictionary<byte, object>()).Select(p => p.Key + ":" + p.Value)));
						return;
					}
					handler(peer, session, parameters ?? new Dictionary<byte, object>());
					break;
				}
				Log.WriteLine("Request {0}({1}) handled", (C2S)code, code);
			}
		}

		void OnDisconnected(ServerPeer peer)
		{
			lock (sync)
			{
				Session session;
				if (sessions.TryGetValue(peer, out session))
				{
					Logout(session);
					sessions.Remove(peer);
				}
			}
		}

		/// <summary>
		/// join(0) {UID, Login, GCUID, Name}: the device's account heads. A rejoin (Login false) goes on with the
		/// account the device last logged in to.
		/// </summary>
		void Join(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			session.device = (string)parameters[(byte)C2SJoinGame.UID];
			List<StoredAccount> own = accounts.Values.Where(a => a.device == session.device).OrderBy(a => a.id).ToList();
			if (!(bool)parameters[(byte)C2SJoinGame.Login])
			{
				session.account = own.OrderBy(a => a.logoffTime).LastOrDefault();
			}
			Dictionary<byte, object> heads = new Dictionary<byte, object>();
			for (int i = 0; i < own.Count; i++)
			{
				heads[(byte)i] = own[i].Head();
			}
			peer.Send((byte)S2C.accountHeadList, heads);
		}

		/// <summary>
		/// login(1) {0:0 by id, 1:id}: the account's data, appointAccount and join(21) {0:true}. An id that is no
		/// account (uint.MaxValue) makes a new account for the device; one of another device is refused with
		/// exception(0) accountLost. A login by name (0:1) is not kept: join(21) {0:false}.
		/// </summary>
		void Login(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			if ((int)parameters[0] != (int)C2SLogin.auto)
			{
				peer.Send((byte)S2C.join, new Dictionary<byte, object> { { 0, false } });
				return;
			}
			StoredAccount account;
			if (!accounts.TryGetValue((uint)(int)parameters[1], out account))
			{
				account = new StoredAccount(accounts.Keys.DefaultIfEmpty(0u).Max() + 1, session.device);
				if (newAccount != null)
				{
					account.Load(newAccount);
				}
				accounts[account.id] = account;
				Log.WriteLine("New account {0} for device {1}", account.id, account.device);
			}
			else if (account.device != session.device)
			{
				peer.Send((byte)S2C.exception, new Dictionary<byte, object> { { 0, (int)S2CException.accountLost } });
				return;
			}
			session.account = account;
			SendAccount(peer, account);
			SendSocial(peer, account);
			peer.Send((byte)S2C.serverTime, new Dictionary<byte, object> { { 0, DateTime.Now } });
			peer.Send((byte)S2C.appointAccount, new Dictionary<byte, object> {
				{ (byte)S2CAppointAccount.Account, (int)account.id },
				{ (byte)S2CAppointAccount.WatchMode, (int)WatchMode.none },
				{ (byte)S2CAppointAccount.ChangeScene, false } });
			peer.Send((byte)S2C.join, new Dictionary<byte, object> { { 0, true } });
			SendScrollNotices(peer);
		}

		/// <summary>
		/// Everything the client keeps of an account: account(2) first (the client's self), then its buildings,
		/// heroes, materials, tutorials, timers and sciences.
		/// </summary>
		void SendAccount(ServerPeer peer, StoredAccount account)
		{
			int id = (int)account.id;
			SendAttributes(peer, account);
			foreach (KeyValuePair<int, Dictionary<byte, object>> building in account.buildings)
			{
				Dictionary<byte, object> message = new Dictionary<byte, object>(building.Value);
				message[(byte)S2CBuilding.Account] = id;
				message[(byte)S2CBuilding.Location] = building.Key;
				peer.Send((byte)S2C.building, message);
			}
			foreach (KeyValuePair<string, Dictionary<byte, object>> hero in account.heroes)
			{
				Dictionary<byte, object> message = new Dictionary<byte, object>(hero.Value);
				message[(byte)Hero.SyncKey.account] = id;
				message[(byte)Hero.SyncKey.id] = hero.Key;
				peer.Send((byte)S2C.hero, message);
			}
			foreach (KeyValuePair<string, int> material in account.materials)
			{
				SendMaterial(peer, account, material.Key);
			}
			foreach (KeyValuePair<string, int> tutorial in account.tutorials)
			{
				peer.Send((byte)S2C.tutorial, new Dictionary<byte, object> {
					{ (byte)S2CTutorial.Account, id }, { (byte)S2CTutorial.TutorialID, tutorial.Key }, { (byte)S2CTutorial.Step, tutorial.Value } });
			}
			foreach (KeyValuePair<int, float> timer in account.timers)
			{
				peer.Send((byte)S2C.timer, new Dictionary<byte, object> {
					{ (byte)S2CTimer.Account, id }, { (byte)S2CTimer.SystemId, timer.Key }, { (byte)S2CTimer.Time, timer.Value } });
			}
			SendSciences(peer, account);
			SendMissions(peer, account);
		}

		/// <summary>
		/// gameState(4) {0:type}: the account is now in that state; gameState(12) {0:type} tells the client to go.
		/// </summary>
		void GameState(ServerPeer peer, Session session, Dictionary<byte, object> parameters)
		{
			int type = (int)parameters[0];
			if (session.account != null)
			{
				session.account.gameState = type;
			}
			peer.Send((byte)S2C.gameState, new Dictionary<byte, object> { { 0, type } });
			if (type == (int)elnovik.GameState.Type.practice && session.account != null)
			{
				// The practice scene opens on the challenge under way, or its main window.
				SendPractice(peer, session.account);
			}
			if (type == (int)elnovik.GameState.Type.randomWar && session.account != null)
			{
				// The war opens on the choice of an opponent, with the account's record.
				SendCompetition(peer, session.account);
				peer.Send((byte)S2C.randomWar, new Dictionary<byte, object> { { 0, (int)S2CRandomWar.Mode }, { 1, (int)elnovik.RandomWarMode.select } });
			}
		}

		/// <summary>
		/// logout(15), or the connection's end: the account is logged off now.
		/// </summary>
		void Logout(Session session)
		{
			if (session.account != null)
			{
				session.account.logoffTime = DateTime.Now;
				session.account = null;
			}
		}
	}
}
