using UnityEngine;
using ExitGames.Client.Photon;
using System.Collections.Generic;
using System.Threading;
using belratia.client;
using cslib;
using cslib.LitJson;
using LitJson;

public class Client : PhotonClient
{
	private Queue<Message> msgResponseQueue = new Queue<Message>();
	private Queue<Message> msgRequestQueue = new Queue<Message>();	
	public float reconnectTime = 5f;
	private int suspendRegister = 0;						
	private StateDriver stateDriver = new StateDriver();
	private static DeviceLevel _deviceLevel = DeviceLevel.unknown;
	private bool _bgs = false;

	public Client()
	{
		instance = this;
	}
	public static Client instance { get; private set; }

	public ServerInfo serverInfo { get; private set; }

	protected override string ServerAddress
	{
		get
		{
			return serverInfo != null ? serverInfo.gameAddr : null;
		}
	}

	public static DeviceLevel DeviceLevel
	{
		get
		{
			// Computed once and cached; a graphics vendor containing "Vivante" in any case marks
			// the device as lack.
			if (_deviceLevel == DeviceLevel.unknown)
			{
				if (SystemInfo.graphicsDeviceVendor.IndexOf("Vivante", System.StringComparison.OrdinalIgnoreCase) >= 0)
				{
					_deviceLevel = DeviceLevel.lack;
				}
				else
				{
					_deviceLevel = DeviceLevel.normal;
				}
			}

			return _deviceLevel;
		}
	}

	public elnovik.WatchMode watchMode { get; private set; }

	public ClientGameState currentState { get { return stateDriver.current as ClientGameState; } }

	public ClientGameState finalState { get { return stateDriver.final as ClientGameState; } }

	public GsLogin gsLogin { get { return stateDriver.Get((int)elnovik.GameState.Type.login) as GsLogin; } }

	public GsRoleSelect gsRoleSelect { get { return stateDriver.Get((int)elnovik.GameState.Type.roleSelect) as GsRoleSelect; } }

	public GsManor gsManor { get { return stateDriver.Get((int)elnovik.GameState.Type.manor) as GsManor; } }

	public GsLobby gsLobby { get { return stateDriver.Get((int)elnovik.GameState.Type.lobby) as GsLobby; } }

	public GsBattle gsBattle { get { return stateDriver.Get((int)elnovik.GameState.Type.battle) as GsBattle; } }
	public GsMission gsMission { get { return stateDriver.Get((int)elnovik.GameState.Type.mission) as GsMission; } }
	public GsDomain gsDomain { get { return stateDriver.Get((int)elnovik.GameState.Type.domain) as GsDomain; } }
	public GsSchool gsSchool { get { return stateDriver.Get((int)elnovik.GameState.Type.school) as GsSchool; } }
	public GsRandomWar gsRandomWar { get { return stateDriver.Get((int)elnovik.GameState.Type.randomWar) as GsRandomWar; } }
	public GsPractice gsPractice { get { return stateDriver.Get((int)elnovik.GameState.Type.practice) as GsPractice; } }
	public GsPVP gsPVP { get { return stateDriver.Get((int)elnovik.GameState.Type.pvp) as GsPVP; } }

	public bool backgroudService
	{
		get { return _bgs; }
		set
		{
			_bgs = value;
			if (value)
			{
				// Every assignment of true starts one more thread; each loops until the flag is
				// cleared and notices this within about 100 ms.
				Thread threadService = new Thread(new ThreadStart(ServiceThread));
				threadService.Start();
			}
		}
	}

	private void Awake()
	{
		Client[] others = (Client[])GameObject.FindObjectsOfType(typeof(Client));

		// When this is the only Client the loop does nothing; otherwise every other Client's whole
		// GameObject is destroyed.
		for (int i = 0; i < others.Length && others.Length > 1; ++i)
		{
			if (others[i] == this)
			{
				continue;
			}
			GameObject go = others[i].gameObject;
			DestroyImmediate(go);
		}
	}

