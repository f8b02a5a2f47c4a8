// Replaces the server end of Photon connections (ExitGames.Client.Photon): accepts PhotonPeers for the game server stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace ExitGames.Client.Photon
{
	/// <summary>
	/// Threading: subscribe before Start. Each peer has its own thread, which raises RequestReceived for that peer's
	/// requests in the order they were sent and then PeerDisconnected once; callbacks for different peers may run at the
	/// same time, so handlers lock what they share. A handler that throws is reported on standard error and the peer
	/// stays. ServerPeer.Send and Disconnect may be called from any thread.
	/// </summary>
	public class PhotonListener
	{
		readonly TcpListener listener;
		readonly List<ServerPeer> peers = new List<ServerPeer>();

		/// <summary>
		/// Port 0 picks a free port, which Port gives after Start.
		/// </summary>
		public PhotonListener(IPAddress address, int port)
		{
			listener = new TcpListener(address, port);
		}

		public event Action<ServerPeer, byte, Dictionary<byte, object>> RequestReceived;

		public event Action<ServerPeer> PeerDisconnected;

		public int Port
		{
			get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
		}

		public void Start()
		{
			listener.Start();
			new Thread(Accept) { IsBackground = true, Name = "Photon listener" }.Start();
		}

		/// <summary>
		/// Stops accepting and disconnects every peer.
		/// </summary>
		public void Stop()
		{
			listener.Stop();
			lock (peers)
			{
				foreach (ServerPeer peer in peers)
				{
					peer.Disconnect();
				}
			}
		}

		void Accept()
		{
			try
			{
				while (true)
				{
					ServerPeer peer = new ServerPeer(listener.AcceptTcpClient());
					lock (peers)
					{
						peers.Add(peer);
					}
					new Thread(() => Receive(peer)) { IsBackground = true, Name = "Photon server peer" }.Start();
				}
			}
			catch (Exception)
			{
				// Stop ends the accepting.
			}
		}

		void Receive(ServerPeer peer)
		{
			try
			{
				for (byte[] frame; (frame = Protocol.ReadFrame(peer.stream)) != null;)
				{
					byte code;
					Dictionary<byte, object> parameters = Protocol.Decode(frame, out code);
					try
					{
						if (RequestReceived != null)
						{
							RequestReceived(peer, code, parameters);
						}
					}
					catch (Exception e)
					{
						Console.Error.WriteLine("Photon request " + code + " failed: " + e);
					}
				}
			}
			catch (Exception)
			{
				// The connection broke or was closed here.
			}
			peer.Disconnect();
			lock (peers)
			{
				peers.Remove(peer);
			}
			if (PeerDisconnected != null)
			{
				PeerDisconnected(peer);
			}
		}
	}

	public class ServerPeer
	{
		readonly TcpClient tcp;
		internal readonly NetworkStream stream;

		internal ServerPeer(TcpClient tcp)
		{
			this.tcp = tcp;
			stream = tcp.GetStream();
		}

		/// <summary>
		/// Delivers an OperationResponse to the client's next Service(); false when the connection is gone.
		/// </summary>
		public bool Send(byte operationCode, Dictionary<byte, object> parameters)
		{
			byte[] frame = Protocol.Encode(operationCode, parameters);
			lock (stream)
			{
				try
				{
					stream.Write(frame, 0, frame.Length);
					return true;
				}
				catch (Exception e) when (e is IOException || e is ObjectDisposedException)
				{
					return false;
				}
			}
		}

		/// <summary>
		/// Closes the connection; the client sees DisconnectByServer and Disconnect, the listener PeerDisconnected.
		/// </summary>
		public void Disconnect()
		{
			tcp.Dispose();
		}
	}
}
