using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;
using elnovik;

namespace Belratia.Tests
{
    /// <summary>
    /// The city hall's jobs as the Player joins them (see Game): the hall opens with a click on the CENTER building.
    /// </summary>
    [Collection("Tables")]
    public class CityHallJobTests : IDisposable
    {
        /// <summary>
        /// Every click and label below is addressed under this path of the hall's info panel.
        /// </summary>
        const string Info = "UI Root (2D)/winCenter(Clone)/winCenterInfo/";
        /// <summary>
        /// Each test gets its own Game, disposed after it. The Tables collection keeps these tests
        /// from running in parallel with others that share static state such as
        /// AccountSet.Instance.
        /// </summary>
        readonly Game game = new Game();

        public void Dispose()
        {
            game.Dispose();
        }

        /// <summary>
        /// The account ids are the ones these tests expect for each device: 1 for the lord, 150 for
        /// the steward and 18 for the nomad.
        /// </summary>
        int Stored(uint account, Account.SyncKey key)
        {
            return Convert.ToInt32(game.server.FindAccount(account)[key]);
        }

        [Fact]
        public void TheLordRaisesTheHallRankUntilHisLevelIsTooLow()
        {
            game.EnterManor("device-lord", "Lord");
            string screen = game.Type("wait 1", "click Center_1(Clone)", "wait 1", "click " + Info + "btnUp RankUp", "wait 1", "show",
                "click " + Info + "btnUp RankUp");
            Assert.Contains(Info + "nowName  label \"Town halllv.2\"", screen);
            Assert.Contains(Info + "winUpMes/lbUpInfo  label \"The hall is now rank 2: 7 heroes, 2 more plots, 40000 money stored, 3000 soldiers\"", screen);
            Assert.Contains(Info + "upRqur_Level  label \"10\"", screen);
            Assert.Contains(Info + "btnUp  button (disabled)", screen);
            // The second RankUp, typed after the last show, only reports the disabled button, so
            // the rank stays at 1.
            Assert.EndsWith(Info + "btnUp is disabled" + Environment.NewLine, screen);
            // Rank 0's money, food and wood (10000 each) × UpRankParam 0.05 are paid; rank 1's row gives 6 plots, fewer than the lord's 10.
            Assert.Equal(new[] { 1, 500, 0, 0, 10 }, new[] { Stored(1, Account.SyncKey.rank), Stored(1, Account.SyncKey.money),
                Stored(1, Account.SyncKey.food), Stored(1, Account.SyncKey.wood), Stored(1, Account.SyncKey.landNum) });
        }

        [Fact]
        public void TheLordLeviesMoneyClearsTheCoolDownAndForcesALevyOfFood()
        {
            game.EnterManor("device-lord", "Lord");
            string screen = game.Type("wait 1", "click Center_1(Clone)", "wait 1",
                "click " + Info + "btLevyNormal btnLevyNormal_Click", "click " + Info + "winChoose btnLevyMoney_Click", "wait 1", "show");
            // Rank 0 × LevyParam 100 + 2 × prosperity 100.
            Assert.Contains("UI Root (2D)/winMain/moneyLabel  label \"1200\"", screen);
            // One second after the levy, because of the one-second wait, the cool-down shows an
            // hour less that second.
            Assert.Contains(Info + "labLevyCd  label \"00:59:59\"", screen);
            Assert.Contains(Info + "btnLevyCd  button (enabled)", screen);
            // While the cool-down runs, the normal levy button is gone from the screen.
            Assert.DoesNotContain(Info + "btLevyNormal ", screen);
            screen = game.Type("click " + Info + "btnLevyCd OnClick_ClearCd", "wait 1",
                "click " + Info + "btLevyForce btnLevyForce_Click", "click " + Info + "winChoose btnLevyFood_Click", "wait 1",
                "click " + Info + "btLevyForce btnLevyForce_Click", "show");
            Assert.Contains(Info + "btLevyNormal  button (enabled)", screen);
            // The lord's 500 food plus a levy of 200 gives 700.
            Assert.Contains("UI Root (2D)/winMain/foodLabel  label \"700\"", screen);
            Assert.Contains("Client/UI/winMes_Top/labMes  label \"No forced levies left today\"", screen);
            // Both levies count, the normal one and the forced one, and the single forced levy is
            // used up, so the second forced click is refused.
            Assert.Equal(new[] { 2, 0 }, new[] { Stored(1, Account.SyncKey.levy), Stored(1, Account.SyncKey.levyForce) });
            Assert.Equal(0f, game.server.FindAccount(1).timers[TimerType.SummonClear]);
        }

