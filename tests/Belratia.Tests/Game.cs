using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Belratia.Tests
{
    /// <summary>
    /// The program as the Player joins it, for the job tests: its scene builders and host, the client's own classes,
    /// and the server stand-in on free loopback ports with its own copy of the www files and of the client's Resources.
    /// </summary>
    public class Game : IDisposable
    {
        public readonly GameServer.Server server = new GameServer.Server { Log = TextWriter.Null };
        public readonly string folder = Path.Combine(Path.GetTempPath(), "belratia-tests", Guid.NewGuid().ToString("N"));
        public readonly Host host = new Host();

        /// <summary>
        /// Drops the client's process-wide singletons, so that each test starts like a fresh launch.
        /// </summary>
        public static void FreshLaunch()
        {
            foreach (Type t in new[] { typeof(SingletonLastLoginList), typeof(SingletonServerAllList), typeof(BundleManager) })
                typeof(Singleton<>).MakeGenericType(t).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            AccountSet.Instance.Reset();
        }

        public Game()
        {
            server.WwwRoot = Path.Combine(folder, "www");
            server.Start(0, 0);
            Directory.CreateDirectory(server.WwwRoot);
            foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "www")))
                File.Copy(file, Path.Combine(server.WwwRoot, Path.GetFileName(file)));
            File.WriteAllText(Path.Combine(server.WwwRoot, "serverlist.xml"),
                "<serverlist><server id=\"1\" addr=\"127.0.0.1\" port=\"" + server.Port + "\" isDefault=\"1\"/></serverlist>");

            Resources.root = Path.Combine(folder, "Resources");
            foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), "*", SearchOption.AllDirectories))
            {
                string copy = Path.Combine(Resources.root, Path.GetRelativePath(Path.Combine(AppContext.BaseDirectory, "Resources"), file));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.WriteAllText(copy, File.ReadAllText(file).Replace("127.0.0.1:5056", "127.0.0.1:" + server.HttpPort));
            }
            Application.persistentDataPath = Path.Combine(folder, "device");
            FreshLaunch();
            Scenes.RegisterAll();
        }

        public void Dispose()
        {
            server.Stop();
        }

        /// <summary>
        /// Runs typed lines as the Player does and returns what they printed (show's screen among it).
        /// </summary>
        public string Type(params string[] lines)
        {
            StringWriter output = new StringWriter();
            foreach (string line in lines)
                host.Execute(line, output);
            return output.ToString();
        }

        public string Label(string path)
        {
            GameObject go = Host.Find(path);
            return go == null ? null : go.GetComponent<UILabel>().text;
        }

        /// <summary>
        /// Runs frames until the condition holds, as a player waits for the screen, up to a real-time limit.
        /// </summary>
        public void Until(Func<bool> condition, double seconds = 20)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (!condition() && clock.Elapsed.TotalSeconds < seconds)
                host.RunFrames(1);
        }

        /// <summary>
        /// Taps the mission chat (which holds the focus while it talks) until it closes: a tap while a line is still being
        /// written finishes it. Returns the screen then.
        /// </summary>
        public string TapChat()
        {
            Until(() => Type("click Client/UI/panelRoot_2nd/winMissionChat(Clone)").Length > 0);
            return Type("wait 1", "show");
        }

        /// <summary>
        /// Runs frames until the scene is loaded and the label at path shows text.
        /// </summary>
        public void WaitFor(string scene, string path, string text)
        {
            Until(() => Application.loadedLevelName == scene && Label(path) == text);
            Assert.Equal(scene, Application.loadedLevelName);
            Assert.Equal(text, Label(path));
        }

        /// <summary>
        /// Launches as the device and waits until the login offers to start or continue.
        /// </summary>
        public void Launch(string device, string startLabel)
        {
            SystemInfo.deviceUniqueIdentifier = device;
            host.Start();
            WaitFor("Login", "UI Root (2D)/labBtnStart", startLabel);
        }

        /// <summary>
        /// Launches as a seeded device whose account is past the newbie steps and continues into its manor.
        /// </summary>
        public void EnterManor(string device, string nickname)
        {
            Launch(device, "Continue");
            host.Execute("click UI Root (2D)/mesBtnStart", TextWriter.Null);
            WaitFor("Main", "UI Root (2D)/winMain/labPlayerName", nickname);
        }
    }
}
