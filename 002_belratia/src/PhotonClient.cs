using UnityEngine;
using ExitGames.Client.Photon;

/// <summary>
/// The game connection of a MonoBehaviour: owns the Photon peer, connects it to ServerAddress,
/// services it every frame and keeps the connection's state. Status changes and responses reach
/// the subclass's overrides from Update, on the engine's thread.
/// </summary>
public class PhotonClient : MonoBehaviour, IPhotonPeerListener
{
	public enum ClientState
	{
		Connecting,
		Connected,
		Disconnected,
	}

	/// <summary>
	/// The server application the peer asks for: the one whose codes (elnovik.OperationCode) the
	/// client speaks.
	/// </summary>
	private const string APPLICATION_NAME = "elnovik";

	public PhotonPeer Peer { get; private set; }

	public ClientState NetState { get; private set; }

	/// <summary>
	/// What ended or failed the last connection: the cause the peer reported, or Disconnect when
	/// this side closed it.
	/// </summary>
	public StatusCode OfflineReason { get; private set; }

	/// <summary>
	/// "host:port" of the game server; null when there is none to connect to.
	/// </summary>
	protected virtual string ServerAddress
	{
		get { return null; }
	}

	/// <summary>
	/// The peer comes with the component, so Connect and Disconnect may be called before Start.
	/// </summary>
	public PhotonClient()
	{
		Peer = new PhotonPeer(this, ConnectionProtocol.Tcp);
		NetState = ClientState.Disconnected;
		OfflineReason = StatusCode.Disconnect;
	}

	/// <summary>
	/// The peer is ready from construction; nothing is connected until Connect.
	/// </summary>
	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		Peer.Service();
	}

	/// <summary>
	/// Starts connecting to ServerAddress. Nothing changes when the peer is not disconnected or the
	/// address cannot be used.
	/// </summary>
	public void Connect()
	{
		if (Peer.Connect(ServerAddress, APPLICATION_NAME))
		{
			NetState = ClientState.Connecting;
		}
	}

	/// <summary>
	/// Closes the connection; the next Update reports Disconnect.
	/// </summary>
	public void Disconnect()
	{
		if (Peer.PeerState != PeerStateValue.Disconnected)
		{
			OfflineReason = StatusCode.Disconnect;
		}
		Peer.Disconnect();
	}

	public virtual void OnStatusChanged(StatusCode statusCode)
	{
		switch (statusCode)
		{
		case StatusCode.Connect:
			NetState = ClientState.Connected;
			break;
		case StatusCode.Disconnect:
			NetState = ClientState.Disconnected;
			break;
		default:
			OfflineReason = statusCode;
			break;
		}
	}

	public virtual void OnOperationResponse(OperationResponse operationResponse)
	{
	}
}