	public override void Start()
	{
		DontDestroyOnLoad(transform.gameObject);

		stateDriver.Set((int)elnovik.GameState.Type.none, null);
		stateDriver.Set((int)elnovik.GameState.Type.login, new GsLogin());
		stateDriver.Set((int)elnovik.GameState.Type.roleSelect, new GsRoleSelect());
		stateDriver.Set((int)elnovik.GameState.Type.manor, new GsManor());
		stateDriver.Set((int)elnovik.GameState.Type.lobby, new GsLobby());
		stateDriver.Set((int)elnovik.GameState.Type.battle, new GsBattle());
		stateDriver.Set((int)elnovik.GameState.Type.mission, new GsMission());
		stateDriver.Set((int)elnovik.GameState.Type.domain, new GsDomain());
		stateDriver.Set((int)elnovik.GameState.Type.school, new GsSchool());
		stateDriver.Set((int)elnovik.GameState.Type.randomWar, new GsRandomWar());
		stateDriver.Set((int)elnovik.GameState.Type.practice, new GsPractice());
		stateDriver.Set((int)elnovik.GameState.Type.pvp, new GsPVP());
		// Every state object is registered before the first switch, and the driver starts in
		// none, which has no state object.
		stateDriver.Switch((int) elnovik.GameState.Type.none);

		RegistCustomTypes();

		// jo is set only here, so every JavaRequest call made before Start throws.
		Java_Initialize();

		// register response before reciecve message
		RegistResponse();

		MissionHelper.Instance.RegistEvents();

		AccountSet.Instance.RegistResponse(this);
		AccountSet.Instance.appointEvent += this.OnAppointAccount;

		ServerInfo last = Singleton<SingletonLastLoginList>.Instance.LastServerInfo;
		// Preselects the last used server; without one serverInfo stays null and ServerAddress
		// returns null.
		if (last != null)
		{
			serverInfo = last;
		}

        base.Start();
	}

	void OnApplicationPause(bool pauseStatus)
	{
		// Sent only while connected, so a pause while offline is never reported.
		if(this.NetState == ClientState.Connected)
			{
			Dictionary<byte, object> parameters = new Dictionary<byte, object>();
			parameters[(byte)0] = pauseStatus;
			instance.SendRequest((byte)elnovik.OperationCode.C2S.gamePause, parameters);		
		}
	}

	private void RegistCustomTypes()
	{
		// Type codes 0 and 1 must match the ones the server registers, and they must be in place
		// before any DateTime or AccountHead is sent or received.
		PhotonPeer.RegisterType(typeof(System.DateTime), 0, elnovik.CustomTypes.Serialize_DateTime, elnovik.CustomTypes.Deserialize_DateTime);
		PhotonPeer.RegisterType(typeof(elnovik.AccountHead), 1, elnovik.CustomTypes.Serialize_AccountHead, elnovik.CustomTypes.Deserialize_AccountHead);
	}

	void OnEnable()
	{
		backgroudService = false;
	}

	void OnDisable()
	{
		// While disabled, Update no longer runs, so the background thread keeps outgoing commands
		// flowing; OnEnable and OnDestroy stop it.
		backgroudService = true;
	}

	void OnDestroy()
	{
		backgroudService = false;

		// stop respond response from server
		UnRegistResponse();

		MissionHelper.Instance.UnRegistEvents();

		AccountSet.Instance.UnRegistResponse(this);
		AccountSet.Instance.appointEvent -= this.OnAppointAccount;
	}

	public void ServiceThread()
	{
		while (backgroudService)
		{
			// phton sdk not support multi thread execetion
			if (NetState == ClientState.Connected)
			{
				// SendOutgoingCommands returns true while more commands remain, so this drains
				// everything pending in one pass.
				while (Peer.SendOutgoingCommands())
				{

				}
			}
			Thread.Sleep(100);
		}
	}

	public override void Update()
	{
		base.Update();

		// resend delayed messages on connection
		if (NetState == ClientState.Connected)
		{
			// Queued requests are replayed before the state driver updates in the same frame.
			if(msgRequestQueue.Count > 0)
			{
				SendQueuedRequest();
			}
		}

		AccountSet.Instance.Update(Time.deltaTime);

		stateDriver.Update(Time.deltaTime);
	}

