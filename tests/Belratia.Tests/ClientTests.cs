using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using cslib;
using ExitGames.Client.Photon;
using UnityEngine;
using Xunit;

namespace Belratia.Tests
{
    /// <summary>
    /// The client's own classes on the engine stand-in, talking to a listener on loopback.
    /// </summary>
    [Collection("Tables")]
    public class ClientTests : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system pick a free port, and Local reads it back from server.Port.
        /// </summary>
        readonly PhotonListener server = new PhotonListener(IPAddress.Loopback, 0);
        readonly List<string> received = new List<string>();
        readonly List<ServerPeer> peers = new List<ServerPeer>();
        /// <summary>
        /// A fresh folder per test instance keeps the persistent data and Resources of one test
        /// from being seen by another.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "belratia-tests", Guid.NewGuid().ToString("N"));
        readonly Client client;

        public ClientTests()
        {
            Directory.CreateDirectory(folder);
            Application.persistentDataPath = Path.Combine(folder, "persistent");
            Resources.root = Path.Combine(folder, "Resources");
            Game.FreshLaunch();
            // The handler may run off the test thread, so received and peers are only touched
            // under the lock on received.
            server.RequestReceived += (peer, code, parameters) =>
            {
                lock (received)
                {
                    if (!peers.Contains(peer)) peers.Add(peer);
                    received.Add(code + ":" + (parameters.Count > 0 ? parameters[0] : ""));
                }
            };
            server.Start();
            client = new GameObject("Client").AddComponent<Client>();
            Engine.RunFrame(0.02f);
        }

        public void Dispose()
        {
            UnityEngine.Object.DestroyImmediate(client.gameObject);
            server.Stop();
        }

        ServerInfo Local(string id, bool isDefault = false)
        {
            return new ServerInfo { id = id, addr = "127.0.0.1", port = server.Port, isDefault = isDefault };
        }

