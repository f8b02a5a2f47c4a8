using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Belratia.Tests
{
    /// <summary>
    /// The start as the Player joins it: its scene builders and host, the client's own classes, and the
    /// server stand-in on free loopback ports.
    /// </summary>
    [Collection("Tables")]
    public class StartTests : IDisposable
    {
        readonly GameServer.Server server = new GameServer.Server { Log = TextWriter.Null };
        readonly string folder = Path.Combine(Path.GetTempPath(), "belratia-tests", Guid.NewGuid().ToString("N"));
        readonly Host host = new Host();

        /// <summary>
        /// Drops the client's process-wide singletons, so that each test starts like a fresh launch.
        /// </summary>
        public static void FreshLaunch()
        {
            foreach (Type t in new[] { typeof(SingletonLastLoginList), typeof(SingletonServerAllList), typeof(BundleManager) })
                typeof(Singleton<>).MakeGenericType(t).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            AccountSet.Instance.Reset();
        }

        public StartTests()
        {
            server.WwwRoot = Path.Combine(folder, "www");
            server.Start(0, 0);
            Directory.CreateDirectory(server.WwwRoot);
            File.WriteAllText(Path.Combine(server.WwwRoot, "serverlist.xml"),
                "<serverlist><server id=\"1\" addr=\"127.0.0.1\" port=\"" + server.Port + "\" isDefault=\"1\"/></serverlist>");
            File.Copy(Path.Combine(AppContext.BaseDirectory, "www", "update.xml"), Path.Combine(server.WwwRoot, "update.xml"));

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

        string Label(string path)
        {
            GameObject go = Host.Find(path);
            return go == null ? null : go.GetComponent<UILabel>().text;
        }

        /// <summary>
        /// Runs frames until the screen shows what is expected, as a player waits for it.
        /// </summary>
        void WaitFor(string scene, string path, string text)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (!(Application.loadedLevelName == scene && Label(path) == text) && clock.Elapsed.TotalSeconds < 20)
                host.RunFrames(1);
            Assert.Equal(scene, Application.loadedLevelName);
            Assert.Equal(text, Label(path));
        }

        [Fact]
        public void TheSeededLordContinuesIntoTheManor()
        {
            SystemInfo.deviceUniqueIdentifier = "device-lord";
            host.Start();
            WaitFor("Login", "UI Root (2D)/labBtnStart", "Continue");

            host.Execute("click UI Root (2D)/mesBtnStart", TextWriter.Null);
            WaitFor("Main", "UI Root (2D)/winMain/labPlayerName", "Lord");
            Assert.Equal("1000", Label("UI Root (2D)/winMain/moneyLabel"));
            Assert.Equal((int)elnovik.GameState.Type.manor, server.FindAccount(1).gameState);
        }

        [Fact]
        public void ANewDeviceGetsANewAccountAndChoosesItsRole()
        {
            SystemInfo.deviceUniqueIdentifier = "device-new";
            host.Start();
            WaitFor("Login", "UI Root (2D)/labBtnStart", "Start");

            host.Execute("click UI Root (2D)/mesBtnStart", TextWriter.Null);
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (Application.loadedLevelName != "RoleSelect" && clock.Elapsed.TotalSeconds < 20)
                host.RunFrames(1);
            Assert.Equal("RoleSelect", Application.loadedLevelName);
            Assert.Equal(2, server.Accounts.Count);
        }
    }
}
