using System;
using UnityEngine;
using Xunit;

namespace Belratia.Tests
{
    /// <summary>
    /// The military jobs as the Player joins them, from the seeded lord's manor.
    /// </summary>
    [Collection("Tables")]
    public class MilitaryJobTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of this class for each test, so every test gets a fresh
        /// Game, and Dispose releases it. The "Tables" collection keeps these classes from running
        /// in parallel with one another.
        /// </summary>
        readonly Game game = new Game();

        public void Dispose()
        {
            game.Dispose();
        }

        [Fact]
        public void AMainMissionWhoseFactorIsMetIsClaimedAndTheNextFollows()
        {
            game.EnterManor("device-lord", "Lord");
            Assert.Equal("A store of wood", game.Label("UI Root (2D)/winMain/missionGrid/item00001/labMissionName"));
            string screen = game.Type("click UI Root (2D)/winMain/missionGrid/item00001", "wait 1", "show");
            // At 500/500 the factor is met, so the mission window offers Claim.
            Assert.Contains("winMission(Clone)/targetGrid/item00000/label  label \":500/500\"", screen);
            Assert.Contains("winMission(Clone)/labButton  label \"Claim\"", screen);
            screen = game.Type("click Client/UI/panelRoot_2nd/winMission(Clone)/bgButton OnClick_Operate", "wait 2", "show");
            Assert.Contains("winMissionChat(Clone)/labChat  label \"Wood is stored. Now raise an army.\"", screen);
            Assert.Contains("winMissionChat(Clone)/labHeroName  label \"[00ffa0]The Lord[ffffff]\"", screen);
            // The next mission is checked in the grid only after the chat is closed.
            game.Type("click Client/UI/panelRoot_2nd/winMissionChat(Clone)", "wait 1");
            Assert.Equal("Raise an army", game.Label("UI Root (2D)/winMain/missionGrid/item00001/labMissionName"));
            Assert.Equal("170/500", game.Label("UI Root (2D)/winMain/labPlayerCurExp"));
            Assert.Equal(1, game.server.FindAccount(1).missions["Mission_2"][0]);
        }

        /// <summary>
        /// The path ends in "/", so child names are appended directly.
        /// </summary>
        const string Garrison = "Client/UI/panelRoot_2nd/garrisonRoot(Clone)/garrisonWindow/";

        /// <summary>
        /// From the manor to the first stage of the border's first group, whose garrison window opens.
        /// </summary>
        string OpenFirstStage()
        {
            game.EnterManor("device-lord", "Lord");
            return OpenStage();
        }

        // From the manor the lord is in to the first stage's garrison window.
        string OpenStage()
        {
            game.Type("button GoToLevel");
            // The wait needs both the loaded scene and the group's name, because the groups are
            // filled in only after the level loads.
            game.Until(() => Application.loadedLevelName == "Level" && game.Label("Level_0(Clone)/group1/groupState/labName") == "The pass");
            // The screen dump is returned so callers can check the garrison window as it first
            // opens.
            return game.Type("click Level_0(Clone)/group1", "wait 1", "click UI Root (2D)/winLevelGp/levelGrid/item00000", "wait 1", "show");
        }

        [Fact]
        public void AHeroPlacedInTheGarrisonIsStoredWithTheSoldiersTheAccountHas()
        {
            // With no hero placed, the garrison cannot be submitted.
            Assert.Contains(Garrison + "buttonSubmit  button OnClick_OK (disabled)", OpenFirstStage());
            // Item #5 of the hero list is the lord, as the name then shown in heroGroup0 proves.
            string screen = game.Type("click " + Garrison + "heroGroup0", "wait 1",
                "click Client/UI/panelRoot_2nd/garrisonRoot(Clone)/heroListgrid/prefabItem(Clone)#5", "wait 1", "show");
            Assert.Contains(Garrison + "heroGroup0/labName  label \"[00ffa0]The Lord[ffffff]\"", screen);
            Assert.Contains(Garrison + "challengeWindow/hero0/labHeroName  label \"Commander:[00ffa0]The Lord[ffffff]\"", screen);
            Assert.Contains(Garrison + "buttonSubmit  button OnClick_OK (enabled)", screen);
            // The server stores the garrison as soon as the hero is placed, before Submit is
            // clicked. The 50 soldiers are what the seeded account holds.
            GameServer.StoredGarrison stored = game.server.FindAccount(1).garrisons[0];
            Assert.Equal("Hero_Lord", stored.heroes[0]);
            Assert.Equal(50, stored.soldiers[0]);
        }

        /// <summary>
        /// The lord placed in the first stage's garrison and the garrison confirmed: the stage starts.
        /// </summary>
        void StartFirstStage()
        {
            OpenFirstStage();
            game.Type("click " + Garrison + "heroGroup0", "wait 1", "click Client/UI/panelRoot_2nd/garrisonRoot(Clone)/heroListgrid/prefabItem(Clone)#5",
                "wait 1", "click " + Garrison + "buttonSubmit");
        }

