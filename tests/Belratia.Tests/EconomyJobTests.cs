using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Belratia.Tests
{
    /// <summary>
    /// The economy jobs as the Player joins them (see Game), from the seeded lord's manor.
    /// </summary>
    [Collection("Tables")]
    public class EconomyJobTests : IDisposable
    {
        /// <summary>
        /// The storage window's scene path, spelled as the host names it. Element and Host.Find
        /// resolve grid entries under it.
        /// </summary>
        const string Storage = "Client/UI/panelRoot_4th/winStoreage(Clone)";

        /// <summary>
        /// xUnit builds a new instance for each test, so each Fact gets its own Game. Dispose
        /// releases it after the test.
        /// </summary>
        readonly Game game = new Game();

        public void Dispose()
        {
            game.Dispose();
        }

        /// <summary>
        /// The path of the grid element under window whose name label shows name, as show printed it.
        /// </summary>
        static string Element(string screen, string window, string name)
        {
            // Multiline makes ^ anchor each printed line. Both parts are escaped because paths
            // hold spaces and "(Clone)". For example, a line like window + "/grid/item00002/lbName
            // label \"Stamina drink\"" yields item00002. When two entries share a name, the first
            // listed wins.
            Match m = Regex.Match(screen, "^" + Regex.Escape(window) + @"/grid/(item\d+)/\w+  label """ + Regex.Escape(name) + @"""", RegexOptions.Multiline);
            // An absent name fails here with the name in the message, instead of returning a path
            // that clicks nothing.
            Assert.True(m.Success, name + " is not listed");
            return window + "/grid/" + m.Groups[1].Value;
        }

        /// <summary>
        /// Shows the screen until it holds text (the server's answers take their time), and returns it.
        /// </summary>
        string ShowUntil(string text)
        {
            // The assignment inside the condition keeps the last screen printed, which is the one
            // that held the text.
            string screen = "";
            game.Until(() => (screen = game.Type("show")).Contains(text));
            return screen;
        }

        [Fact]
        public void StoredItemsAreUsedOpenedAndThrownAway()
        {
            game.EnterManor("device-lord", "Lord");
            game.Type("button openStoregaWindow");
            // Grid entries count from item00000, so this waits until three entries are listed
            // before the screen is read.
            game.Until(() => Host.Find(Storage + "/grid/item00002") != null);
            string screen = game.Type("show");
            // The first click selects the entry; btUse then acts on that selection.
            game.Type("click " + Element(screen, Storage, "Stamina drink"), "click " + Storage + "/btUse btnUse_Click");
            ShowUntil("UI Root (2D)/winMain/lbActNum  label \"30/100\"");
            GameServer.StoredAccount lord = game.server.FindAccount(1);
            Assert.Equal(30, lord.Value(elnovik.Account.SyncKey.actionPower));
            // One of the stored drinks is left after using one.
            Assert.Equal(1, lord.Material("Drink_Action"));

            screen = game.Type("show");
            game.Type("click " + Element(screen, Storage, "Wooden chest"), "click " + Storage + "/btUse btnUse_Click");
            Assert.Contains("Client/UI/winReward  window Opened", ShowUntil("Client/UI/winReward  window Opened"));
            // The chest's two items may fall as iron ore or silk in any split, so only their sum
            // is fixed.
            Assert.Equal(2, lord.Material("Ore_Iron") + lord.Material("Cloth_Silk"));
            // Opening the chest takes the key.
            Assert.Equal(0, lord.Material("Key_Wood"));

            // The second chest has no key left: the window says so and sends nothing.
            game.Type("click Client/UI/winReward", "wait 1");
            screen = game.Type("show");
            screen = game.Type("click " + Element(screen, Storage, "Wooden chest"), "click " + Storage + "/btUse btnUse_Click", "show");
            Assert.Contains("label \"缺少物品：Chest key\"", screen);
            // The second chest stays in storage because nothing was sent.
            Assert.Equal(1, lord.Material("Box_Wood"));

            screen = game.Type("show");
            // Deleting needs the confirmation panel's OK as well as btDel.
            game.Type("click " + Element(screen, Storage, "Stamina drink"), "click " + Storage + "/btDel btnDelete_Click",
                "click " + Storage + "/confirmPanel ConfirmOk");
            // Waits on the server's count first, then lets the client refresh its list before
            // reading it.
            game.Until(() => lord.Material("Drink_Action") == 0);
            screen = game.Type("wait 1", "show");
            Assert.Equal(0, lord.Material("Drink_Action"));
            Assert.DoesNotContain("label \"Stamina drink\"", screen);
        }

        [Fact]
        public void TheStoreSellsForItsCurrencyUntilItRunsShort()
        {
            const string Store = "Client/UI/panelRoot_4th/winStore(Clone)";
            game.EnterManor("device-lord", "Lord");
            game.Type("button openStoreWindow");
            // item00001 listed means at least two entries are on screen.
            game.Until(() => Host.Find(Store + "/grid/item00001") != null);
            string screen = game.Type("show");
            Assert.Contains("label \"Chest key\"", screen);
            screen = game.Type("click " + Element(screen, Store, "Stamina drink"), "click " + Store + "/btOpreate OnClick_Operate", "show");
            Assert.Contains("Client/UI/panelRoot_1st/winConfirm(Clone)/labCost  label \"30Gold\"", screen);
            game.Type("click Client/UI/panelRoot_1st/winConfirm(Clone) OnClick_Confirm");
            // 40 gold less the drink's 30 leaves 10.
            screen = ShowUntil(Store + "/lbDeposit  label \"10\"");
            GameServer.StoredAccount lord = game.server.FindAccount(1);
            Assert.Equal(10, lord.Value(elnovik.Account.SyncKey.deposit));
            // The bought drink joins the two stored ones.
            Assert.Equal(3, lord.Material("Drink_Action"));
            Assert.Contains(Store + "/lbDeposit  label \"10\"", screen);

            // A second drink costs more gold than is left: the store says so and opens no confirmation.
            screen = game.Type("click " + Store + "/btOpreate OnClick_Operate", "show");
            Assert.Contains("label \"Not enough gold.\"", screen);
            Assert.DoesNotContain("winConfirm(Clone)  window Opened", screen);

            // The second tab lists chests and no longer lists the key.
            screen = game.Type("click " + Store + "/tab_2 ChangeStoreType", "show");
            Assert.Contains("label \"Wooden chest\"", screen);
            Assert.DoesNotContain("label \"Chest key\"", screen);
        }

        [Fact]
        public void TheVipWindowShowsTheOwnLevelAndEachLevelsBenefits()
        {
            const string Vip = "Client/UI/panelRoot_4th/winVip(Clone)";
            game.EnterManor("device-patron", "Patron");
            string screen = game.Type("button openVipWindow", "show");
            Assert.Contains(Vip + "/icoVipLevel  sprite IcoVip10", screen);
            // Each checkbox shows one level's benefits, and checking another unchecks the previous
            // one.
            screen = game.Type("click " + Vip + "/chkVip_02", "show");
            Assert.Contains(Vip + "/vipInfo/labVipTitle  label \"VIP 20\"", screen);
            Assert.Contains(Vip + "/vipInfo/labVipBase_Content  label \"150 action power; 10 tokens.\"", screen);
            screen = game.Type("click " + Vip + "/chkVip_03", "show");
            Assert.Contains(Vip + "/vipInfo/labVipTitle  label \"VIP 30\"", screen);
            Assert.Contains(Vip + "/chkVip_02  checkbox unchecked", screen);
        }

        [Fact]
        public void ActionPowerIsBoughtWithGoldAndRestoredInItsHours()
        {
            const string Action = "Client/UI/panelRoot_2nd/winActionInfo(Clone)";
            // The test's own restore hours: the day's restore holds the whole day, and so the test's time.
            string config = System.IO.Path.Combine(game.folder, "Resources", "Xml", "ActivityConfig.xml");
            // The restore window is widened before entering the manor so the client reads it at
            // start. Replace changes nothing unless the old text matches the file exactly.
            System.IO.File.WriteAllText(config, System.IO.File.ReadAllText(config).Replace("2000-01-01 11:00:00</begintime><endtime>2000-01-01 14:00:00",
                "2000-01-01 00:00:00</begintime><endtime>2000-01-01 23:59:59"));
            game.EnterManor("device-lord", "Lord");
            string screen = game.Type("click UI Root (2D)/winMain/lbActNum OnClick_OpenActionWindow", "show");
            Assert.Contains(Action + "/lbActionAdd  label \"+25%\"", screen);
            // The cost shown is the 30 gold taken below: 40 gold minus 30 leaves 10.
            Assert.Contains(Action + "/lbCost  label \"30\"", screen);
            game.Type("click " + Action + " OnClick_RMBBuyAction");
            // The buy adds 25% of the 100 cap, which is 25 points.
            ShowUntil("UI Root (2D)/winMain/lbActNum  label \"45/100\"");
            GameServer.StoredAccount lord = game.server.FindAccount(1);
            Assert.Equal(10, lord.Value(elnovik.Account.SyncKey.deposit));
            Assert.Equal(1, lord.Value(elnovik.Account.SyncKey.rmbActionBuyCount));

            // The second buy costs more gold than is left: the window says so and the charge window opens instead.
            screen = game.Type("click UI Root (2D)/winMain/lbActNum OnClick_OpenActionWindow", "click " + Action + " OnClick_RMBBuyAction", "show");
            Assert.Contains("label \"Not enough gold.\"", screen);
            Assert.Contains("Client/UI/panelRoot_4th/winCharge(Clone)  window Opened", screen);
            Assert.Equal(1, lord.Value(elnovik.Account.SyncKey.rmbActionBuyCount));

            // The day's restore, in its hours.
            const string Restore = "Client/UI/panelRoot_2nd/winActive(Clone)/winAction";
            // The day's button is listed only inside its restore hours.
            Assert.Contains(Restore + "/btnDay  button", game.Type("button openWindow winActive", "show"));
            game.Type("click " + Restore + "/btnDay OnClick_Day");
            // The day's restore adds 20 points, from 45 to 65.
            ShowUntil("UI Root (2D)/winMain/lbActNum  label \"65/100\"");
            Assert.Equal(1, lord.Value(elnovik.Account.SyncKey.restoreDay));
            // Once restored, the button is no longer offered.
            Assert.DoesNotContain(Restore + "/btnDay", game.Type("wait 1", "show"));
        }

        [Fact]
        public void TokensLoyaltyAndProsperityAreBoughtWithGold()
        {
            game.EnterManor("device-patron", "Patron");
            string screen = game.Type("button openWindow winAgainstTokenInfo", "click Client/UI/panelRoot_2nd/winAgainstTokenInfo(Clone) OnClick_Buy",
                "button openWindow winLoyaltyInfo", "show");
            // The cost the window shows is the one taken.
            Assert.Contains("winLoyaltyInfo(Clone)/lbCost  label \"30\"", screen);
            game.Type("click Client/UI/panelRoot_2nd/winLoyaltyInfo(Clone) OnClick_Buy",
                "button openWindow winProsperityInfo", "click Client/UI/panelRoot_2nd/winProsperityInfo(Clone) OnClick_Buy");
            GameServer.StoredAccount patron = game.server.FindAccount(80);
            // Deposit reaching 0 is the sign that all three buys have landed.
            game.Until(() => patron.Value(elnovik.Account.SyncKey.deposit) == 0);
            Assert.Equal(2, patron.Value(elnovik.Account.SyncKey.againstToken));
            // The count records the single token buy.
            Assert.Equal(1, patron.Value(elnovik.Account.SyncKey.buyTaoFaLingCount));
            Assert.Equal(200, patron.Value(elnovik.Account.SyncKey.loyalty));
            Assert.Equal(200, patron.Value(elnovik.Account.SyncKey.prosperity));
            Assert.Contains("UI Root (2D)/winMain/labRMB  label \"0\"", ShowUntil("UI Root (2D)/winMain/labRMB  label \"0\""));
        }

        [Fact]
        public void TheMerchantBuysAndSellsGoodsWhileTradesAreLeft()
        {
            const string Trade = "UI Root (2D)/winTrade(Clone)";
            game.EnterManor("device-patron", "Patron");
            game.Type("click UI Root (2D)/posMerchant/merchant(Clone)");
            game.Until(() => Host.Find(Trade + "/grid/item00001") != null);
            string screen = game.Type("show");
            screen = game.Type("click " + Element(screen, Trade, "Silk"), "show");
            // The silk's market need and price before the buy.
            Assert.Contains(Trade + "/lbMarketRequre  label \"10\"", screen);
            Assert.Contains(Trade + "/lbTradePrice  label \"100\"", screen);
            game.Type("click " + Trade + "/btBuy OnClick_TradeBuy");
            // The buy takes 100 money (2000 to 1900) and halves the market need, 10 to 5.
            screen = ShowUntil(Trade + "/lbMoney  label \"1900\"");
            Assert.Contains(Trade + "/lbMarketRequre  label \"5\"", screen);
            GameServer.StoredAccount patron = game.server.FindAccount(80);
            Assert.Equal(5, patron.Material("Cloth_Silk"));

            game.Type("click " + Element(screen, Trade, "Iron ore"), "click " + Trade + "/btSell OnClick_TradeSell");
            // Selling all iron ore brings in 62 money (1900 to 1962).
            screen = ShowUntil(Trade + "/lbMoney  label \"1962\"");
            Assert.Equal(0, patron.Material("Ore_Iron"));
            // One buy and one sell use up the day's trades.
            Assert.Equal(0, patron.Value(elnovik.Account.SyncKey.tradeTimes));

            // No trade is left: the window says so and sends nothing.
            screen = game.Type("click " + Element(screen, Trade, "Silk"), "click " + Trade + "/btSell OnClick_TradeSell", "show");
            Assert.Contains("label \"No trades left today.\"", screen);
            Assert.Equal(5, patron.Material("Cloth_Silk"));
        }

        [Fact]
        public void AChargeGoesToThePlatformWhichLeavesItUnpaid()
        {
            const string Charge = "Client/UI/panelRoot_4th/winCharge(Clone)";
            var calls = new System.Collections.Generic.List<string>();
            // Records the platform's payment calls and, as the platform stand-in does, pays nothing.
            UnityEngine.AndroidPlatform.onPayment = (method, args) => calls.Add(method + " " + string.Join(" ", args));
            try
            {
                game.EnterManor("device-lord", "Lord");
                game.Type("button openStoreWindow", "click Client/UI/panelRoot_4th/winStore(Clone) OnClick_Charge");
                // Waits for the last label of the first offer, so all its labels are on screen.
                string screen = ShowUntil(Charge + "/grid/item00001/labRebate");
                Assert.Contains(Charge + "/grid/item00001/labDeposit  label \"550\"", screen);
                Assert.Contains(Charge + "/grid/item00001/labRebate  label \"10%\"", screen);
                Assert.Contains(Charge + "/grid/item00001/labFirstCharge  label \"+500\"", screen);
                Assert.Contains(Charge + "/grid/item00001/labPrice  label \"50 yuan\"", screen);

                game.Type("click " + Charge + "/grid/item00001 OnClick_Buy");
                game.Until(() => calls.Count > 0);
                // Exactly one payment call is made, with the price and the gold as the offer shows
                // them.
                Assert.Equal(new[] { "GcConsume 50 500Gold 1" }, calls);
                screen = game.Type("wait 1", "show");
                // The unpaid charge leaves the lord's 40 gold untouched.
                Assert.Equal(40, game.server.FindAccount(1).Value(elnovik.Account.SyncKey.deposit));
                Assert.Contains(Charge + "/labDeposit  label \"40\"", screen);
                Assert.DoesNotContain("winChargeResult", screen);
            }
            finally
            {
                UnityEngine.AndroidPlatform.onPayment = null;
            }
        }
    }
}
