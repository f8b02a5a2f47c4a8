using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Belratia.Tests
{
    /// <summary>
    /// The jobs of getting in (1 to 5), each from the start as the Player joins it (see Game).
    /// </summary>
    [Collection("Tables")]
    public class GettingInJobTests : IDisposable
    {
        readonly Game game = new Game();

        public void Dispose()
        {
            // These are static flags, reset so the next test starts with none raised.
            Application.hasQuit = false;
            AndroidPlatform.hasLogoff = AndroidPlatform.hasMember = false;
            game.Dispose();
        }

        [Fact]
        public void AHigherVersionIsDownloadedAndHandedToTheInstaller()
        {
            // The served update names the apk file that sits in WwwRoot.
            File.WriteAllText(Path.Combine(game.server.WwwRoot, "update.xml"), "<update rurl=\"http://127.0.0.1:" + game.server.HttpPort +
                "/\"><version><code>2</code><rcode>1</rcode><name>belratia.apk</name><app_url>belratia.apk</app_url></version><patchs/></update>");
            // Set before Start, because the client reads the device id when it starts.
            SystemInfo.deviceUniqueIdentifier = "device-lord";
            game.host.Start();
            const string box = "UI Root (2D)/StandardMessageBox(Clone)";
            game.Until(() => game.Label(box + "/labMessage") != null);
            Assert.Equal("Download the new version (31B)?", game.Label(box + "/labMessage"));

            game.Type("click " + box + "/btnConfirm OnClick_Confirm");
            // update_file stays empty until the download completes.
            game.Until(() => PlayerPrefs.GetString("update_file") != "");
            string apk = PlayerPrefs.GetString("update_file");
            Assert.Equal(Path.Combine(Application.persistentDataPath, "download", "belratia.apk"), Path.GetFullPath(apk));
            Assert.Equal(File.ReadAllText(Path.Combine(game.server.WwwRoot, "belratia.apk")), File.ReadAllText(apk));
            Assert.Equal("Installing...", game.Label("UI Root (2D)/winUpdate/uiLog"));
            // Installing is handed off, so the scene stays at Cover.
            Assert.Equal("Cover", Application.loadedLevelName);
        }

        [Fact]
        public void ADeactivatedAccountCannotStartAndThePlatformLogoffGoesBackToTheLogin()
        {
            StringWriter log = new StringWriter();
            // Synchronized, because the server may write the log from its own threads.
            game.server.Log = TextWriter.Synchronized(log);
            // Both flags raised make the logoff and member buttons show.
            AndroidPlatform.hasLogoff = AndroidPlatform.hasMember = true;
            game.Launch("device-closed", "DeActivate");
            string screen = game.Type("click UI Root (2D)/mesBtnStart", "show");
            Assert.Contains("winMes_Top/labMes  label \"DeActivate\"", screen);
            Assert.Contains("UI Root (2D)/btnLogoff  object", screen);
            Assert.Contains("UI Root (2D)/btnMember  object", screen);
            // The deactivated account never reaches the login request.
            Assert.DoesNotContain("login(1)", log.ToString());

            // Kept to prove that logoff builds a new login scene.
            SceneBase login = SceneBase.instance;
            game.Type("click UI Root (2D)/btnLogoff OnClick_Logoff");
            game.WaitFor("Login", "UI Root (2D)/labBtnStart", "DeActivate");
            Assert.NotSame(login, SceneBase.instance);
            // One join for each time the login scene starts.
            Assert.Equal(2, Regex.Matches(log.ToString(), @"join\(0\) handled").Count);
        }

        [Fact]
        public void ANewPlayerTakesTheLeadingHeroAndGoesToSchool()
        {
            game.Launch("device-new", "Start");
            game.Type("click UI Root (2D)/mesBtnStart");
            game.Until(() => Host.Find("UI Root (2D)/objSceneResouce/btnStart") != null);
            game.Type("key Escape");
            // Escape on the hero screen quits. The flag is reset so later checks see only new
            // quits.
            Assert.True(Application.hasQuit);
            Application.hasQuit = false;

            game.host.settleFrames = 0;     // the screen right after the click, before hero(5) arrives
            string screen = game.Type("click UI Root (2D)/objSceneResouce/btnStart", "show");
            Assert.Contains("btnStart  button OnClick_Start (disabled)", screen);
            game.host.settleFrames = 10;
            game.Until(() => Application.loadedLevelName == "Newbie");
            Assert.Equal("Newbie", Application.loadedLevelName);
            // Found by device, since the new account's id is given by the server.
            GameServer.StoredAccount account = game.server.Accounts.Find(a => a.device == "device-new");
            Assert.Equal("Hero_LvZiLing", account[elnovik.Account.SyncKey.leadingRole]);
            Assert.Equal(1, account[elnovik.Account.SyncKey.heroNum]);
            Assert.Equal("Hero_LvZiLing", AccountSet.Instance.self.leadingRole);
            Assert.NotNull(AccountSet.Instance.self.FindHero("Hero_LvZiLing"));
        }

        [Fact]
        public void TheClientRejoinsWhenTheServerIsBackAndCanReturnToTheLogin()
        {
            game.EnterManor("device-lord", "Lord");
            // Kept so the server restarts on the same ports the client rejoins.
            int port = game.server.Port, httpPort = game.server.HttpPort;
            game.server.Stop();
            string screen = game.Type("wait 1", "show");
            Assert.Contains("winNetNotify(Clone)/label  label \"Connection lost: reconnecting in 5 s\"", screen);

            // A request made while offline waits in the queue and reaches the server on the rejoined session.
            game.Type("button GoToDomain");
            game.server.Start(port, httpPort);
            game.Until(() => Application.loadedLevelName == "Domain");
            // The queued request took the lord to the domain on the rejoined session.
            Assert.Equal((int)elnovik.GameState.Type.domain, game.server.FindAccount(1).gameState);
            Assert.DoesNotContain("winNetNotify(Clone)  window Opened", game.Type("show"));

            game.server.Stop();
            game.Type("wait 1", "click Client/UI/panelRoot_2nd/winNetNotify(Clone) OnClick_ReturnLoad");
            game.Until(() => Application.loadedLevelName == "Login");
            Assert.Equal("Login", Application.loadedLevelName);
            // Restarted on the same ports, as before.
            game.server.Start(port, httpPort);
        }

        [Fact]
        public void ANewPlayerFightsTheNewbieBattleWithTheLeadingHeroAndIsAskedToSignIn()
        {
            game.Launch("device-newbie", "Start");
            game.Type("click UI Root (2D)/mesBtnStart");
            game.Until(() => Host.Find("UI Root (2D)/objSceneResouce/btnStart") != null);
            game.Type("click UI Root (2D)/objSceneResouce/btnStart");
            const string chat = "Client/UI/panelRoot_2nd/winMissionChat(Clone)";
            game.Until(() => Host.Find(chat) != null);
            // Each click advances the guide chat. Six is the bound on how many steps may pass
            // before the mode control shows.
            for (int i = 0; i < 6 && Host.Find("UI Root (2D)/btUI/winModeCtrl") == null; i++)
                game.Type("click " + chat, "wait 1");
            game.Type("click UI Root (2D)/btUI/winModeCtrl OnClick_Auto");
            game.Until(() => game.Type("show").Contains("UI Root (2D)/btUI/icoGesture  sprite icoGesture_press"));
            string screen = game.Type("click UI Root (2D)/btUI", "swipe UI Root (2D)/btUI 120 0", "show");
            Assert.Contains("winSelfInfo/icoHero  sprite Hero_LvZiLing", screen);
            Assert.Contains("winEnemyInfo/icoHero  sprite Hero_Tutor", screen);
            // The battle takes longer than other waits, so the limit is raised to 40.
            game.Until(() => game.Label("UI Root (2D)/btUI/winReward/grid/item00000/label") != null, 40);
            GameServer.StoredAccount account = game.server.Accounts.Find(a => a.device == "device-newbie");
            // The leading hero fights as the first hero of the first garrison.
            Assert.Equal("Hero_LvZiLing", account.garrisons[0].heroes[0]);

            game.Type("click UI Root (2D)/btUI/winReward");
            game.Until(() => Application.loadedLevelName == "Newbie" && Host.Find(chat) != null);
            for (int i = 0; i < 6 && Host.Find("UI Root (2D)/winSignIn") == null; i++)
                game.Type("click " + chat, "wait 1");
            Assert.Contains("UI Root (2D)/winSignIn  window Opened", game.Type("show"));
            // Winning sets the fight tutorial to step 1.
            Assert.Equal(1, account.tutorials["tutorial_fight"]);
        }

        [Fact]
        public void AfterTheNewbieBattleThePlayerSignsUpAndEntersTheManor()
        {
            // device-school has won the newbie battle (its fight tutorial is at step 1): the guide chat, then the sign-in window.
            game.Launch("device-school", "Continue");
            game.Type("click UI Root (2D)/mesBtnStart");
            game.Until(() => Host.Find("Client/UI/panelRoot_2nd/winMissionChat(Clone)") != null);
            for (int i = 0; i < 6 && Host.Find("UI Root (2D)/winSignIn") == null; i++)
                game.Type("click Client/UI/panelRoot_2nd/winMissionChat(Clone)");
            Assert.Contains("winSignIn/chkCamp_Wu  checkbox checked", game.Type("show"));

            const string signIn = "click UI Root (2D)/winSignIn OnClick_SignIn", message = "Client/UI/winMes_Top/labMes";
            // "Ann Lee" is 7 characters and too long. "An Lee" is 6, passes the length check and
            // is refused for its space. "Lord" is the seeded lord's name.
            foreach (string[] mistake in new[] {
                new[] { "", "The name cannot be empty" }, new[] { "Ann Lee", "The name is too long" },
                new[] { "An Lee", "The name cannot hold spaces" }, new[] { "rotten", "The name holds a word that is not allowed" },
                new[] { "Lord", "That name is taken" } })
            {
                game.Type("type UI Root (2D)/winSignIn/libNickName " + mistake[0], signIn);
                // Each message is awaited before the next name is typed, so they do not mix.
                game.Until(() => game.Label(message) == mistake[1], 5);
                Assert.Equal(mistake[1], game.Label(message));
            }
            game.Type("type UI Root (2D)/winSignIn/libNickName Ann", "type UI Root (2D)/winSignIn/lbInviteCode nope", signIn);
            game.Until(() => game.Label(message) == "No such invite code", 5);
            Assert.Equal("No such invite code", game.Label(message));

            // The lower-case code matches INV00001, so codes are matched without regard to case.
            game.Type("click UI Root (2D)/winSignIn/chkCamp_Shu", "type UI Root (2D)/winSignIn/lbInviteCode inv00001", signIn);
            game.WaitFor("Main", "UI Root (2D)/winMain/labPlayerName", "Ann");
            Assert.Contains("winMain/icoLordIco  sprite Ico_CampShu", game.Type("show"));
            // The new account gets id 11.
            GameServer.StoredAccount account = game.server.FindAccount(11);
            Assert.Equal("Ann", account.nickname);
            Assert.Equal((int)elnovik.Account.CampKey.Shu, account[elnovik.Account.SyncKey.camp]);
            Assert.Equal(elnovik.Account.tutorialFinishValue, account.tutorials["tutorial_fight"]);
            Assert.Equal((int)elnovik.GameState.Type.manor, account.gameState);
        }
    }
}
