using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Belratia.Tests
{
    /// <summary>
    /// The military jobs of the domain, the arena, practice and random war from the Player's typed lines.
    /// </summary>
    [Collection("Tables")]
    public class MilitaryTwoJobTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of this class for each test, so every test gets a fresh
        /// Game, and Dispose releases it.
        /// </summary>
        readonly Game game = new Game();

        public void Dispose()
        {
            game.Dispose();
        }

        [Fact]
        public void TheDomainMapShowsProvincesCountiesAndCitiesWithTheirHolders()
        {
            game.EnterManor("device-lord", "Lord");
            string screen = game.Type("button GoToDomain", "wait 2", "click domain_FrameWindow/worldWindow/grid/item00000",
                "click domain_FrameWindow/provinceWindow/grid/item00000", "wait 1", "show");

            Assert.Contains("scene Domain", screen);
            Assert.Contains("worldWindow/grid/item00001/labName  label \"South\"", screen);
            Assert.Contains("provinceWindow/grid/item00000/labOwner  label \"Lord\"", screen);
            Assert.Contains("countyWindow/grid/item00000/labName  label \"North town 1-1\"", screen);
            Assert.Contains("countyWindow/grid/item00000/labOwner  label \"Lord\"", screen);
            // Only the first county shows a holder. No owner label comes up for the second.
            Assert.DoesNotContain("countyWindow/grid/item00001/labOwner", screen);
        }

        [Fact]
        public void APracticeRoadRetriedWithAPaperIsWonToItsFinishAndLeft()
        {
            const string Challenge = "UI Root (2D)/winHeroChallenge/";
            game.EnterManor("device-champion", "Champion");
            game.Type("click HeroPlatform_2(Clone)", "click UI Root (2D)/winBuilding/command_HeroPractice GotoHeroPractice", "wait 2");
            string screen = game.Type("click UI Root (2D)/winHeroPracticeMain/btStart StartChallenge", "wait 2", "show");
            Assert.Contains(Challenge + "winHeroTips/labGrade  label \"Grade 1\"", screen);
            Assert.Contains(Challenge + "uiMutexObj/btRetry  object", screen);
            // The champion's seeded account is id 60. The two possible opponents are 61 and 62.
            GameServer.StoredAccount champion = game.server.FindAccount(60);
            Assert.Equal(0, (int)champion[elnovik.Account.SyncKey.challengeTimes]);
            // The retry fights for the seeded paper.
            game.Type("click " + Challenge + "uiMutexObj/btRetry RetryChallenge");
            Fight();
            game.Until(() => game.Label(Challenge + "winHeroTips/labGrade") == "Grade 2");
            // The hero of the next grade is practiceLeveMul (1) level above his own (1).
            screen = game.Type("show");
            Assert.Contains(Challenge + "winHeroTips/labLv  label \"2\"", screen);
            Assert.Contains(Challenge + "uiMutexObj/btNext  object", screen);
            // practiceGrade counts from 0, so the screen's Grade 2 is stored as 1.
            Assert.Equal(1, champion.practiceGrade);
            // The retry used up the one seeded paper.
            Assert.Equal(0, champion.Material("Item_RetryPaper"));
            // The last grade won, the finish shows its reward; once closed, the practice is left.
            game.Type("click " + Challenge + "uiMutexObj/btNext OnClick_Start");
            Fight();
            game.Until(() => game.Type("show").Contains("UI Root (2D)/uiFinish  window Opened"));
            screen = game.Type("show");
            Assert.Contains("UI Root (2D)/uiFinish/rewardGrid/item00000/label  label \" x80\"", screen);
            // Finishing the last grade clears the practice stage.
            Assert.Null(champion.practiceStage);
            game.Type("click UI Root (2D)/uiFinish", "key Escape");
            game.Until(() => Application.loadedLevelName == "Main");
            // With no challenge left the start says so.
            game.Type("click HeroPlatform_2(Clone)", "click UI Root (2D)/winBuilding/command_HeroPractice GotoHeroPractice", "wait 2");
            screen = game.Type("click UI Root (2D)/winHeroPracticeMain/btStart StartChallenge", "wait 1", "show");
            Assert.Contains("label \"No challenges left today.\"", screen);
        }

        // A practice fight to its reward window, clicked away.
        void Fight()
        {
            // The 60 gives a practice fight time to reach its reward window.
            game.Until(() => Host.Find("UI Root (2D)/btUI/winReward") != null, 60);
            game.Type("click UI Root (2D)/btUI/winReward");
        }

        [Fact]
        public void ARaidFindsAnotherManorFightsItsGarrisonAndScores()
        {
            const string War = "UI Root (2D)/winRandomWar/";
            StringWriter log = new StringWriter();
            // TextWriter.Synchronized guards the writer, so the log can be read while the server
            // writes to it.
            game.server.Log = TextWriter.Synchronized(log);
            game.EnterManor("device-champion", "Champion");
            game.Type("button GoToRandomWar", "wait 2");
            Assert.Equal("80/400", game.Label(War + "labFood01"));
            string screen = game.Type("click UI Root (2D)/winRandomWar OnClick_SeekWar", "wait 5", "show");
            string opponent = game.Label(War + "labName");
            // The opponent is either of two seeded accounts, so every check below goes by the name
            // found here.
            Assert.Contains(opponent, new[] { "Rival", "Squire" });
            Assert.Contains(War + "heroGrid/item00000/labLv  label \"10\"", screen);
            GameServer.StoredAccount champion = game.server.FindAccount(60);
            Assert.Equal(320, (int)champion[elnovik.Account.SyncKey.food]);
            game.Type("click UI Root (2D)/winRandomWar OnClick_Start", "wait 1", "click Client/UI/panelRoot_2nd/garrisonRoot(Clone)/garrisonWindow/buttonSubmit");
            game.Until(() => game.Label("UI Root (2D)/btUI/winEnemyInfo/labName") != null);
            game.Until(() => Host.Find("UI Root (2D)/btUI/winReward") != null, 60);
            game.Type("click UI Root (2D)/btUI/winReward");
            game.Until(() => game.Label("UI Root (2D)/winRandomWarResult/labScoreSelf") != null);
            // A win of three stars scores thirty.
            Assert.Equal("30([00ff00]+30[ffffff])", game.Label("UI Root (2D)/winRandomWarResult/labScoreSelf"));
            // The win sets index 1 of the champion's record, and index 2 of the opponent's record
            // is set by the loss.
            Assert.Equal(new[] { 30, 1, 0 }, champion.Competition);
            Assert.Equal(1, game.server.FindAccount(opponent == "Rival" ? 61u : 62u).Competition[2]);
            // The win told to every player, for the notice's deposit.
            game.Type("click UI Root (2D)/winRandomWarResult/btnNotice OnClick_Notice");
            game.Until(() => game.Label("Client/UI/winScrollBattleNotice/lbMsg") == "Champion has raided the manor of " + opponent + ".");
            Assert.Equal(15, (int)champion[elnovik.Account.SyncKey.deposit]);
            // With no free robs at VIP 0, the rob costs depositRobCost.
            game.Type("click UI Root (2D)/winRandomWarResult/btnPreyResource OnClick_DepositRob");
            // The rob takes the deposit from 15 to 10, so it cost 5.
            game.Until(() => (int)champion[elnovik.Account.SyncKey.deposit] == 10);
            Assert.Equal(1, (int)champion[elnovik.Account.SyncKey.depositRobCount]);
            // A second click on the rob sends nothing more.
            game.Type("click UI Root (2D)/winRandomWarResult/btnPreyResource OnClick_DepositRob", "wait 1");
            // The second click gets no "nothing to rob" line in the server log.
            Assert.DoesNotContain("nothing to rob", log.ToString());
            // Back to the choice, the last token is spent: the code's message.
            screen = game.Type("click UI Root (2D)/winRandomWarResult OnClick_Leave", "wait 2", "click UI Root (2D)/winRandomWar OnClick_SeekWar", "show");
            Assert.Contains("labMes  label \"No war tokens left\"", screen);
            // The refused seek leaves food at the 320 it was after the first seek.
            Assert.Equal(320, (int)champion[elnovik.Account.SyncKey.food]);
            // A truce token held starts the truce of its use group.
            screen = game.Type("click UI Root (2D)/winRandomWar OnClick_OpenAvoidWarWindow", "click " + War + "winAvoidWar/btAvoidWar0", "wait 1", "show");
            Assert.Contains(War + "winAvoidWar/labInfo  label \"Truce under way\"", screen);
            // Starting the truce used up the held Lv02 token.
            Assert.Equal(0, champion.Material("Item_NoWarToken_Lv02"));
            // The truce ends more than seven hours from now.
            Assert.True(champion.avoidWarEnd > DateTime.Now.AddHours(7));
        }

        [Fact]
        public void TheArenaListsOtherAccountsHeroesAndAFightScores()
        {
            const string Arena = "Client/UI/panelRoot_2nd/winHeroFight(Clone)/";
            game.EnterManor("device-champion", "Champion");
            game.Type("click HeroPlatform_2(Clone)", "click UI Root (2D)/winBuilding/command_PVP OpenPVPWindow", "wait 2");
            Assert.Equal("4/5", game.Label(Arena + "pvpMainWindow/lbPVPNum"));
            string screen = game.Type("click " + Arena + "pvpMainWindow/rootHeroList/item00000", "wait 2", "show");
            Assert.Contains(Arena + "pvpListWindow/grid/item00000/lbAccountName  label \"Rival\"", screen);
            Assert.Contains(Arena + "pvpListWindow/grid/item00000/lbReword  label \"+30\"", screen);
            Assert.Contains(Arena + "pvpListWindow/grid/item00001/lbAccountName  label \"Champion\"", screen);
            game.Type("click " + Arena + "pvpListWindow/grid/item00000/btBeginFight StartPVPBattle");
            game.Until(() => game.Label("UI Root (2D)/btUI/winEnemyInfo/labName") == "[ffa000]Duelist[ffffff]");
            game.Until(() => Host.Find("UI Root (2D)/btUI/winReward") != null, 60);
            game.Type("click UI Root (2D)/btUI/winReward");
            game.Until(() => game.Label(Arena + "pvpListWindow/grid/item00000/lbAccountName") == "Champion");
            GameServer.StoredAccount champion = game.server.FindAccount(60);
            Assert.Equal(130, champion.PVPScores["Hero_Knight"]);
            // The 4 of 5 fights shown at the start became 5 with this one.
            Assert.Equal(5, (int)champion[elnovik.Account.SyncKey.pvpCount]);
            // The day's fights are used up: the code's message, and no fight is sent.
            screen = game.Type("click " + Arena + "pvpListWindow/grid/item00001/btBeginFight StartPVPBattle", "show");
            Assert.Contains("label \"No buys left today.\"", screen);
            // The refused fight leaves the player in the PVP scene.
            Assert.Equal("PVP", Application.loadedLevelName);
        }
    }
}
