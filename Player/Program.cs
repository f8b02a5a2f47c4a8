// The start (the host's part of Unity): registers the scenes, loads the first one and runs the game on typed lines from standard input (see Host).
//	dotnet run --project Player [-- --resources DIR] [--data DIR] [--device ID] [--platform logoff,member]
// --resources: the folder that stands for the game's Resources (default: Resources beside the program);
// --data: Application.persistentDataPath, where PlayerPrefs and the local data live;
// --device: SystemInfo.deviceUniqueIdentifier, the device the server knows the accounts by;
// --platform: the platform's account features GcEnter reports on, of "logoff,member" (off unless named).
using System;
using System.IO;
using UnityEngine;

static class Program
{
	static int Main(string[] args)
	{
		for (int i = 0; i < args.Length; i += 2)
		{
			string value = i + 1 < args.Length ? Path.GetFullPath(args[i + 1]) : null;
			if (args[i] == "--device" && value != null)
			{
				SystemInfo.deviceUniqueIdentifier = args[i + 1];
			}
			else if (args[i] == "--resources" && value != null)
			{
				Resources.root = value;
			}
			else if (args[i] == "--data" && value != null)
			{
				Application.persistentDataPath = value;
			}
			else if (args[i] == "--platform" && value != null)
			{
				AndroidPlatform.hasLogoff = args[i + 1].Contains("logoff");
				AndroidPlatform.hasMember = args[i + 1].Contains("member");
			}
			else
			{
				Console.Error.WriteLine("usage: Player [--resources DIR] [--data DIR] [--device ID] [--platform logoff,member]");
				return 2;
			}
		}
		Scenes.RegisterAll();
		Host host = new Host();
		host.Start();
		string line;
		while (!Application.hasQuit && (line = Console.In.ReadLine()) != null && host.Execute(line, Console.Out))
		{
		}
		// The host ends the process, as a device's player does, whatever the game's threads are doing.
		Console.Out.Flush();
		Environment.Exit(0);
		return 0;
	}
}
