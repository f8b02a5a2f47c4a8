/*
 * Tests drive the lord's client through Game.Type scripts of clicks, typed text, waits and "show"
 * dumps, then check the screen text and the server's stored accounts, which are read here as
 * account 1 for the lord and 70 for Ally. Ally is a separate Photon peer that connects to the same
 * server port, so he can only be created after the game is running. Server work finishes out of
 * step with the script, so tests poll with Until before asserting on stored state. xUnit builds a
 * fresh class instance per test, so each test gets its own Game.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ExitGames.Client.Photon;
using elnovik;
using Xunit;
using static elnovik.OperationCode;

namespace Belratia.Tests
{
    /// <summary>
    /// The social jobs (visit, friends, mail, chat, rankings) as the Player joins them; the seeded second player,
    /// Ally (account 70, device-ally), follows the lord and chats through a Photon peer of the test's own.
    /// </summary>
    [Collection("Tables")]
    public class SocialJobTests : IDisposable
    {
        /// <summary>
        /// Path prefix of the mail window; child names are appended to it in the clicks and screen
        /// checks.
        /// </summary>
        const string Mail = "Client/UI/panelRoot_2nd/winMail(Clone)/";

        /// <summary>
        /// Created with the test instance and released in Dispose, so no client or server state
        /// carries over between tests.
        /// </summary>
        readonly Game game = new Game();

        public void Dispose()
        {
            game.Dispose();
        }

        /// <summary>
        /// The second player: joins and logs in to his seeded account, sends requests and keeps what the server answers.
        /// </summary>
        public class Other : IPhotonPeerListener, IDisposable
        {
            /// <summary>
            /// Raw TCP peer that talks to the server directly, with no client UI in front of it.
            /// </summary>
            readonly PhotonPeer peer;
            /// <summary>
            /// Every response, in arrival order, never cleared; Until returns the newest of a code,
            /// so a repeated code yields the latest answer.
            /// </summary>
            public readonly List<OperationResponse> received = new List<OperationResponse>();

            /// <summary>
            /// The order matters: wait for the Connect status, then join with the device id and
            /// login flag, then auto-login to the account number, and block until the join answer.
            /// </summary>
            public Other(Game game, string device, int account)
            {
                peer = new PhotonPeer(this, ConnectionProtocol.Tcp);
                peer.Connect("127.0.0.1:" + game.server.Port, "Belratia");
                Service(() => connected);
                // The same device id maps to the same seeded account, so device-ally and 70 must
                // belong together.
                Send(C2S.join, new Dictionary<byte, object> { { (byte)C2SJoinGame.UID, device }, { (byte)C2SJoinGame.Login, true } });
                Send(C2S.login, new Dictionary<byte, object> { { 0, (int)C2SLogin.auto }, { 1, account } });
                Until(S2C.join);
            }

            public void Send(C2S code, Dictionary<byte, object> parameters)
            {
                // Reliable send; SendOutgoingCommands flushes the queue at once instead of at the
                // next Service call.
                peer.OpCustom((byte)code, parameters, true);
                peer.SendOutgoingCommands();
            }

            /// <summary>
            /// Services the peer until a message with that code has arrived, up to a real-time limit.
            /// </summary>
            public OperationResponse Until(S2C code)
            {
                // On timeout LastOrDefault gives null, so a caller that reads Parameters fails
                // there.
                Service(() => received.Any(r => r.OperationCode == (byte)code));
                return received.LastOrDefault(r => r.OperationCode == (byte)code);
            }

            /// <summary>
            /// Checks the condition before each Service call, so a condition already true costs no
            /// round trip. It gives up after 10 seconds without any error, so the caller's own
            /// check must catch a timeout.
            /// </summary>
            void Service(Func<bool> condition)
            {
                var clock = System.Diagnostics.Stopwatch.StartNew();
                while (!condition() && clock.Elapsed.TotalSeconds < 10)
                {
                    peer.Service();
                    // Sleeping 10 ms between polls keeps the loop from spinning; about 1000 polls
                    // fit in the limit.
                    System.Threading.Thread.Sleep(10);
                }
            }

            /// <summary>
            /// Set only through the status callback during Service.
            /// </summary>
            bool connected;

            public void OnStatusChanged(StatusCode statusCode)
            {
                // With |= a later status, such as a disconnect, never clears a connection already
                // seen.
                connected |= statusCode == StatusCode.Connect;
            }

            public void OnOperationResponse(OperationResponse operationResponse)
            {
                // Photon raises this callback from peer.Service, so the list fills on the test
                // thread that calls Service.
                received.Add(operationResponse);
            }

            public void Dispose()
            {
                // The using declarations in the tests run this before the class Dispose tears the
                // game down.
                peer.Disconnect();
            }
        }

        [Fact]
        public void ChatGoesToTheOtherPlayerAndHisLineShowsWithoutTheOwnEcho()
        {
            const string Chat = "Client/UI/panelRoot_2nd/winChitChat(Clone)/";
            game.EnterManor("device-lord", "Lord");
            using var ally = new Other(game, "device-ally", 70);

            game.Type("button openWindow winChitChat", "wait 1", "type " + Chat + "inputChat hello", "click " + Chat + "btnSend", "wait 1");
            // Parameter 1 carries the sender's name and 2 the text.
            OperationResponse heard = ally.Until(S2C.ChitChat);
            Assert.Equal("Lord", heard.Parameters[1]);
            Assert.Equal("hello", heard.Parameters[2]);

            // Key 0 picks the world channel and key 1 is Ally's account number.
            ally.Send(C2S.ChitChat, new Dictionary<byte, object> { { 0, (byte)C2SChitChat.world }, { 1, 70 }, { 2, "welcome" } });
            // Ally's line arrives asynchronously, so the label is polled before the screen is
            // dumped.
            game.Until(() => game.Label(Chat + "labChat").Contains("Ally"));
            string screen = game.Type("show");
            // The label shows the lord's line once, as "Me"; the backslash-n is the escaped line
            // break as the dump prints it.
            Assert.Contains(Chat + "labChat  label \"Me: hello\\nAlly: welcome\"", screen);
        }

        [Fact]
        public void FollowingAllyBackFromHisMailListsHimAndVisitingHimShowsHisManorUntilTheBackKey()
        {
            game.EnterManor("device-lord", "Lord");
            // Ally follows the lord (seed): the row of his mail follows him back.
            Assert.Equal(Relation.fans, AccountSet.Instance.self.GetRelation(70));
            game.Type("button openWindow winMail", "wait 1", "click " + Mail + "tab_friend", "wait 1",
                "click " + Mail + "page_friend/elementGrid/item00000/btnAttention OnClickButton", "wait 1");
            // The client's attention list updates first; the server then holds exactly one
            // attention, 70, and Ally has an attention mail from account 1.
            game.Until(() => AccountSet.Instance.self.FindAttention(70) != null);
            Assert.Equal(new uint[] { 70 }, game.server.FindAccount(1).attentions);
            Assert.Contains(game.server.FindAccount(70).mails, m => m.from == 1 && (string)m.content["type"] == "attention");
            string screen = game.Type("button openWindow winFriend", "wait 1", "show");
            Assert.Contains("winFriend(Clone)/grid/item00000/labName  label \"Ally\"", screen);

            // Clicking the friend's row switches to friend watch mode and loads his manor.
            screen = game.Type("click Client/UI/panelRoot_2nd/winFriend(Clone)/grid/item00000", "wait 1", "show");
            Assert.Equal(WatchMode.friend, Client.instance.watchMode);
            Assert.Contains("UI Root (2D)/frames/frameVisit/labName  label \"Visiting Ally\"", screen);
            Assert.Contains("Farm_1(Clone)#2", screen);
            // A friend's building is not selected: its menu stays closed.
            Assert.DoesNotContain("winBuilding", game.Type("click Farm_1(Clone)#2", "wait 1", "show"));

            // Harvesting his kitchen is an assist: the bread goes to his stores with a help mail, the helper gains an extra action;
            // the VIP row allows one a friend.
            game.Type("click Kitchen_1(Clone)#1", "wait 1");
            game.TapChat();
            Assert.Contains("frameVisit/labActionAdd  label \"1/1\"", game.Type("show"));
            Assert.Equal(380, game.server.FindAccount(70).Value(Account.SyncKey.food));
            Assert.Contains(game.server.FindAccount(70).mails, m => m.from == 1 && (string)m.content["product_id"] == "Bread");
            // His second kitchen comes first among the Kitchens now.
            game.Type("click Kitchen_1(Clone)#1");
            game.Until(() => game.Type("show").Contains("label \"No assists left with this friend today\""));
            // The refused assist leaves that building still in HARVEST state on the server.
            Assert.Equal((int)Building.State.HARVEST, game.server.FindAccount(70).buildings[4][3]);

            // Escape leaves the visit: watch mode resets and both the visit frame and his
            // buildings disappear.
            screen = game.Type("key Escape", "wait 1", "show");
            Assert.Equal(WatchMode.none, Client.instance.watchMode);
            Assert.DoesNotContain("frameVisit", screen);
            Assert.DoesNotContain("Farm_1(Clone)#2", screen);
        }

        [Fact]
        public void TheRankingListsRankTheStoredAccountsAndTheRewardIsTakenOnce()
        {
            const string Rank = "UI Root (2D)/winRankingList(Clone)/";
            game.EnterManor("device-lord", "Lord");

            string screen = game.Type("button openWindow winRankingList", "wait 1", "show");
            // Ally holds the second row of the composite list.
            Assert.Contains(Rank + "winComposite/grid/item00001/labAccount  label \"Ally\"", screen);
            Assert.Contains(Rank + "btGetReward  button (enabled)", screen);

            // Switching to the money tab hides the composite list.
            screen = game.Type("click " + Rank + "chkMoney", "wait 1", "show");
            Assert.Contains(Rank + "winMoney/grid/item00002/labNum  label \"1000\"", screen);
            Assert.DoesNotContain(Rank + "winComposite", screen);

            // Claimed while Reload's answer is on its way: the emptied list holds no entry to claim, and nothing throws.
            TextWriter errors = Console.Error;
            StringWriter thrown = new StringWriter();
            Console.SetError(thrown);
            // With no settle frames both clicks run back to back, so Reward_Click meets the list
            // that Reload has just emptied.
            game.host.settleFrames = 0;
            game.Type("click UI Root (2D)/winRankingList(Clone) Reload", "click " + Rank + "btGetReward Reward_Click");
            // Later Type calls rely on frames passing after each step again.
            game.host.settleFrames = 10;
            Console.SetError(errors);
            Assert.Equal("", thrown.ToString());
            Assert.False(game.server.FindAccount(1).materials.ContainsKey("Mat_Stone"));

            // After a wait the reload has landed, the claim goes through and the button turns
            // disabled.
            screen = game.Type("wait 1", "click " + Rank + "btGetReward Reward_Click", "wait 1", "show");
            Assert.Contains(Rank + "btGetReward  button (disabled)", screen);
            game.Until(() => game.server.FindAccount(1).materials.ContainsKey("Mat_Stone"));
            Assert.Equal(5, game.server.FindAccount(1).materials["Mat_Stone"]);
            // Taken: the code asks nothing more.
            game.Type("click " + Rank + "btGetReward Reward_Click", "wait 1");
            // A third claim changes nothing: the count stays at 5.
            Assert.Equal(5, game.server.FindAccount(1).materials["Mat_Stone"]);
        }

        [Fact]
        public void MailOfEachTabIsReadClaimedAndDeleted()
        {
            game.EnterManor("device-lord", "Lord");
            string screen = game.Type("button openWindow winMail", "wait 1", "click " + Mail + "tab_friend", "wait 1", "show");
            Assert.Contains(Mail + "page_friend/elementGrid/item00000/labTitle  label \"[0000ff]Ally[000000] follows you\"", screen);
            // Group deletion only takes effect after the confirm dialog is accepted.
            game.Type("click " + Mail + "allDelMail OnClick_DeleteGroupcMail", "wait 1", "click Client/UI/winConfirm/btnConfirm OnClick_Confirm", "wait 1");
            game.Until(() => !game.server.FindAccount(1).mails.Any(m => m.type == elnovik.Mail.Type.friend));
            Assert.DoesNotContain(game.server.FindAccount(1).mails, m => m.type == elnovik.Mail.Type.friend);

            screen = game.Type("click " + Mail + "tab_system", "wait 1", "show");
            Assert.Contains(Mail + "page_system/elementGrid/item00000/labTitle  label \"A gift of 2 stones\"", screen);
            Assert.Contains(Mail + "page_system/elementGrid/item00001/labTitle  label \"Welcome to your manor\"", screen);
            // Both clicks share one wait; receiving the gift also removes its mail, since the
            // system count then drops to zero.
            game.Type("click " + Mail + "page_system/elementGrid/item00000/btnReceive OnClickButton",
                "click " + Mail + "page_system/elementGrid/item00001/btnDelete OnClickButton", "wait 1");
            GameServer.StoredAccount lord = game.server.FindAccount(1);
            game.Until(() => lord.mails.Count(m => m.type == elnovik.Mail.Type.system) == 0);
            Assert.DoesNotContain(lord.mails, m => m.type == elnovik.Mail.Type.system);
            // The 2 stones come from the received gift mail.
            Assert.Equal(2, lord.materials["Mat_Stone"]);

            screen = game.Type("click " + Mail + "tab_battle", "wait 1", "show");
            Assert.Contains(Mail + "page_battle/elementGrid/item00000/labTitle  label \"You beat Rival in battle\"", screen);
            game.Type("click " + Mail + "page_battle/elementGrid/item00000/btnDelete OnClickButton", "wait 1");
            // With the battle mail gone the lord has no mail left, so the three tabs held all of
            // it.
            game.Until(() => !lord.mails.Any());
            Assert.Empty(lord.mails);
        }
    }
}
