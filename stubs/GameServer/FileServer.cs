// Stand-in for the game's web server: answers HTTP GET on 127.0.0.1 with the files of one folder (the server list,
// the update description), the query string ignored. Minimal HTTP/1.1, one request per connection.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
	public class FileServer
	{
		readonly string root;
		readonly TextWriter log;
		TcpListener listener;

		public FileServer(string root, TextWriter log)
		{
			this.root = Path.GetFullPath(root);
			this.log = log;
		}

		public int Port
		{
			get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
		}

		/// <summary>
		/// Port 0 picks a free port.
		/// </summary>
		public void Start(int port)
		{
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			new Thread(Accept) { IsBackground = true, Name = "HTTP files" }.Start();
		}

		public void Stop()
		{
			listener.Stop();
		}

		void Accept()
		{
			try
			{
				while (true)
				{
					TcpClient client = listener.AcceptTcpClient();
					new Thread(() => Answer(client)) { IsBackground = true, Name = "HTTP request" }.Start();
				}
			}
			catch (Exception)
			{
				// Stop ends the accepting.
			}
		}

		void Answer(TcpClient client)
		{
			using (client)
			{
				try
				{
					NetworkStream stream = client.GetStream();
					string[] request = ReadHead(stream).Split(' ');
					string path = request.Length > 1 ? Uri.UnescapeDataString(request[1].Split('?')[0]) : "";
					string file = Path.GetFullPath(Path.Combine(root, path.TrimStart('/')));
					if (request[0] != "GET")
					{
						Write(stream, "405 Method Not Allowed", "text/plain", Encoding.ASCII.GetBytes("GET only"));
					}
					else if (file.StartsWith(root + Path.DirectorySeparatorChar) && File.Exists(file))
					{
						Write(stream, "200 OK", Type(file), File.ReadAllBytes(file));
					}
					else
					{
						Write(stream, "404 Not Found", "text/plain", Encoding.ASCII.GetBytes("no such file"));
					}
					lock (log)
					{
						log.WriteLine("HTTP {0} {1}", request[0], request.Length > 1 ? request[1] : "");
					}
				}
				catch (Exception e) when (e is IOException || e is SocketException)
				{
					// The client went away.
				}
			}
		}

		// The request line; the headers after it are read and dropped.
		static string ReadHead(Stream stream)
		{
			StringBuilder head = new StringBuilder();
			for (int b; (b = stream.ReadByte()) >= 0;)
			{
				head.Append((char)b);
				if (head.Length >= 4 && head.ToString(head.Length - 4, 4) == "\r\n\r\n")
				{
					break;
				}
			}
			string text = head.ToString();
			int end = text.IndexOf("\r\n");
			return end < 0 ? text : text.Substring(0, end);
		}

		static void Write(Stream stream, string status, string type, byte[] body)
		{
			byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: " + type + "\r\nContent-Length: " + body.Length
				+ "\r\nConnection: close\r\n\r\n");
			stream.Write(head, 0, head.Length);
			stream.Write(body, 0, body.Length);
		}

		static string Type(string file)
		{
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
			case ".xml": return "text/xml; charset=utf-8";
			case ".json": return "application/json; charset=utf-8";
			case ".txt": return "text/plain; charset=utf-8";
			default: return "application/octet-stream";
			}
		}
	}
}
