// Stand-in for the Unity engine's statics (Application with scene loading, Resources, TextAsset, PlayerPrefs, SystemInfo, Screen, Input, Time, Debug, Handheld, Caching) and their enums.
// Settings a host may change: Application.persistentDataPath/dataPath, Application.platform/internetReachability,
// Resources.root, SystemInfo.deviceUniqueIdentifier/deviceName/graphicsDeviceVendor, Input's key and mouse state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

	public enum KeyCode { None = 0, Escape = 27, LeftAlt = 308 }

	public static class Application
	{
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<string> sceneNames = new List<string>();

		// The host's scene list: LoadLevel*(name) calls the builder registered for the name; a level's index is its
		// registration order.
		public static void RegisterScene(string name, Action build)
		{
			if (!scenes.ContainsKey(name))
			{
				sceneNames.Add(name);
			}
			scenes[name] = build;
		}

		public static string loadedLevelName { get; internal set; } = "";

		public static void LoadLevel(string name) { Engine.LoadScene(name, false, null); }
		public static AsyncOperation LoadLevelAsync(string name) { return LoadLater(name, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return LoadLater(name, true); }

		static AsyncOperation LoadLater(string name, bool additive)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.pendingLoads.Add(() => Engine.LoadScene(name, additive, op));
			return op;
		}

		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string dataPath { get; set; } = AppContext.BaseDirectory.TrimEnd('/', '\\');
		static string _persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin", "persistent");

		// Created on first use, as on a device.
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(_persistentDataPath); return _persistentDataPath; }
			set { _persistentDataPath = value; }
		}

		// True once the code has called Quit; the host ends its frame loop.
		public static bool hasQuit { get; set; }

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			hasQuit = true;
		}
	}

	public class TextAsset : Object
	{
		byte[] data = new byte[0];

		public TextAsset() { }
		public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }

		internal TextAsset(string name, byte[] data)
		{
			this.name = name;
			this.data = data;
		}

		public byte[] bytes { get { return data; } }

		public string text
		{
			get
			{
				bool bom = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF;
				return bom ? Encoding.UTF8.GetString(data, 3, data.Length - 3) : Encoding.UTF8.GetString(data);
			}
		}

		public override string ToString() { return text; }
	}

	public static class Resources
	{
		static readonly string[] textExtensions = { ".txt", ".xml", ".bytes", ".json", ".csv" };
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static readonly Dictionary<string, Action<GameObject>> prefabs = new Dictionary<string, Action<GameObject>>();

		// The host's stand-in for a prefab's inspector values: build runs on the placeholder of that path when it is made.
		public static void RegisterPrefab(string path, Action<GameObject> build) { prefabs[path] = build; }

		// The folder that stands for the game's Resources folders (copied beside the program).
		public static string root { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		// A TextAsset when Resources/<path>.txt|.xml|.bytes|... exists; else a blank placeholder named after the path's
		// last part: a wired GameObject outside the scene (it runs nothing until instantiated), or a blank asset or
		// component of the type asked for.
		public static Object Load(string path, Type type)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (type.IsAssignableFrom(typeof(TextAsset)))
			{
				Object text = Cached(root + "|" + path + "|text", () => LoadText(path, name));
				if (text != null || type == typeof(TextAsset))
				{
					return text;
				}
			}
			if (type.IsAssignableFrom(typeof(GameObject)) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = (GameObject)Cached(path, () =>
				{
					GameObject made = new GameObject(name, false) { wired = true };
					Action<GameObject> build;
					if (prefabs.TryGetValue(path, out build))
					{
						build(made);
					}
					return made;
				});
				return type.IsAssignableFrom(typeof(GameObject)) ? go : go.GetComponent(type);
			}
			if (!type.IsAbstract && typeof(Object).IsAssignableFrom(type))
			{
				return Cached(path + "|" + type.FullName, () => { Object o = (Object)Activator.CreateInstance(type, true); o.name = name; return o; });
			}
			return null;
		}

		static Object Cached(string key, Func<Object> make)
		{
			Object found;
			if (!loaded.TryGetValue(key, out found) || found == null)
			{
				loaded[key] = found = make();
			}
			return found;
		}

		static TextAsset LoadText(string path, string name)
		{
			foreach (string ext in textExtensions)
			{
				string file = Path.Combine(root, path + ext);
				if (File.Exists(file))
				{
					return new TextAsset(name, File.ReadAllBytes(file));
				}
			}
			return null;
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}

	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
		}

		static Store store;
		static string storeFile;

		// Kept in PlayerPrefs.json under Application.persistentDataPath; read again when that path changes.
		static Store Data
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
				if (store == null || file != storeFile)
				{
					storeFile = file;
					store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : new Store();
				}
				return store;
			}
		}

		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { string v; return Data.strings.TryGetValue(key, out v) ? v : defaultValue; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { int v; return Data.ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { float v; return Data.floats.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetString(string key, string value) { Data.strings[key] = value; Save(); }
		public static void SetInt(string key, int value) { Data.ints[key] = value; Save(); }
		public static void SetFloat(string key, float value) { Data.floats[key] = value; Save(); }

		public static void Save()
		{
			Store data = Data;
			Directory.CreateDirectory(Path.GetDirectoryName(storeFile));
			File.WriteAllText(storeFile, JsonSerializer.Serialize(data));
		}
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get; set; } = Hex(Environment.MachineName + "/" + Environment.UserName);
		public static string deviceName { get; set; } = Environment.MachineName;
		public static string graphicsDeviceVendor { get; set; } = "none";

		static string Hex(string s)
		{
			byte[] hash = System.Security.Cryptography.SHA1.HashData(Encoding.UTF8.GetBytes(s));
			return Convert.ToHexString(hash).ToLowerInvariant();
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}

	// No key or button is down unless the host says so: it fills the sets for the next frame, and RunFrame empties them.
	public static class Input
	{
		public static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		public static readonly HashSet<int> buttonsDown = new HashSet<int>(), buttonsUp = new HashSet<int>();

		public static Vector3 mousePosition { get; set; }
		public static Vector3 acceleration { get; set; }

		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return buttonsDown.Contains(button); }
		public static bool GetMouseButtonUp(int button) { return buttonsUp.Contains(button); }

		internal static void EndFrame()
		{
			keysUp.Clear();
			buttonsDown.Clear();
			buttonsUp.Clear();
		}
	}

	// Game time, advanced only by Engine.RunFrame; realtimeSinceStartup follows it too.
	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get { return time; } }
		public static int frameCount { get; private set; }

		internal static void Advance(float dt)
		{
			deltaTime = dt;
			time += dt;
			frameCount++;
		}
	}

	// To the console (standard error, so that standard output stays the host's).
	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
	}

	public static class Handheld
	{
		public static void Vibrate() { }
		public static void ClearShaderCache() { }

		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			Debug.Log("Handheld.PlayFullScreenMovie " + path);
			return true;
		}
	}

	public static class Caching
	{
		public static bool CleanCache() { return true; }
	}
}