        /// <summary>
        /// Pumps 20 ms frames, sleeping 5 ms between them so network work on other threads can
        /// progress. It gives up after 20 real seconds and then fails the assert.
        /// </summary>
        void RunUntil(Func<bool> done)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (!done() && clock.Elapsed.TotalSeconds < 20)
            {
                Engine.RunFrame(0.02f);
                System.Threading.Thread.Sleep(5);
            }
            Assert.True(done());
        }

        void Connect()
        {
            client.ReConnect(Local("1"));
            RunUntil(() => client.NetState == PhotonClient.ClientState.Connected);
        }

        void Push(byte code, Dictionary<byte, object> parameters)
        {
            // A peer is only known once it has sent a request, so every test sends one before its
            // first Push.
            lock (received) Assert.True(peers[0].Send(code, parameters));
        }

        [Fact]
        public void SuspendedResponsesWaitForTheLastResumeAndKeepTheirOrder()
        {
            var handled = new List<object>();
            client.response[(byte)60].Event += p => handled.Add(p[0]);
            Connect();
            client.SendRequest((byte)elnovik.OperationCode.C2S.gameState, new Dictionary<byte, object> { { 0, 3 } });
            RunUntil(() => { lock (received) return received.Count == 1; });

            client.SuspendResponse();
            client.SuspendResponse();
            Push(60, new Dictionary<byte, object> { { 0, "first" } });
            Push(60, new Dictionary<byte, object> { { 0, "second" } });
            // Twenty frames give both pushes time to arrive, so an empty list shows that they are
            // held, not merely late.
            for (int i = 0; i < 20; ++i) { Engine.RunFrame(0.02f); System.Threading.Thread.Sleep(5); }
            Assert.Empty(handled);

            client.ResumeResponse();
            // Two suspends need two resumes, and the first resume alone releases nothing.
            Assert.Empty(handled);
            client.ResumeResponse();
            // The last resume handles the held responses at once, in arrival order, without
            // waiting for a frame.
            Assert.Equal(new object[] { "first", "second" }, handled);

            Push(60, new Dictionary<byte, object> { { 0, "third" } });
            // After the last resume, responses are handled on the normal frames again.
            RunUntil(() => handled.Count == 3);
        }

        [Fact]
        public void AnAccountMessageFillsTheAccountAndLaterOnesRaiseChanges()
        {
            // AccountSet.Instance is shared state, so it is reset before the first account
            // message.
            AccountSet.Instance.Reset();
            Connect();
            client.SendRequest((byte)elnovik.OperationCode.C2S.gameState, new Dictionary<byte, object> { { 0, 3 } });
            RunUntil(() => { lock (received) return received.Count == 1; });

            byte money = (byte)elnovik.Account.SyncKey.money, level = (byte)elnovik.Account.SyncKey.level;
            Push((byte)elnovik.OperationCode.S2C.account, new Dictionary<byte, object> { { 0, 42 }, { money, 100 }, { level, 3 } });
            RunUntil(() => AccountSet.Instance.self != null);
            ClientAccount self = AccountSet.Instance.self;
            Assert.Equal(42u, self.id);
            Assert.Equal(100, self.money);
            Assert.Equal(3, self.level);

            var changes = new List<string>();
            self.attributes.changedEvent += (a, key, oldValue, newValue) => changes.Add(key + ":" + oldValue + ">" + newValue);
            Push((byte)elnovik.OperationCode.S2C.account, new Dictionary<byte, object> { { 0, 42 }, { money, 250 } });
            RunUntil(() => self.money == 250);
            Assert.Contains(money + ":100>250", changes);
            // A later account message updates the same object instead of replacing it.
            Assert.Same(self, AccountSet.Instance.self);
        }

        [Fact]
        public void DataIsReadFromTheDownloadedBundleFirstAndElseFromResources()
        {
            Directory.CreateDirectory(Path.Combine(Resources.root, "Excel"));
            File.WriteAllText(Path.Combine(Resources.root, "Excel", "TextLib.txt"), "id\ttext\nhello\tpacked\n");
            BundleManager bundle = Singleton<BundleManager>.Instance;
            Assert.Equal("id\ttext\nhello\tpacked\n", bundle.Load("Excel/TextLib").text);

            Directory.CreateDirectory(bundle.LocalDataDir + "Excel");
            File.WriteAllText(bundle.LocalDataDir + "Excel/TextLib.txt", "id\ttext\nhello\tdownloaded\n");
            // A copy under LocalDataDir takes precedence over the one in Resources, and a name
            // found in neither gives null.
            Assert.Equal("id\ttext\nhello\tdownloaded\n", bundle.Load("Excel/TextLib").text);
            Assert.Null(bundle.Load("Excel/Missing"));
        }

        [Fact]
        public void TheDefaultServerOfTheDownloadedListIsChosenWhenNoneWasUsedBefore()
        {
            string full = Path.Combine(folder, "full.xml");
            File.WriteAllText(full, "<serverlist><server id=\"2\" addr=\"127.0.0.9\" port=\"1\"/>"
                + "<server id=\"3\" addr=\"127.0.0.1\" port=\"" + server.Port + "\" isDefault=\"1\"/></serverlist>");
            Directory.CreateDirectory(Path.Combine(Resources.root, "Data"));
            // The bundled list has only server 2, with no address, and points through its url to
            // the full list, which WWW reads from disk.
            File.WriteAllText(Path.Combine(Resources.root, "Data", "serverlist.xml"),
                "<serverlist url=\"file://" + full + "\"><server id=\"2\" addr=\"\" port=\"0\"/></serverlist>");

            var all = new SingletonServerAllList();
            all.Init();
            RunUntil(() => client.NetState == PhotonClient.ClientState.Connected);

            // Nothing was used before, so the default of the downloaded list, which is this
            // listener, is chosen. Its server 2 address replaces the bundled one.
            Assert.Equal("3", client.serverInfo.id);
            Assert.Equal("127.0.0.9", all.InstanceList.Query(s => s.id == "2").addr);
            Assert.Same(client.serverInfo, Singleton<SingletonLastLoginList>.Instance.LastServerInfo);
        }
    }
}
