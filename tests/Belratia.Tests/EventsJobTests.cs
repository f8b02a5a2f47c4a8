using System;
using UnityEngine;
using Xunit;

namespace Belratia.Tests
{
    /// <summary>
    /// The events jobs (48 to 56) as the Player reaches them: the events window from the manor's HUD, then a tab.
    /// </summary>
    [Collection("Tables")]
    public class EventsJobTests : IDisposable
    {
        const string Active = "Client/UI/panelRoot_2nd/winActive(Clone)";
        readonly Game game = new Game();

        public void Dispose()
        {
            game.Dispose();
        }

        // The lord in the manor with the events window open at the tab.
        string OpenTab(string tab, params string[] lines)
        {
            game.EnterManor("device-lord", "Lord");
            game.Type("button openWindow winActive", "wait 1", "click " + Active + "/" + tab, "wait 1");
            return game.Type(lines);
        }

        [Fact]
        public void Job48_SigningInListsTheDaysAndClaimsTodaysReward()
        {
            string screen = OpenTab("chkSingIn", "click " + Active + "/winSingIn02/grid/item00000#1/btnGet Get", "wait 1", "show");
            Assert.Contains("winSingIn02/days  label \"1\"", screen);
            Assert.Contains("winSingIn02/grid/item00007/lbCondition  label \"8\"", screen);
            Assert.Contains("winSingIn02/grid/item00000#1/objGotten  object", screen);
            Assert.Contains("moneyLabel  label \"1100\"", screen);
            Assert.Equal("[{\"id\":1,\"reward\":1}]", game.server.FindAccount(1)[elnovik.Account.SyncKey.signDays]);
        }

        [Fact]
        public void Job55_AKeyOfTheWrongFormIsRefusedAndASeededKeyWorksOnce()
        {
            string key = Active + "/winActivationKey";
            string screen = OpenTab("chkActivationKey", "type " + key + "/keyInput short-key", "click " + key + " OnClick_Submit", "wait 0.2", "show");
            Assert.Contains("labMes  label \"A key is 16 letters and digits\"", screen);
            Assert.Contains("keyInput  input \"short-key\"", screen);
            screen = game.Type("type " + key + "/keyInput KEY0LORD00000001", "click " + key + " OnClick_Submit", "wait 0.5", "show");
            Assert.Contains("labMes  label \"The key is redeemed: its reward is yours\"", screen);
            Assert.Contains("moneyLabel  label \"1500\"", screen);
            screen = game.Type("type " + key + "/keyInput KEY0LORD00000001", "click " + key + " OnClick_Submit", "wait 0.5", "show");
            Assert.Contains("labMes  label \"This key has been used\"", screen);
            Assert.Equal(1500, game.server.FindAccount(1)[elnovik.Account.SyncKey.money]);
        }

        [Fact]
        public void Job52_TheFirstChargeGiftShowsAndALevelRewardTheLordReachesIsClaimedOnce()
        {
            string first = Active + "/winFirstCharge";
            string screen = OpenTab("chkFirstCharge", "click " + first + "/btnChargeGo", "wait 1", "show");
            Assert.Contains("winFirstCharge/lbRate  label \"11\"", screen);
            Assert.Contains("winFirstCharge/tip2/labName  label \"Compass\"", screen);
            Assert.Contains("winChargeGo/lbNowPay  label \"0\"", screen);
            Assert.Contains("winChargeGo/grid/item00000#1/btnGet  button (disabled)", screen);
            screen = game.Type("click " + first + "/btnLevelGo", "wait 1", "click " + Active + "/winLevelGo/grid/item00000#1/btnGet Get", "wait 1", "show");
            Assert.Contains("winLevelGo/grid/item00000#1/objGotten  object", screen);
            Assert.Contains("winLevelGo/grid/item00001/btnGet  button (disabled)", screen);
            Assert.Contains("moneyLabel  label \"1200\"", screen);
            game.Type("click " + first + "/btnLevelGo", "wait 1");
            Assert.Contains("winLevelGo/grid/item00000#1/objGotten  object", game.Type("show"));
            Assert.Equal(new[] { 5 }, game.server.FindAccount(1).levelRewarded);
            Assert.Equal(1200, game.server.FindAccount(1)[elnovik.Account.SyncKey.money]);
        }

        [Fact]
        public void Job50_ActivenessScoresTheBehavioursAndPaysTheRewardItReaches()
        {
            const string behavior = "UI Root (2D)/winBehavior(Clone)";
            game.EnterManor("device-lord", "Lord");
            string screen = game.Type("button openWindow winBehavior", "wait 1", "show");
            Assert.Contains("grid/item00000/lbTimes  label \"3/3\"", screen);
            Assert.Contains("winBehavior(Clone)/lbScore  label \"50\"", screen);
            Assert.Contains("rewardGrid/item00000/btGet  button (enabled)", screen);
            Assert.DoesNotContain("rewardGrid/item00001/btGet", screen);
            screen = game.Type("click " + behavior + "/rewardGrid/item00000/btGet OnClick_GetReward", "wait 1",
                "click " + behavior + "/grid/item00000/btGetStar GetStar", "wait 1", "show");
            Assert.DoesNotContain("rewardGrid/item00000/btGet", screen);
            Assert.Contains("grid/item00000/lbComplete  label \"Complete\"", screen);
            Assert.Equal(1100, game.server.FindAccount(1)[elnovik.Account.SyncKey.money]);
            screen = game.Type("click " + behavior + "/grid/item00001/btDoit Get", "wait 1", "click Client/UI/winHelp/btGo Goto", "wait 0.2", "show");
            Assert.Contains("labMes  label \"Reach level 10 first\"", screen);
        }