	// call local change state
	public void ChangeState(elnovik.GameState.Type type)
	{
		stateDriver.Switch((int) type);
	}

	public override void OnStatusChanged(StatusCode statusCode)
	{
		base.OnStatusChanged(statusCode);

		if (currentState != null)
		{
			currentState.OnStatusChanged(statusCode);
		}
	}

	private void OnAppointAccount(elnovik.WatchMode _watchMode, bool _manual)
	{
		// The switch below acts on the mode held before this call; the new mode is stored first,
		// and a non-manual appointment only records it.
		var watchMode = this.watchMode;
		this.watchMode = _watchMode;

		if (!_manual)
		{
			return;
		}

		switch (watchMode)
		{
		case elnovik.WatchMode.friend:
		case elnovik.WatchMode.none:
			EnterManor();
			break;
		case elnovik.WatchMode.prey:
			RequestChangeState(elnovik.GameState.Type.randomWar);
			break;
		}
	}

	// reach manor by any means
	private void EnterManor()
	{
		// If the manor is already the target, only the account shown in its scene is reset instead
		// of switching state again.
		if (finalState == gsManor)
		{			
			gsManor.SceneMain.ResetAccount();
		}
		else
		{
			ChangeState(elnovik.GameState.Type.manor);
		}
	}

	public void NetResume()
	{
		// Waits reconnectTime seconds, 5 by default, before connecting.
		StartCoroutine(DelayReconnect(reconnectTime));
	}

	public void ReConnect(ServerInfo si)
	{
		// Disconnect before replacing serverInfo so the delayed Connect uses the new address.
		Disconnect();

		serverInfo = si;
		StartCoroutine(DelayReconnect(0.2f));
	}

	private System.Collections.IEnumerator DelayReconnect(float time)
	{
		yield return new WaitForSeconds(time);
		
		Connect();
	}

	public bool gcHasHome { get; private set; }
	public bool gcHasBBS { get; private set; }
	public bool gcHasLogoff { get; private set; }
	public bool gcHasQuitConfirm { get; private set; }
	public bool gcHasMember { get; private set; }
	public bool gcHasCharge { get; private set; }

	private string	pcUserName;							
	private string pcUserID;
	
	private AndroidJavaClass jc;
	private AndroidJavaObject jo;

	/// <summary>
	/// 初始化方法。用于初始化本应用程序。每次启动应用时只需要调用一次。
	/// 该方法必须在所有其他游戏中心方法调用前调用。
	/// </summary>
	public void Java_Initialize()
	{			
		pcUserName = SystemInfo.deviceName;
		pcUserID = SystemInfo.deviceUniqueIdentifier;
		
		jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

		jo.Call("GcEnter");
	}

	public void JavaRequest_GcLogin()
	{
		// The platform user id is cleared first so a later JoinServer cannot send a stale id.
		gsLogin.gcUserNumId = null;
		jo.Call("GcLogin");
	}

	public void JavaRequest_GcServerLogin()
	{
		jo.Call("GcServerLogin", serverInfo.id);
	}

	public void JavaRequest_GcHome()
	{
		jo.Call("GcHome");
	}	
	
	public void JavaRequest_GcBBS()
	{
		jo.Call("GcBBS");
	}

	public void JavaRequest_GcLogoff()
	{
		gsLogin.gcUserNumId = null;
		jo.Call("GcLogoff");
	}

	public void JavaRequest_GcExit()
	{
		jo.Call("GcExit");
	}

	public void JavaRequest_GcShowCharge()
	{
		// Without platform charging, the in-game charge window opens instead.
		if (gcHasCharge)
		{
			jo.Call("GcShowCharge");
		}
		else
		{
			UIManager.instance.winCharge.Open();
		}
	}

	public void JavaRequest_GcUseCard(string itemName, string itemID)
	{
		// Without platform charging this call does nothing.
		if (gcHasCharge)
		{
			jo.Call("GcUseCard", itemName, itemID);
		}
	}