        [Fact]
        public void AStageSpendsItsActionPowerAndMarchesIntoItsBattle()
        {
            StartFirstStage();
            game.Until(() => game.Label("UI Root (2D)/btUI/winEnemyInfo/labName") != null);
            Assert.Equal("BattleUI", Application.loadedLevelName);
            Assert.Equal("[00ffa0]The Bandit[ffffff]", game.Label("UI Root (2D)/btUI/winEnemyInfo/labName"));
            Assert.Equal("[00ffa0]The Lord[ffffff]", game.Label("UI Root (2D)/btUI/winSelfInfo/labName"));
            GameServer.StoredAccount lord = game.server.FindAccount(1);
            // The refused stage test shows the seeded 20 left untouched, so starting this stage
            // cost 1 and left 19.
            Assert.Equal(19, (int)lord[elnovik.Account.SyncKey.actionPower]);
            Assert.Equal(1, lord.missions["Level_1_1"][1]);
        }

        [Fact]
        public void AStageFoughtItsMostTimesTodayShowsTheCodesMessageAndSendsNothing()
        {
            game.EnterManor("device-lord", "Lord");
            game.Type("button GoToLevel");
            game.Until(() => Application.loadedLevelName == "Level" && game.Label("Level_0(Clone)/group2/groupState/labName") == "The ford");
            string screen = game.Type("click Level_0(Clone)/group2", "wait 1", "show");
            // At 5/5 the ford's first stage has used all its fights for today.
            Assert.Contains("UI Root (2D)/winLevelGp/levelGrid/item00000/labMissionCount  label \"5/5\"", screen);
            screen = game.Type("click UI Root (2D)/winLevelGp/levelGrid/item00000", "show");
            Assert.Contains("label \"No more fights here today\"", screen);
            Assert.DoesNotContain("garrisonRoot(Clone)  window Opened", screen);
            // Action power is still the seeded 20, so no stage start reached the server.
            Assert.Equal(20, (int)game.server.FindAccount(1)[elnovik.Account.SyncKey.actionPower]);
        }

        [Fact]
        public void TheBattleIsFoughtOutAndItsStarsAndRewardsShown()
        {
            // The seeded lord leads the garrison, the Bowman beside him: only the leaders' lives show in the challenge.
            game.EnterManor("device-lord", "Lord");
            OpenStage();
            game.Type("click " + Garrison + "heroGroup0", "wait 1", "click Client/UI/panelRoot_2nd/garrisonRoot(Clone)/heroListgrid/prefabItem(Clone)#5",
                "wait 1", "click " + Garrison + "heroGroup1", "wait 1", "click Client/UI/panelRoot_2nd/garrisonRoot(Clone)/heroListgrid/prefabItem(Clone)#2",
                "wait 1", "click " + Garrison + "buttonSubmit");
            // Manual mode is chosen before the challenge, since the gesture and stake prompts
            // below need input.
            game.Until(() => Host.Find("UI Root (2D)/btUI/winModeCtrl") != null);
            game.Type("click UI Root (2D)/btUI/winModeCtrl OnClick_Manual");
            // The QTE: a tap, then a horizontal swipe, after which its prompt goes.
            game.Until(() => game.Type("show").Contains("UI Root (2D)/btUI/icoGesture  sprite icoGesture_press"));
            Assert.Contains("UI Root (2D)/btUI/icoGesture  sprite icoGesture_horizontal", game.Type("click UI Root (2D)/btUI", "show"));
            Assert.DoesNotContain("btUI/objQte", game.Type("swipe UI Root (2D)/btUI 120 0", "show"));
            // The lord's stake prompt over its hero, at a bout of the challenge: a stake on the left is graded.
            string prompt = null;
            // The prompt can come up over either hero state, #1 or #2. Both are polled, and the
            // one found is kept in prompt for the click below.
            game.Until(() => (prompt = Array.Find(new[] { "#1", "#2" }, n => Host.Find("UI Root (2D)/dynamicRoot/uiHeroState(Clone)" + n + "/winStakePrompt") != null)) != null);
            string stake = game.Type("click UI Root (2D)/dynamicRoot/uiHeroState(Clone)" + prompt + "/winStakePrompt OnClick_StakeLeft", "show");
            // Its grade depends on how soon the stake came.
            Assert.Contains("uiHeroState(Clone)" + prompt + "/winStakeGrade/labMes  label \"", stake);
            game.Until(() => game.Label("UI Root (2D)/btUI/winReward/grid/item00000/label") != null);
            string screen = null;
            // The reward grid shows before the last life and the second star settle, so the wait
            // holds out for both.
            game.Until(() => (screen = game.Type("show")).Contains("winEnemyInfo/labLife  label \"73/157\"") && screen.Contains("winReward/star2/icoStar"));
            // Each bout the lord's attack takes 28 of the bandit's life, the bandit's less than the lord's defense takes 1.
            Assert.Contains("winEnemyInfo/labLife  label \"73/157\"", screen);
            // There were three bouts: 3 × 28 = 84 off 157 leaves 73, and 3 × 1 off 171 leaves 168.
            Assert.Contains("winSelfInfo/labLife  label \"168/171\"", screen);
            Assert.Contains("winReward/grid/item00000/label  label \" x50\"", screen);
            Assert.Contains("winReward/star2/icoStar  sprite IcoStar0-fg", screen);
            Assert.True(Client.instance.gsBattle.battle.selfTroop.manualOperate);
            GameServer.StoredAccount lord = game.server.FindAccount(1);
            Assert.Equal(7, lord.missions["Level_1_1"][0]);
            // 1050 is the seeded 1000 plus the 50 shown in the reward. The all-star test's 1000 +
            // 300 = 1300 confirms the seeded 1000.
            Assert.Equal(1050, (int)lord[elnovik.Account.SyncKey.money]);
            game.Type("click UI Root (2D)/btUI/winReward");
            // Back on the map, action power reads 19 of 100 after the single stage.
            game.Until(() => Application.loadedLevelName == "Level" && game.Label("UI Root (2D)/winLevelMain/labAction") == "19/100");
            Assert.Equal("19/100", game.Label("UI Root (2D)/winLevelMain/labAction"));
            Assert.DoesNotContain("garrisonRoot(Clone)  window", game.Type("show"));
        }

