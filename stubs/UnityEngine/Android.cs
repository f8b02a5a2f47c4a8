// Stand-in for the Unity engine's Android bridge (AndroidJavaClass/AndroidJavaObject) and the device platform behind it: sign-in and billing services
// are not rebuilt. UnityPlayer.currentActivity answers each call the code makes as the platform would, by UnitySendMessage to the
// GameObject named AndroidPlatform.receiver ("Client"), delivered on the main thread at the next frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text.Json;

namespace UnityEngine
{
	public static class AndroidPlatform
	{
		// Settings.
		public static string receiver = "Client";
		public static string userName = Environment.UserName;		// the device user GcLogin answers with
		public static string userId = "10001";
		public static int versionCode = 1;
		public static string versionName = "1.0";
		// The platform's account features GcEnter reports (its logoff and member buttons); off unless set.
		public static bool hasLogoff, hasMember;

		// Every payment call (GcShowCharge, GcUseCard, GcPay, GcGetPayway, GcConsume) stays unpaid: nothing is bought.
		// Only a test may set this hook; it then gets the call (method, arguments) instead and may answer with SendMessage.
		public static Action<string, object[]> onPayment;

		// UnitySendMessage: calls method(message) on the named object at the next frame, on the main thread.
		public static void SendMessage(string objectName, string method, string message)
		{
			Engine.Post(() =>
			{
				GameObject go = GameObject.Find(objectName);
				if (go == null)
				{
					Debug.LogError("UnitySendMessage: no object named " + objectName);
					return;
				}
				go.SendMessage(method, message);
			});
		}

		static string Json(Dictionary<string, object> values) { return JsonSerializer.Serialize(values); }

		internal static object Answer(string method, object[] args)
		{
			Debug.Log("Android call: " + method);
			switch (method)
			{
				case "GcEnter":
					SendMessage(receiver, "JavaResponse_GcEnter", Json(new Dictionary<string, object> {
						{ "hasHome", false }, { "hasBBS", false }, { "hasLogoff", hasLogoff },
						{ "hasQuitConfirm", false }, { "hasMember", hasMember }, { "hasCharge", false } }));
					return null;
				case "GcLogin":
					SendMessage(receiver, "JavaResponse_GcLogin", Json(new Dictionary<string, object> { { "name", userName }, { "id", userId } }));
					return null;
				case "GcLogoff":
					SendMessage(receiver, "JavaResponse_GcLogoff", "");
					return null;
				case "GcExit":
					Application.Quit();
					return null;
				case "GcShowCharge":
				case "GcUseCard":
				case "GcPay":
				case "GcGetPayway":
				case "GcConsume":
					if (onPayment != null)
					{
						onPayment(method, args);
					}
					else if (method == "GcShowCharge")
					{
						SendMessage(receiver, "JavaResponse_GcShowCharge", Json(new Dictionary<string, object> { { "products", "[]" }, { "cards", "[]" } }));
					}
					else if (method == "GcGetPayway")
					{
						SendMessage(receiver, "JavaResponse_GcPayway", "[]");
					}
					return null;
				case "GetVersionCode":
					return versionCode;
				case "GetVersionName":
					return versionName;
				case "MD5Hex":
					string file = (string)args[0];
					return File.Exists(file) ? Convert.ToHexString(MD5.HashData(File.ReadAllBytes(file))).ToLowerInvariant() : "";
				case "GetAvailableExternalMemorySize":
					string dir = args.Length > 0 && !string.IsNullOrEmpty(args[0] as string) ? Path.GetFullPath((string)args[0]) : Path.GetTempPath();
					return new DriveInfo(Path.GetPathRoot(dir)).AvailableFreeSpace;
				case "FindApkPath":
					return "";		// no APK is installed on this machine
				case "InstallApk":
					string apk = (string)args[0];
					Debug.Log("InstallApk: the platform would install " + apk + (File.Exists(apk) ? " (" + new FileInfo(apk).Length + " bytes)" : " (no such file)"));
					return null;
				case "Toast":
					Debug.Log("Toast: " + (args.Length > 0 ? args[0] : ""));
					return null;
				default:
					// GcServerLogin, GcHome, GcBBS, GcMember, GcReady, Init: nothing to do off the device.
					return null;
			}
		}
	}

	public class AndroidJavaObject : IDisposable
	{
		readonly string className;

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		public void Call(string methodName, params object[] args) { AndroidPlatform.Answer(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return As<T>(AndroidPlatform.Answer(methodName, args)); }

		public T GetStatic<T>(string fieldName)
		{
			if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
			{
				return As<T>(new AndroidJavaObject("currentActivity"));
			}
			return default(T);
		}

		static T As<T>(object value)
		{
			if (value == null || value is T)
			{
				return value == null ? default(T) : (T)value;
			}
			return (T)Convert.ChangeType(value, typeof(T));
		}

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