	public void JavaRequest_GcPay(string paywayName, string paywayID, string itemID)
	{
		if (gcHasCharge)
		{
			jo.Call("GcPay", paywayName, paywayID, itemID);
		}
	}	
	
	public void JavaRequest_GcGetPayway(string itemID)
	{
		if (gcHasCharge)
		{
			jo.Call("GcGetPayway", itemID);
		}
	}

	public void JavaRequest_GcConsume(ChargeHelper.Item item, string order)
	{
		jo.Call("GcConsume", item.price, item.name, order);
	}

	public void JavaRequest_GcMember()
	{
		jo.Call("GcMember");
	}

	public void JavaRequest_GcReady()
	{
		jo.Call("GcReady");
	}

	public void JavaResponse_GcEnter(string message)
	{
		Dictionary<string,object> info = JsonMapper.ToObject<Dictionary<string, object>>(message);

		object value;
		
		// A missing key leaves the flag unchanged, false by default; a value that is not a JSON
		// boolean fails the cast.
		if (info.TryGetValue("hasHome", out value))
		{
			gcHasHome = (bool)value;
		}

		if (info.TryGetValue("hasBBS", out value))
		{
			gcHasBBS = (bool)value;
		}

		if (info.TryGetValue("hasLogoff", out value))
		{
			gcHasLogoff = (bool)value;
		}

		if(info.TryGetValue("hasQuitConfirm", out value))
		{
			gcHasQuitConfirm = (bool)value;
		}

		if (info.TryGetValue("hasMember", out value))
		{
			gcHasMember= (bool)value;
		}

		if (info.TryGetValue("hasCharge", out value))
		{
			gcHasCharge = (bool)value;
		}
	}

	public void JavaResponse_GcLogin(string message)
	{
		Dictionary<string, object> info = JsonMapper.ToObject<Dictionary<string, object>>(message);

		// Both keys must be present or the lookup throws; a non-string value becomes null.
		gsLogin.gcUserName = info["name"] as string;
		gsLogin.gcUserNumId = info["id"] as string;

		instance.JoinServer(true);
	}	

	public void JavaResponse_GcLogoff(string message)
	{
		gsLogin.gcUserNumId = null;

		// Going through none first leaves the current state before login is entered again.
		ChangeState(elnovik.GameState.Type.none);
		ChangeState(elnovik.GameState.Type.login);
	}

	public void JavaResponse_GcShowCharge(string message)
	{
		ChargeSdkHelper.Instance.SetProducts(message);
		UIManager.instance.winChargeSdk.Open();
	}

	public void JavaResponse_GcPayway(string message)
	{
		ChargeSdkHelper.Instance.SetPayments(message);
		UIManager.instance.winChargeSdkPay.Open();
	}

	public struct Message
	{
		public byte operation;
		public Dictionary<byte, object> parameters;

		public Message(byte _operation, Dictionary<byte, object> _parameters)
		{
			operation = _operation;
			parameters = _parameters;
		}
	}

	public void SendRequest(byte operation, Dictionary<byte, object> parameters = null)
	{
		LogMsg("SendRequest", operation, parameters);
		// A non-empty queue forces new requests to the back of it even while connected, so
		// requests always reach the server in the order they were made; a failed OpCustom is
		// queued too instead of being lost.
		if (NetState != ClientState.Connected || msgRequestQueue.Count > 0 || !Peer.OpCustom(operation, parameters, true))
		{
			msgRequestQueue.Enqueue(new Message(operation, parameters));
			LogMsg("Request queued", operation, parameters);
		}
	}

	public void SendQueuedRequest()
	{
		while (msgRequestQueue.Count > 0)
		{
			// Peek first and dequeue only after OpCustom succeeds, so a failed resend stays at the
			// head and the next Update retries it before anything newer.
			Message msg = msgRequestQueue.Peek();
			if (!Peer.OpCustom(msg.operation, msg.parameters, true))
			{
				break;
			}
			LogMsg("Request resent", msg.operation, msg.parameters);
			msgRequestQueue.Dequeue();
		}
	}

	private void LogMsg(string prefix, byte operation, Dictionary<byte, object> parameters)
	{
	}

