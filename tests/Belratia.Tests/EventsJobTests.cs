using System;
using UnityEngine;
using Xunit;

namespace Belratia.Tests
{
    /// <summary>
    /// The events jobs as the Player reaches them: the events window from the manor's HUD, then a tab.
    /// </summary>
    [Collection("Tables")]
    public class EventsJobTests : IDisposable
    {
        const string Active = "Client/UI/panelRoot_2nd/winActive(Clone)";
        const string Key = Active + "/winActivationKey";
        readonly Game game = new Game();

        public void Dispose()
        {
            game.Dispose();
        }

        // Runs the lines, then waits until the screen shows the text, and returns the screen.
        string After(string shown, params string[] lines)
        {
            // Lines run once. Only the show that follows is repeated until the text appears.
            game.Type(lines);
            game.Until(() => game.Type("show").Contains(shown));
            // A fresh screen after the wait; the assert keeps the text from slipping away in
            // between.
            string screen = game.Type("show");
            Assert.Contains(shown, screen);
            return screen;
        }

        // The lord in the manor with the events window open at the tab, once it shows the text.
        string OpenSeeded(string tab, string shown)
        {
            game.EnterManor("device-lord", "Lord");
            // The waits let the window open, and then the tab, before anything is read.
            return After(shown, "button openWindow winActive", "wait 1", "click " + Active + "/" + tab, "wait 1");
        }

        // The seeded activation key redeemed on its tab.
        void RedeemKey()
        {
            // The key is 16 letters and digits, the form the key tab accepts.
            After("labMes  label \"The key is redeemed: its reward is yours\"", "click " + Active + "/chkActivationKey", "wait 1",
                "type " + Key + "/keyInput KEY0LORD00000001", "click " + Key + " OnClick_Submit");
        }

        [Fact]
        public void SigningInListsTheDaysAndClaimsTodaysReward()
        {
            string screen = OpenSeeded("chkSingIn", "winSingIn02/days  label \"1\"");
            // Days count from item00000, so the eighth entry holds condition 8.
            Assert.Contains("winSingIn02/grid/item00007/lbCondition  label \"8\"", screen);
            // Signing in adds 100 to the lord's 1000 money.
            screen = After("moneyLabel  label \"1100\"", "click " + Active + "/winSingIn02/grid/item00000#1/btnGet Get");
            Assert.Contains("winSingIn02/grid/item00000#1/objGotten  object", screen);
            // Claimed days are stored as a JSON array of id and reward.
            Assert.Equal("[{\"id\":1,\"reward\":1}]", game.server.FindAccount(1)[elnovik.Account.SyncKey.signDays]);
        }

        [Fact]
        public void AKeyOfTheWrongFormIsRefusedAndASeededKeyWorksOnce()
        {
            OpenSeeded("chkActivationKey", "winActivationKey  window Opened");
            // The wrong form is refused on the client, and the typed text stays in the input.
            string screen = After("labMes", "type " + Key + "/keyInput short-key", "click " + Key + " OnClick_Submit");
            Assert.Contains("labMes  label \"A key is 16 letters and digits\"", screen);
            Assert.Contains("keyInput  input \"short-key\"", screen);
            screen = After("labMes  label \"The key is redeemed: its reward is yours\"", "wait 1", "type " + Key + "/keyInput KEY0LORD00000001", "click " + Key + " OnClick_Submit");
            // The key's reward adds 500 money, 1000 to 1500.
            Assert.Contains("moneyLabel  label \"1500\"", screen);
            After("labMes  label \"This key has been used\"", "wait 1", "type " + Key + "/keyInput KEY0LORD00000001", "click " + Key + " OnClick_Submit");
            // The refused second use pays nothing, so money stays at 1500.
            Assert.Equal(1500, game.server.FindAccount(1)[elnovik.Account.SyncKey.money]);
        }

        [Fact]
        public void TheFirstChargeGiftShowsAndTheTopUpAndLevelRewardsTheLordReachesAreClaimedOnce()
        {
            string first = Active + "/winFirstCharge";
            string screen = OpenSeeded("chkFirstCharge", "winFirstCharge/lbRate  label \"11\"");
            Assert.Contains("winFirstCharge/tip2/labName  label \"Compass\"", screen);
            // The seed's top-ups of the event reach the first tier (100), not the second (500).
            screen = After("winChargeGo/lbNowPay  label \"100\"", "click " + first + "/btnChargeGo");
            // Tiers list from item00000; the 500 tier is not reached, so its button is disabled.
            Assert.Contains("winChargeGo/grid/item00001/btnGet  button (disabled)", screen);
            // The 100 tier pays 300 money.
            screen = After("moneyLabel  label \"1300\"", "click " + Active + "/winChargeGo/grid/item00000#1/btnGet Get");
            Assert.Contains("winChargeGo/grid/item00000#1/objGotten  object", screen);
            Assert.Equal(new[] { 100 }, game.server.FindAccount(1).payRewarded);
            After("winLevelGo/lbNowLevel  label \"5\"", "click " + first + "/btnLevelGo");
            // The level 5 reward pays 200, 1300 to 1500.
            screen = After("moneyLabel  label \"1500\"", "click " + Active + "/winLevelGo/grid/item00000#1/btnGet Get");
            Assert.Contains("winLevelGo/grid/item00000#1/objGotten  object", screen);
            Assert.Contains("winLevelGo/grid/item00001/btnGet  button (disabled)", screen);
            Assert.Equal(new[] { 5 }, game.server.FindAccount(1).levelRewarded);
        }