        [Fact]
        public void TheStewardFreesARejectedHeroAndExecutesTwoTaxAuditsAsOne()
        {
            const string Affairs = "UI Root (2D)/winCenter(Clone)/winCenterAffairs/";
            game.EnterManor("device-steward", "Steward");
            string screen = game.Type("wait 1", "click Center_1(Clone)", "wait 1", "click UI Root (2D)/winCenter(Clone)/chkCenterAffairs", "wait 1",
                "click " + Affairs + "gridRoot/item00000", "wait 1", "show", "click " + Affairs + "winHeroChat OnClick_AdoptAffair",
                "click " + Affairs + "gridRoot/item00001", "wait 1", "click " + Affairs + "winHeroChat OnClick_RejectAffair", "show");
            Assert.Contains(Affairs + "winHeroChat/labChat  label \"A 1-star tax audit: shall we?\"", screen);
            // Adopting with no free hero is refused, so the first audit stays open for the second
            // try.
            Assert.Contains(Affairs + "winMes/labMes  label \"No hero is free\"", screen);
            screen = game.Type("click " + Affairs + "btRefreshAffairHero spHeroFree_Click", "wait 1", "show",
                "click " + Affairs + "gridRoot/item00001", "wait 1", "click " + Affairs + "winHeroChat OnClick_AdoptAffair", "wait 1", "show");
            // Refreshing frees one hero, which lets the second adoption go ahead.
            Assert.Contains(Affairs + "lbHeroCount  label \"Free heroes: 1\"", screen);
            // The second audit of one star makes the day's affair the 2-star audit.
            Assert.Contains(Affairs + "winAffairInfo/affair1  label \"Tax audit\"", screen);
            Assert.Contains(Affairs + "winAffairInfo/labStar  label \"2\"", screen);
            Assert.Contains(Affairs + "winAffairInfo/labDesc  label \"40 prosperity for 200 money (you have 1000)\"", screen);
            // The cartoon of the affair window sends the execution when it ends.
            screen = game.Type("click " + Affairs + "btDoAffair OnClick_OpenDoAffairWindow", "wait 3", "show");
            Assert.Contains("UI Root (2D)/winMain/moneyLabel  label \"800\"", screen);
            Assert.Contains(Affairs + "winMes/labMes  label \"All of today's affairs are done: take the reward\"", screen);
            // 100 prosperity plus the audit's 40 gives 140. An affairTimes of 0 means that no
            // affair of the day is left.
            Assert.Equal(new[] { 0, 0, 140 }, new[] { Stored(150, Account.SyncKey.affairTimes), Stored(150, Account.SyncKey.deposit), Stored(150, Account.SyncKey.prosperity) });
            game.Type("click " + Affairs + "btGetAffairReward OnClick_GetReward", "wait 1");
            // Taking the reward moves affairTimes from 0 to -1 and leaves the lord hero's affaired
            // at 0.
            Assert.Equal(-1, Stored(150, Account.SyncKey.affairTimes));
            Assert.Equal(0, (int)game.server.FindAccount(150).heroes["Hero_Lord"][(byte)elnovik.Hero.SyncKey.affaired]);
        }

