// Stand-in for the Unity engine's WWW and AssetBundle: a real HTTP GET (or file:// read) on a background task; no asset bundles.
// A request begun in one frame is done by the start of the next: Engine.RunFrame waits for it (at most WWW.timeout).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		public static TimeSpan timeout = TimeSpan.FromSeconds(10);
		static readonly HttpClient http = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
		static readonly List<Task> running = new List<Task>();
		volatile bool done;

		public WWW(string url)
		{
			this.url = url;
			Task task = Task.Run(Fetch);
			lock (running)
			{
				running.Add(task);
			}
		}

		/// <summary>
		/// The version is ignored and nothing is cached, so every call downloads again.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		void Fetch()
		{
			try
			{
				if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
				{
					bytes = File.ReadAllBytes(new Uri(url).LocalPath);
				}
				else
				{
					using (System.Threading.CancellationTokenSource cancel = new System.Threading.CancellationTokenSource(timeout))
					using (HttpResponseMessage response = http.GetAsync(url, cancel.Token).GetAwaiter().GetResult())
					{
						bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
						if (!response.IsSuccessStatusCode)
						{
							error = (int)response.StatusCode + " " + response.ReasonPhrase;
						}
					}
				}
			}
			catch (Exception e)
			{
				error = (e.InnerException ?? e).Message;
			}
			done = true;
		}

		internal static void WaitRunning()
		{
			Task[] tasks;
			lock (running)
			{
				tasks = running.ToArray();
				running.Clear();
			}
			Task.WaitAll(tasks, timeout + TimeSpan.FromSeconds(1));
		}

		public string url { get; private set; }
		public bool isDone { get { return done; } }
		/// <summary>
		/// Only ever 0 or 1, while Unity also reports partial progress.
		/// </summary>
		public float progress { get { return done ? 1f : 0f; } }
		public string error { get; private set; }
		public byte[] bytes { get; private set; }
		public AssetBundle assetBundle { get { return null; } }

		public string text
		{
			get
			{
				byte[] b = bytes ?? new byte[0];
				bool bom = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF;
				return bom ? Encoding.UTF8.GetString(b, 3, b.Length - 3) : Encoding.UTF8.GetString(b);
			}
		}

		public void Dispose() { }
	}

	public class AssetBundle : Object
	{
		public Object Load(string name) { return null; }
		public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
	}
}