        [Fact]
        public void ActivenessScoresTheBehavioursAndPaysTheRewardItReaches()
        {
            const string behavior = "UI Root (2D)/winBehavior(Clone)";
            game.EnterManor("device-lord", "Lord");
            string screen = After("winBehavior(Clone)/lbScore  label \"50\"", "button openWindow winBehavior");
            Assert.Contains("grid/item00000/lbTimes  label \"3/3\"", screen);
            // Only the reward the score of 50 reaches has a button.
            Assert.Contains("rewardGrid/item00000/btGet  button (enabled)", screen);
            Assert.DoesNotContain("rewardGrid/item00001/btGet", screen);
            // The reward adds 100 money, and its button goes away once claimed.
            screen = After("moneyLabel  label \"1100\"", "click " + behavior + "/rewardGrid/item00000/btGet OnClick_GetReward");
            Assert.DoesNotContain("rewardGrid/item00000/btGet", screen);
            After("grid/item00000/lbComplete  label \"Complete\"", "click " + behavior + "/grid/item00000/btGetStar GetStar");
            Assert.Contains(1, game.server.FindAccount(1).behaviorStars);
        }

        [Fact]
        public void TheTreasureHuntCompletesOnceTheRequiredItemsAreHeld()
        {
            string hunt = Active + "/winTreasureHunt";
            const string notStarted = "winTreasureHunt/lbChat  label \"A treasure lies hidden: will you hunt for it?\"";
            OpenSeeded("chkTreasureHunt", notStarted);
            string screen = After("winTreasureHunt/requiredItem3/lbNum  label \"0/1\"", "click " + hunt + "/btStart OnClick_StartHunt");
            // The missing item's count is coloured red.
            Assert.Equal(Color.red, Host.Find(hunt + "/requiredItem3/lbNum").GetComponent<UILabel>().color);
            Assert.DoesNotContain("btComplete", screen);
            // The activation key's reward holds the missing compass; the hunt's two compass slots each ask for that one.
            RedeemKey();
            // Checking the tab again reloads the hunt after the key's reward.
            After(notStarted, "click " + Active + "/chkTreasureHunt");
            After("winTreasureHunt/btComplete", "click " + hunt + "/btStart OnClick_StartHunt");
            screen = After("winTreasureHunt/lbChat  label \"The treasure is yours; come back tomorrow\"", "click " + hunt + "/btComplete OnClick_CompleteHunt");
            Assert.Contains("winTreasureHunt/lbCount  label \"2\"", screen);
            GameServer.StoredAccount lord = game.server.FindAccount(1);
            // Completing the hunt takes the compass.
            Assert.Equal(0, lord.materials["Ev_Compass"]);
            Assert.Equal(1, lord.materials["Ev_Map"]);
            Assert.Equal(1, lord.materials["Ev_Chest"]);
            Assert.Equal((int)elnovik.DailyMission.MissionState.Reward, lord[elnovik.Account.SyncKey.dailyMissionState]);
        }

        [Fact]
        public void TheExtraDepositOfferNeedsItsSpendThenPaysTodaysPart()
        {
            string more = Active + "/winMoreDeposit";
            // The lord's 40 gold, less the 30 of an action power buy, fall short of the offer's 20.
            game.EnterManor("device-lord", "Lord");
            After("winMain/labRMB  label \"10\"", "click UI Root (2D)/winMain/lbActNum OnClick_OpenActionWindow",
                "click Client/UI/panelRoot_2nd/winActionInfo(Clone) OnClick_RMBBuyAction");
            After("winMoreDeposit/btnBuy", "button openWindow winActive", "wait 1", "click " + Active + "/chkMoreDeposit", "wait 1");
            After("labMes  label \"Not enough gold\"", "click " + more + "/btnBuy btnBuy_Click");
            // The activation key's reward holds the offer's 20 gold.
            RedeemKey();
            After("winMoreDeposit/btnBuy", "click " + Active + "/chkMoreDeposit");
            // 10 gold plus the key's 20 makes 30, and the offer's 20 leaves 10. Today's part is
            // still unclaimed.
            string screen = After("winMoreDeposit/labDepositThis  label \"Today: 10\"", "click " + more + "/btnBuy btnBuy_Click");
            Assert.Contains("winMoreDeposit/labDeposit  label \"Still to come: 30\"", screen);
            // Claiming today's 10 brings gold from 10 to 20, and the claim button goes away.
            screen = After("labRMB  label \"20\"", "click " + more + "/btnGet btnGet_Click");
            Assert.DoesNotContain("winMoreDeposit/btnGet", screen);
            Assert.Equal(2, game.server.FindAccount(1)[elnovik.Account.SyncKey.moreDeposit]);
        }