        [Fact]
        public void TheLordResearchesFarmingToItsTopAndRaisesTheSoldierLevelUntilTheRankIsTooLow()
        {
            const string Research = "UI Root (2D)/winCenter(Clone)/winCenterResearch/grid/";
            game.EnterManor("device-lord", "Lord");
            string screen = game.Type("wait 1", "click Center_1(Clone)", "wait 1", "click UI Root (2D)/winCenter(Clone)/chkCenterResearch", "wait 1",
                "click " + Research + "item00000/btnResearch Upgrade", "wait 1", "click " + Research + "item00000/btnResearch Upgrade", "wait 1", "show");
            Assert.Contains(Research + "item00000/labPbLv  label \"2/2\"", screen);
            Assert.Contains(Research + "item00000/lbResearch  label \"Done\"", screen);
            Assert.Contains(Research + "item00001/labRequreScience  label \"Needs Farming\"", screen);
            // The two research levels cost 400 of the lord's 1000 money.
            Assert.Contains("UI Root (2D)/winMain/moneyLabel  label \"600\"", screen);
            // What science(51) filled is what the heroes' soldier template reads.
            Assert.Equal(2, AccountSet.Instance.self.sciencesClone["Farming"].level);
            screen = game.Type("button openWindow winLord", "wait 1", "click UI Root (2D)/winLord(Clone)/uiChkReserch", "wait 1",
                "click UI Root (2D)/winLord(Clone)/winLordReserch/spUpgrade Upgrade_SoldierLevel", "wait 1", "show",
                "click UI Root (2D)/winLord(Clone)/winLordReserch/spUpgrade Upgrade_SoldierLevel", "show");
            Assert.Contains("UI Root (2D)/winLord(Clone)/winLordReserch/labSoldierLevel  label \"2\"", screen);
            // The second soldier upgrade is refused because the rank is too low.
            Assert.Contains("Client/UI/winMes_Top/labMes  label \"no\"", screen);
            // The one soldier upgrade took 100 of the lord's 500 food and all of his Mat_Scroll.
            Assert.Equal(new[] { 2, 400 }, new[] { Stored(1, Account.SyncKey.soldierLevel), Stored(1, Account.SyncKey.food) });
            Assert.Equal(0, game.server.FindAccount(1).materials["Mat_Scroll"]);
        }

        [Fact]
        public void TheLordRaisesHisPrestigeUpToTheLimit()
        {
            const string Lord = "UI Root (2D)/winLord(Clone)/winLordInfo/";
            game.EnterManor("device-lord", "Lord");
            string screen = game.Type("wait 1", "button openWindow winLord", "wait 1", "show");
            Assert.Contains(Lord + "labPrestigeName_Cur  label \"Lv0.Commoner\"", screen);
            screen = game.Type("click " + Lord + "btnLevelUp OnClick_OpenLvUpWindow", "click " + Lord + "winPrestigeLvUp OnClick_PrestigeLvUp", "wait 1",
                "click " + Lord + "btnLevelUp OnClick_OpenLvUpWindow", "click " + Lord + "winPrestigeLvUp OnClick_PrestigeLvUp", "wait 1", "show");
            Assert.Contains(Lord + "labPrestigeName_Cur  label \"Lv2.Knight\"", screen);
            // Level 2 is the top, so no next title is offered and the level-up button is removed.
            Assert.Contains(Lord + "labPrestigeName_Next  label \"Highest reached\"", screen);
            Assert.DoesNotContain(Lord + "btnLevelUp", screen);
            Assert.Equal(2, Stored(1, Account.SyncKey.prestigeLevel));
        }

        [Fact]
        public void ANomadChoosesShuOnceAndItsHeroIntroducesItself()
        {
            StringWriter log = new StringWriter();
            // The writer is synchronized so that writes from more than one thread cannot
            // interleave inside the StringWriter.
            game.server.Log = TextWriter.Synchronized(log);
            game.EnterManor("device-nomad", "Nomad");
            string screen = game.Type("wait 1", "button openWindow winCamp", "wait 1", "show",
                "click Client/UI/panelRoot_2nd/winCamp(Clone)/Shu OnClick_SelectCamp", "wait 3", "show");
            Assert.Contains("Client/UI/panelRoot_2nd/winCamp(Clone)/Wei  button (enabled)", screen);
            Assert.Contains("Client/UI/panelRoot_2nd/winMissionChat(Clone)/labChat  label \"I am The Lord, at your service.\"", screen);
            Assert.Contains("UI Root (2D)/winMain/icoLordIco  sprite Ico_CampShu", game.TapChat());
            Assert.Equal((int)Account.CampKey.Shu, Stored(18, Account.SyncKey.camp));
            // Request 26 is handled exactly once, so choosing Shu sends a single selectCamp.
            Assert.Single(Regex.Matches(log.ToString(), @"selectCamp\(26\) handled"));
        }
    }
}
