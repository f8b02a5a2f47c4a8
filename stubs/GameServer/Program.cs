// Entry of the game server stand-in: `GameServer [port [httpPort]]` listens on 127.0.0.1:port (5055 unless given)
// for the client's Photon connection and serves www/ over HTTP on httpPort (port + 1 unless given), until Ctrl-C.
using System;
using System.Threading;

namespace GameServer
{
	static class Program
	{
		static int Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 5055;
			int httpPort = args.Length > 1 ? int.Parse(args[1]) : port + 1;
			Server server = new Server();
			server.Start(port, httpPort);
			ManualResetEvent stop = new ManualResetEvent(false);
			Console.CancelKeyPress += (sender, e) =>
			{
				e.Cancel = true;
				stop.Set();
			};
			stop.WaitOne();
			server.Stop();
			return 0;
		}
	}
}
