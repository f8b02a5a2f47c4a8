// Replaces the client side of the Photon client library (ExitGames.Client.Photon): PhotonPeer over one TCP connection.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace ExitGames.Client.Photon
{
	/// <summary>
	/// Both values connect over TCP.
	/// </summary>
	public enum ConnectionProtocol
	{
		Udp,
		Tcp,
	}

	public enum PeerStateValue
	{
		Disconnected,
		Connecting,
		Connected,
	}

	/// <summary>
	/// Every end of a connection is reported as Disconnect, after the cause when it is not a local Disconnect().
	/// </summary>
	public enum StatusCode
	{
		Connect,
		Disconnect,
		ExceptionOnConnect,
		DisconnectByServer,
		Exception,
		SendError,
	}

	public interface IPhotonPeerListener
	{
		void OnStatusChanged(StatusCode statusCode);

		void OnOperationResponse(OperationResponse operationResponse);
	}

	public class OperationResponse
	{
		public byte OperationCode;
		public Dictionary<byte, object> Parameters;
	}

	/// <summary>
	/// Threading: any thread may call OpCustom, SendOutgoingCommands, Connect, Disconnect and PeerState.
	/// The listener is called only from Service(), on the thread that calls it, in the order things arrived;
	/// SendOutgoingCommands only sends. Background threads connect and read, and only queue what they see.
	/// </summary>
	public class PhotonPeer
	{
		readonly IPhotonPeerListener listener;
		readonly object sync = new object();
		readonly object sendSync = new object();
		readonly Queue<byte[]> outgoing = new Queue<byte[]>();
		// A StatusCode, or the payload of a received frame.
		readonly Queue<object> incoming = new Queue<object>();
		TcpClient tcp;
		// Counts connections; the threads of an ended one see another number and queue nothing.
		int connection;

		public PhotonPeer(IPhotonPeerListener listener, ConnectionProtocol protocolType)
		{
			this.listener = listener;
		}

		public PeerStateValue PeerState { get; private set; }

		/// <summary>
		/// Values of the type, and of types derived from it, cross the wire through these methods. Both sides use one
		/// table per process. False when the type or the code is taken already.
		/// </summary>
		public static bool RegisterType(Type customType, byte code, SerializeMethod serializeMethod, DeserializeMethod constructor)
		{
			return Protocol.Register(customType, code, serializeMethod, constructor);
		}

		/// <summary>
		/// Starts connecting to "host:port"; false when the address cannot be read or the peer is not disconnected.
		/// Service() reports Connect, or ExceptionOnConnect and Disconnect. The application name is not used.
		/// </summary>
		public bool Connect(string serverAddress, string applicationName)
		{
			int colon = serverAddress == null ? -1 : serverAddress.LastIndexOf(':');
			int port;
			if (colon <= 0 || !int.TryParse(serverAddress.Substring(colon + 1), out port) || port <= 0 || port > IPEndPoint.MaxPort)
			{
				return false;
			}
			lock (sync)
			{
				if (PeerState != PeerStateValue.Disconnected)
				{
					return false;
				}
				PeerState = PeerStateValue.Connecting;
				TcpClient client = tcp = new TcpClient();
				int id = ++connection;
				client.ConnectAsync(serverAddress.Substring(0, colon), port).ContinueWith(task => Connected(id, client, task.Exception == null));
				return true;
			}
		}

		void Connected(int id, TcpClient client, bool success)
		{
			NetworkStream stream;
			lock (sync)
			{
				if (id != connection)
				{
					client.Dispose();
					return;
				}
				if (!success)
				{
					Drop(id, StatusCode.ExceptionOnConnect);
					return;
				}
				PeerState = PeerStateValue.Connected;
				stream = client.GetStream();
				incoming.Enqueue(StatusCode.Connect);
			}
			new Thread(() => Receive(id, stream)) { IsBackground = true, Name = "Photon peer" }.Start();
		}

		void Receive(int id, NetworkStream stream)
		{
			StatusCode cause = StatusCode.DisconnectByServer;
			try
			{
				for (byte[] frame; (frame = Protocol.ReadFrame(stream)) != null;)
				{
					lock (sync)
					{
						if (id != connection)
						{
							return;
						}
						incoming.Enqueue(frame);
					}
				}
			}
			catch (Exception)
			{
				cause = StatusCode.Exception;
			}
			Drop(id, cause);
		}

		// Ends connection id, if it is still the current one, and queues its end for the listener.
		void Drop(int id, StatusCode cause)
		{
			lock (sync)
			{
				if (id != connection || PeerState == PeerStateValue.Disconnected)
				{
					return;
				}
				connection++;
				PeerState = PeerStateValue.Disconnected;
				tcp.Dispose();
				tcp = null;
				outgoing.Clear();
				if (cause != StatusCode.Disconnect)
				{
					incoming.Enqueue(cause);
				}
				incoming.Enqueue(StatusCode.Disconnect);
			}
		}

		/// <summary>
		/// Sends what is queued, then closes the connection. What arrived and was not dispatched yet is dropped, and the
		/// next Service() reports Disconnect. Does nothing when disconnected.
		/// </summary>
		public void Disconnect()
		{
			SendOutgoingCommands();
			lock (sync)
			{
				if (PeerState != PeerStateValue.Disconnected)
				{
					incoming.Clear();
					Drop(connection, StatusCode.Disconnect);
				}
			}
		}

		/// <summary>
		/// Queues an operation for the next SendOutgoingCommands() or Service(); false when not connected.
		/// Every operation is sent reliably.
		/// </summary>
		public bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable)
		{
			byte[] frame = Protocol.Encode(customOpCode, customOpParameters);
			lock (sync)
			{
				if (PeerState != PeerStateValue.Connected)
				{
					return false;
				}
				outgoing.Enqueue(frame);
				return true;
			}
		}

		/// <summary>
		/// Sends everything queued; returns whether more remains to send, which is never.
		/// </summary>
		public bool SendOutgoingCommands()
		{
			lock (sendSync)
			{
				int id;
				NetworkStream stream;
				byte[][] frames;
				lock (sync)
				{
					if (PeerState != PeerStateValue.Connected || outgoing.Count == 0)
					{
						return false;
					}
					id = connection;
					stream = tcp.GetStream();
					frames = outgoing.ToArray();
					outgoing.Clear();
				}
				try
				{
					foreach (byte[] frame in frames)
					{
						stream.Write(frame, 0, frame.Length);
					}
				}
				catch (Exception)
				{
					Drop(id, StatusCode.SendError);
				}
				return false;
			}
		}

		/// <summary>
		/// Sends what is queued, then hands everything that arrived to the listener on this thread.
		/// </summary>
		public void Service()
		{
			SendOutgoingCommands();
			while (true)
			{
				object item;
				lock (sync)
				{
					if (incoming.Count == 0)
					{
						return;
					}
					item = incoming.Dequeue();
				}
				byte[] frame = item as byte[];
				if (frame == null)
				{
					listener.OnStatusChanged((StatusCode)item);
					continue;
				}
				OperationResponse response = new OperationResponse();
				response.Parameters = Protocol.Decode(frame, out response.OperationCode);
				listener.OnOperationResponse(response);
			}
		}
	}
}