	public void RequestChangeState(elnovik.GameState.Type type)
	{
		// Compared with the final (target) state, so a second request for a state already being
		// entered is not sent.
		if (finalState != null && finalState.key == (int)type)
		{
			return;
		}

		Dictionary<byte, object> parameters = new Dictionary<byte, object>();
		parameters[(byte)0] = (int)type;
		SendRequest((byte)elnovik.OperationCode.C2S.gameState, parameters);
	}

	/// <summary>
	/// 探望某个用户。
    /// </summary>
    /// <param name="accountID"></param>
    public void RequestVisit(uint accountID)
    {
		Dictionary<byte, object> parameters = new Dictionary<byte, object>();
		// Unchecked cast keeps the bits; for example 4294967295 is sent as -1.
		int i_accountID = (int)accountID;
        parameters[(byte)0] = i_accountID;
        instance.SendRequest((byte)elnovik.OperationCode.C2S.visit, parameters);
    }

	public event LogoutEventHandler logoutEvent;
	public delegate void LogoutEventHandler();

	/// <summary>
    /// 通知服务器退出当前游戏，在退出前发出，退出前发出logoutEvent事件
    /// </summary>
    public void RequestLogout()
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        SendRequest((byte)elnovik.OperationCode.C2S.logout, parameters);
        // The event fires right after the request is handed to SendRequest, even when it is only
        // queued.
        if(logoutEvent != null)
            {
                logoutEvent();
            }
	}

	public void JoinServer(bool login)
	{
		Dictionary<byte, object> args = new Dictionary<byte, object>();
		args[(byte)elnovik.OperationCode.C2SJoinGame.UID] = SystemInfo.deviceUniqueIdentifier;
		args[(byte)elnovik.OperationCode.C2SJoinGame.Login] = login;
		args[(byte)elnovik.OperationCode.C2SJoinGame.GCUID] = gsLogin.gcUserNumId;
		args[(byte)elnovik.OperationCode.C2SJoinGame.Name] = gsLogin.gcUserName;

		// The join request skips the offline queue; if it cannot be sent the connection is dropped
		// instead.
		if (!Peer.OpCustom((byte)elnovik.OperationCode.C2S.join, args, true))
		{
			Peer.Disconnect();
		}
	}
	/// <summary>
	/// 请求关注某个角色（通过名字）。
	/// </summary>
	public void RequestAttention(string nickname)
	{
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        parameters[(byte)0] = elnovik.OperationCode.C2SAttention.Find;
        parameters[(byte)1] = nickname;
        instance.SendRequest((byte)elnovik.OperationCode.C2S.friend, parameters);
	}

	public void RequestAppointRandomWar(uint accountID)
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        parameters[(byte)0] = elnovik.OperationCode.C2SRandomWar.Appoint;
		int i_accountID = (int)accountID;
        parameters[(byte)1] = i_accountID;
        instance.SendRequest((byte)elnovik.OperationCode.C2S.randomWar, parameters);
    }

    public void RequestStartRandomWar(uint accountID)
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        parameters[(byte)0] = elnovik.OperationCode.C2SRandomWar.Start;
		int i_accountID=(int)accountID;
        parameters[(byte)1] = i_accountID;
        instance.SendRequest((byte)elnovik.OperationCode.C2S.randomWar, parameters);
    }


	public class ResponseHandler
	{
		public class EventWrapper
		{
			public delegate void ResponseEvent(Dictionary<byte, object> parameters);

			public event ResponseEvent Event;
			
			public void Process(Message msg)
			{
				if (Event != null)
				{
					Event(msg.parameters);
				}
			}
		}

		/// <summary>
		/// Slots are indexed directly by operation code, so every server code handled here must be
		/// below 70 or the indexer throws.
		/// </summary>
		private EventWrapper[] events = new EventWrapper[70];

		public ResponseHandler()
		{
			for (int i = 0; i < events.Length; ++i)
			{
				events[i] = new EventWrapper();
			} 
		}

		public EventWrapper this[elnovik.OperationCode.S2C key] { get { return events[(int)key]; }}
		public EventWrapper this[byte key] { get { return events[(int)key]; }}

	};

	public ResponseHandler response = new ResponseHandler();

	private void RegistResponse()
	{
		response[elnovik.OperationCode.S2C.exception].Event += Response_Exception;		
		response[elnovik.OperationCode.S2C.gameState].Event += Response_GameState;
		response[elnovik.OperationCode.S2C.join].Event += Response_Join;
		response[elnovik.OperationCode.S2C.store].Event += Reseponse_Store;
		response[elnovik.OperationCode.S2C.scrollNotice].Event += Response_ScrollNotice;
		response[elnovik.OperationCode.S2C.charge].Event += Reseponse_Charge;
		response[elnovik.OperationCode.S2C.ChitChat].Event += Reseponse_ChitChat;
	}

	private void UnRegistResponse()
	{
		response[elnovik.OperationCode.S2C.exception].Event -= Response_Exception;
		response[elnovik.OperationCode.S2C.gameState].Event -= Response_GameState;
		response[elnovik.OperationCode.S2C.join].Event -= Response_Join;
		response[elnovik.OperationCode.S2C.store].Event -= Reseponse_Store;
		response[elnovik.OperationCode.S2C.scrollNotice].Event -= Response_ScrollNotice;
		response[elnovik.OperationCode.S2C.charge].Event -= Reseponse_Charge;
		response[elnovik.OperationCode.S2C.ChitChat].Event -= Reseponse_ChitChat;
	}

	public override void OnOperationResponse(OperationResponse operationResponse)
	{
		LogResponse("OnOperationResponse", operationResponse.OperationCode, operationResponse.Parameters);

		Message msg;
		msg.operation = operationResponse.OperationCode;
		msg.parameters = operationResponse.Parameters;

		// While suspended, responses are kept in arrival order and handled later by
		// ResumeResponse, not dropped.
		if (suspendRegister == 0)
		{
			ProcessResponse(msg);
		}
		else
		{
			msgResponseQueue.Enqueue(msg);
		}
	}
	
	public void SuspendResponse()
	{
		suspendRegister++;
	}

	/// <summary>
	/// Suspend and resume nest as a counter, so every SuspendResponse needs exactly one matching
	/// ResumeResponse before queued responses flow again.
	/// </summary>
	public void ResumeResponse()
	{
		suspendRegister--;

		// protect
		if (suspendRegister > 0)
		{
			return;
		}	

		while (msgResponseQueue.Count > 0)
		{
			// A handler run from this loop may call SuspendResponse; the check stops replay at
			// once and leaves the rest queued in order.
			if (suspendRegister > 0)
			{
				break;
			}
			ProcessResponse(msgResponseQueue.Dequeue());
		}
	}

	public void ProcessResponse(Message message)
	{
		LogResponse("ProcessResponse", message.operation, message.parameters);

		if (response[message.operation] == null)
		{
			return;
		}
		// A handler that throws a SystemException, such as a bad cast or a missing parameter key,
		// is logged and skipped so that later messages are still processed.
		try
		{
			response[message.operation].Process(message);
		}
		catch (System.SystemException ex)
		{
			Debug.LogError(string.Format("Error processing message\"{0}\"({1})",(elnovik.OperationCode.S2C)message.operation, ex));
		}
	}

	public void ClearMessageQueue()
	{
		// Unsent requests are dropped as well as unprocessed responses.
		msgResponseQueue.Clear();
		msgRequestQueue.Clear();
	}

	private void LogResponse(string prefix, byte operation, Dictionary<byte, object> parameters)
	{
	}

	private void Response_Exception(Dictionary<byte, object> parameters)
	{
        elnovik.OperationCode.S2CException exeplion = (elnovik.OperationCode.S2CException)(int)parameters[(byte)0];

		switch (exeplion)
		{
		case elnovik.OperationCode.S2CException.reconnectFailure:
            UIMessage.instance.SendMes(UITextLib.Text("ui_ReLogin_Error01"));
            break;
		case elnovik.OperationCode.S2CException.loginOverlap:
            UIMessage.instance.SendMes(UITextLib.Text("ui_ReLogin_Error02"));
			break;
		case elnovik.OperationCode.S2CException.accountLost:
            UIMessage.instance.SendMes(UITextLib.Text("ui_ReLogin_Error03"));
			break;
		}

		// Any server exception, listed or not, sends the player back to a fresh login state.
		ChangeState(elnovik.GameState.Type.none);
		ChangeState(elnovik.GameState.Type.login);
	}

	private void Response_GameState(Dictionary<byte, object> parameters)
	{
		var next = (elnovik.GameState.Type) (int)parameters[(byte)0];
		// The state is switched only when it differs from the final target; finalState must
		// already be set when this arrives.
		if ((int)next != this.finalState.key)
		{
			instance.ChangeState(next);
		}
	}

	private void Response_Join(Dictionary<byte, object> parameters)
	{
		var success = (bool)parameters[(byte)0];
		if (success)
		{
			instance.JavaRequest_GcServerLogin();

			ClientAccount selfAccount = AccountSet.Instance.self;
			selfAccount.OnLogin();
		}
		// The current state is told the result on failure as well as on success.
		currentState.OnJoinServer(success);
	}

	/// <summary>
	/// 商城信息
	/// </summary>
	/// <param name="parameters"></param>
    public void Reseponse_Store(Dictionary<byte, object> parameters)
    {
        var operation = (elnovik.OperationCode.S2CStore)(int)parameters[(byte)0];

        switch (operation)
        {
            case elnovik.OperationCode.S2CStore.item:
                {
                    StoreHelper.Instance.Receive(parameters);
                }
                break;
        }
    }

	/// <summary>
	/// 公告
	/// </summary>
	/// <param name="parameters"></param>
	public void Response_ScrollNotice(Dictionary<byte, object> parameters)
	{
		ClientNotice notice = new ClientNotice();
		// Each of keys 0 to 6 must be present, or the lookup throws.
		notice.id = System.Convert.ToInt32(parameters[(byte)0]);
		notice.title = System.Convert.ToString(parameters[(byte)1]);
		notice.content = System.Convert.ToString(parameters[(byte)2]);
		notice.createtime = System.Convert.ToDateTime(parameters[(byte)3]);
		notice.state = System.Convert.ToInt32(parameters[(byte)4]);
		notice.sortorder = System.Convert.ToInt32(parameters[(byte)5]);
		notice.type = System.Convert.ToInt32(parameters[(byte)6]);

		// Notices with empty content or a type of zero or less are not shown.
		if(!string.IsNullOrEmpty(notice.content) && notice.type>0)
			UIMessage.instance.ShowScrollNotice(notice);
	}

	/// <summary>
	/// 充值
	/// </summary>
	/// <param name="parameters"></param>
	public void Reseponse_Charge(Dictionary<byte, object> parameters)
	{
		var type = (elnovik.OperationCode.S2CCharge)(int)parameters[(byte)0];

		switch (type)
		{
			case elnovik.OperationCode.S2CCharge.item:
				{
					ChargeHelper.Instance.Receive(parameters);
				}
				break;

			case elnovik.OperationCode.S2CCharge.pay:
				{
					var itemName = parameters[(byte)2] as string;
					var item = ChargeHelper.Instance.FindItem(itemName);
					if (item == null) break;

					var time = (int)parameters[(byte)1];
					// The reverse cast turns a negative value back into its unsigned form; for
					// example -1 becomes 4294967295 in the order string.
					uint stamp = (uint)time;
					JavaRequest_GcConsume(item, stamp.ToString());
				}
				break;

			case elnovik.OperationCode.S2CCharge.result:
				{
					string giveMessage = (string)parameters[(byte)1];
					bool firstFlag =(bool) parameters[(byte)2];
					UIManager.instance.winChargeResult.ShowChargeInfo(giveMessage, firstFlag);
					UIManager.instance.winCharge.RefreshInfo();
					break;
				}				
		}
	}

	public void Reseponse_ChitChat(Dictionary<byte, object> parameters)
	{		
		ChitChatHelper.Instance.ReceiveInfo_S2C(parameters);
	}
}