        [Fact]
        public void TheLuckStarSpinsOnceForEachSpinLeftAndPaysTheSlotItStopsAt()
        {
            string star = Active + "/winLuckStar";
            string screen = OpenSeeded("chkLuckStar", "winLuckStar/lbContinueLoginDays  label \"Days logged in a row: 3\"");
            Assert.Contains("winLuckStar/lbCanPlayCount  label \"Spins left: 2\"", screen);
            // A spin more for each 10 of the lord's 40 gold, up to three bought a day.
            for (int spins = 3; spins <= 5; spins++)
                After("winLuckStar/lbCanPlayCount  label \"Spins left: " + spins + "\"", "click " + star + " OnClick_Buy");
            // A fourth buy on the same day is refused.
            After("labMes  label \"No times left\"", "click " + star + " OnClick_Buy");
            // A spin takes one of the five spins left.
            After("winLuckStar/lbCanPlayCount  label \"Spins left: 4\"", "click " + star + "/Pan/btStar StartRotate");
            GameServer.StoredAccount lord = game.server.FindAccount(1);
            // slotPending at 0 means the spin's prize is settled on the server.
            game.Until(() => lord.slotPending == 0);
            Assert.Contains("winLuckStar/Pan/btStar  button (enabled)", game.Type("show"));
            Assert.Equal(1, lord[elnovik.Account.SyncKey.slotMachineCount]);
            // The slot is random, so any prize above the lord's starting values passes.
            Assert.True((int)lord[elnovik.Account.SyncKey.money] > 1000 || (int)lord[elnovik.Account.SyncKey.food] > 500
                || (int)lord[elnovik.Account.SyncKey.deposit] > 10 || lord.materials.ContainsKey("Ev_Chest"));
        }

        [Fact]
        public void TheInvitePageShowsTheCodeAndItsCountsAndClaimsAReachedPosition()
        {
            string screen = OpenSeeded("chkInviteCode", "winInviteCode/lbInviteCode  label \"INV00001\"");
            Assert.Contains("winInviteCode/lbInviteCount  label \"Friends who used your code: 1\"", screen);
            // The second position needs two more friends at level 10, so its button is disabled.
            Assert.Contains("winInviteCode/reward2/lbNeedCount  label \"2 more friends at level 10\"", screen);
            Assert.Contains("winInviteCode/reward2/btGet  button (disabled)", screen);
            // Clicking the reached first position claims it once.
            After("winInviteCode/reward1/lbNeedCount  label \"Claimed\"", "click " + Active + "/winInviteCode/reward1");
            GameServer.StoredAccount lord = game.server.FindAccount(1);
            Assert.Equal(1, lord.inviteRewarded);
            Assert.Equal(3, lord.materials["Ev_Map"]);
        }

        [Fact]
        public void ATopUpHeroTierThePaidTotalReachesGivesTheChosenHeroOnce()
        {
            string give = Active + "/winGiveHero";
            // The seed's top-ups of the event came to 100.
            OpenSeeded("chkGiveHero", "winGiveHero/lbSliderPaid  label \"100/100\"");
            // btnDown moves to the 500 tier, which the 100 paid does not reach, so its choice is
            // disabled.
            string screen = After("winGiveHero/lbSliderPaid  label \"100/500\"", "click " + give + "/btnDown Show_Down");
            Assert.Contains("winGiveHero/btnChoose2  button ChooseHero (disabled)", screen);
            // The new hero introduces itself, and the events window gives way to its chat.
            After("winMissionChat(Clone)/labChat  label \"I am The Sage, at your service.\"", "click " + give + "/btnUp Show_Up", "click " + give + "/btnChoose2");
            // Dismisses the hero's chat before the events window is opened again.
            game.TapChat();
            screen = After("winGiveHero/lbDesc  label \"Chosen\"", "button openWindow winActive", "wait 1", "click " + Active + "/chkGiveHero", "wait 1",
                "click " + give + "/btnUp Show_Up");
            // The chosen hero's button is gone, so the tier cannot be chosen twice.
            Assert.DoesNotContain("winGiveHero/btnChoose2", screen);
            GameServer.StoredAccount lord = game.server.FindAccount(1);
            Assert.True(lord.heroes.ContainsKey("Hero_EvSage"));
            Assert.Equal("1", lord[elnovik.Account.SyncKey.payrewarded]);
        }
    }
}