        [Fact]
        public void Job49_TheTreasureHuntCompletesOnceTheRequiredItemsAreHeld()
        {
            string hunt = Active + "/winTreasureHunt";
            string screen = OpenTab("chkTreasureHunt", "click " + hunt + "/btStart OnClick_StartHunt", "wait 1", "show");
            Assert.Contains("winTreasureHunt/requiredItem2/lbNum  label \"0/1\"", screen);
            Assert.Equal(Color.red, Host.Find(hunt + "/requiredItem2/lbNum").GetComponent<UILabel>().color);
            Assert.DoesNotContain("btComplete", screen);
            // The activation key's reward holds the missing compass.
            game.Type("click " + Active + "/chkActivationKey", "wait 1", "type " + Active + "/winActivationKey/keyInput KEY0LORD00000001",
                "click " + Active + "/winActivationKey OnClick_Submit", "wait 1", "click " + Active + "/chkTreasureHunt", "wait 1",
                "click " + hunt + "/btStart OnClick_StartHunt", "wait 1");
            screen = game.Type("click " + hunt + "/btComplete OnClick_CompleteHunt", "wait 1", "show");
            Assert.Contains("winTreasureHunt/lbChat  label \"The treasure is yours; come back tomorrow\"", screen);
            Assert.Contains("winTreasureHunt/lbCount  label \"1\"", screen);
            GameServer.StoredAccount lord = game.server.FindAccount(1);
            Assert.Equal(0, lord.materials["Ev_Map"]);
            Assert.Equal(1, lord.materials["Ev_Chest"]);
            Assert.Equal((int)elnovik.DailyMission.MissionState.Reward, lord[elnovik.Account.SyncKey.dailyMissionState]);
        }

        [Fact]
        public void Job53_TheExtraDepositOfferNeedsItsSpendThenPaysTodaysPart()
        {
            string more = Active + "/winMoreDeposit";
            string screen = OpenTab("chkMoreDeposit", "click " + more + "/btnBuy btnBuy_Click", "wait 0.3", "show");
            Assert.Contains("labMes  label \"Not enough ingots\"", screen);
            // The activation key's reward holds the offer's 20 ingots.
            game.Type("click " + Active + "/chkActivationKey", "wait 1", "type " + Active + "/winActivationKey/keyInput KEY0LORD00000001",
                "click " + Active + "/winActivationKey OnClick_Submit", "wait 1", "click " + Active + "/chkMoreDeposit", "wait 1");
            screen = game.Type("click " + more + "/btnBuy btnBuy_Click", "wait 1", "show");
            Assert.Contains("winMoreDeposit/labDepositThis  label \"Today: 10\"", screen);
            Assert.Contains("winMoreDeposit/labDeposit  label \"Still to come: 30\"", screen);
            screen = game.Type("click " + more + "/btnGet btnGet_Click", "wait 1", "show");
            Assert.DoesNotContain("winMoreDeposit/btnGet", screen);
            Assert.Contains("labRMB  label \"10\"", screen);
            Assert.Equal(2, game.server.FindAccount(1)[elnovik.Account.SyncKey.moreDeposit]);
        }

        [Fact]
        public void Job54_TheLuckStarSpinsOnceForEachSpinLeftAndPaysTheSlotItStopsAt()
        {
            string star = Active + "/winLuckStar";
            string screen = OpenTab("chkLuckStar", "click " + star + " OnClick_Buy", "wait 0.3", "show");
            Assert.Contains("labMes  label \"Not enough ingots\"", screen);
            Assert.Contains("winLuckStar/lbContinueLoginDays  label \"Days logged in a row: 3\"", screen);
            Assert.Contains("winLuckStar/lbCanPlayCount  label \"Spins left: 2\"", screen);
            screen = game.Type("click " + star + "/Pan/btStar StartRotate", "wait 3", "show");
            Assert.Contains("winLuckStar/lbCanPlayCount  label \"Spins left: 1\"", screen);
            Assert.Contains("winLuckStar/Pan/btStar  button (enabled)", screen);
            GameServer.StoredAccount lord = game.server.FindAccount(1);
            Assert.Equal(1, lord[elnovik.Account.SyncKey.slotMachineCount]);
            Assert.Equal(0, lord.slotPending);
            Assert.True((int)lord[elnovik.Account.SyncKey.money] > 1000 || (int)lord[elnovik.Account.SyncKey.food] > 500
                || (int)lord[elnovik.Account.SyncKey.deposit] > 0 || lord.materials.ContainsKey("Ev_Chest"));
        }

        [Fact]
        public void Job56_TheInvitePageShowsTheCodeAndItsCountsAndClaimsAReachedPosition()
        {
            string invite = Active + "/winInviteCode";
            string screen = OpenTab("chkInviteCode", "show");
            Assert.Contains("winInviteCode/lbInviteCode  label \"INV00001\"", screen);
            Assert.Contains("winInviteCode/lbInviteCount  label \"Friends who used your code: 1\"", screen);
            Assert.Contains("winInviteCode/reward2/lbNeedCount  label \"2 more friends at level 10\"", screen);
            Assert.Contains("winInviteCode/reward2/btGet  button (disabled)", screen);
            screen = game.Type("click " + invite + "/reward1", "wait 1", "show");
            Assert.Contains("winInviteCode/reward1/lbNeedCount  label \"Claimed\"", screen);
            GameServer.StoredAccount lord = game.server.FindAccount(1);
            Assert.Equal(1, lord.inviteRewarded);
            Assert.Equal(3, lord.materials["Ev_Map"]);
        }
    }
}