        [Fact]
        public void AnAllStarGroupGivesItsRewardAndASweepItsSpoils()
        {
            game.EnterManor("device-lord", "Lord");
            game.Type("button GoToLevel");
            game.Until(() => Application.loadedLevelName == "Level" && game.Label("Level_0(Clone)/group2/groupState/labName") == "The ford");
            // The ford's all-star box pays x300: 1000 + 300 = 1300.
            string screen = game.Type("click Level_0(Clone)/group2/groupState/objBox AllStarReward", "wait 1", "show");
            Assert.Contains("UI Root (2D)/winGrpReward/grid/item00000/label  label \" x300\"", screen);
            game.Type("click UI Root (2D)/winGrpReward", "wait 1");
            Assert.Equal(1300, (int)game.server.FindAccount(1)[elnovik.Account.SyncKey.money]);

            const string Sweep = "Client/UI/panelRoot_2nd/winSweep(Clone)/";
            game.Type("click Level_0(Clone)/group1/groupState/icoSweep OpenSweepUI", "wait 1", "click " + Sweep + "btSweep OnClick_Sweep");
            game.Until(() => game.Label(Sweep + "bottomLabel") == "You won");
            screen = game.Type("show");
            Assert.Contains(Sweep + "lbTips  label \"Sweeps left today: 2\"", screen);
            Assert.Contains(Sweep + "lbFoodHave  label \"480\"", screen);
            Assert.Contains(Sweep + "gridCommon/item00000/label  label \" x40\"", screen);
            // The sweep's x40 adds to the money: 1300 + 40 = 1340.
            Assert.Equal(1340, (int)game.server.FindAccount(1)[elnovik.Account.SyncKey.money]);
        }

        [Fact]
        public void AStageOfAllKindsFightsTheMeleeAfterTheChallenge()
        {
            game.EnterManor("device-lord", "Lord");
            game.Type("button GoToLevel");
            game.Until(() => Application.loadedLevelName == "Level" && game.Label("Level_0(Clone)/group2/groupState/labName") == "The ford");
            // Item #2 of the hero list is the Bowman, the same hero placed beside the lord in the
            // battle test.
            game.Type("click Level_0(Clone)/group2", "wait 1", "click UI Root (2D)/winLevelGp/levelGrid/item00001", "wait 1",
                "click " + Garrison + "heroGroup0", "wait 1", "click Client/UI/panelRoot_2nd/garrisonRoot(Clone)/heroListgrid/prefabItem(Clone)#2",
                "wait 1", "click " + Garrison + "buttonSubmit");
            // The 40 lets the wait run past the challenge into the melee that follows.
            game.Until(() => game.Label("UI Root (2D)/btUI/winReward/grid/item00000/label") != null, 40);
            // Both stage heroes' groups fought: the rebel's and the bandit's soldiers are gone from the melee's lives.
            belratia.client.ClientTroop enemy = Client.instance.gsBattle.battle.enemyTroop;
            Assert.Equal(2, System.Linq.Enumerable.Count(enemy.validGroups));
            Assert.True(enemy.soldier < enemy.soldierMax);
            Assert.Equal(" x80", game.Label("UI Root (2D)/btUI/winReward/grid/item00000/label"));
            Assert.Equal(2, game.server.FindAccount(1).missions["Level_2_2"][1]);
        }
    }
}
