using System;
using System.Collections.Generic;
using System.Linq;
using elnovik;
using Xunit;

namespace Belratia.Tests
{
    /// <summary>
    /// The manor's jobs as the Player joins them, on the seeded lord's manor: a Center, a Farm, a
    /// Kitchen with bread to collect, a Castle, a Farm under construction, an Orchard beside the first Farm, two empty plots, weeds and barren land under construction.
    /// </summary>
    [Collection("Tables")]
    public class ManorJobTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance, so a new Game, for each test; this and the "Tables"
        /// collection keep tests apart.
        /// </summary>
        readonly Game game = new Game();

        public ManorJobTests()
        {
            // Every test starts inside the seeded lord's manor, with 1000 money and 500 food.
            game.EnterManor("device-lord", "Lord");
        }

        public void Dispose()
        {
            game.Dispose();
        }

        /// <summary>
        /// Positions index the stored buildings. In the assertions, key 2 holds the building's
        /// name, 3 its state, 5 the product and 7 the hero.
        /// </summary>
        Dictionary<byte, object> Stored(int position)
        {
            return game.server.FindAccount(1).buildings[position];
        }

        object Stored(Account.SyncKey key)
        {
            return game.server.FindAccount(1)[key];
        }

        // The harvest's chat line, which takes the focus until it is tapped; then the manor's screen.
        string AfterChat(string line)
        {
            const string Chat = "Client/UI/panelRoot_2nd/winMissionChat(Clone)";
            // The asserted line must have appeared before tapping, because the chat holds the
            // focus until it is tapped.
            game.Until(() => game.Label(Chat + "/labChat") == line);
            Assert.Equal(line, game.Label(Chat + "/labChat"));
            return game.TapChat();
        }

        [Fact]
        public void ViewTheManorAndCollectOutput()
        {
            // The label may not exist yet, and the null is read as empty so the wait does not
            // throw.
            game.Until(() => (game.Label("UI Root (2D)/dynamicRoot/uiBuildingState(Clone)#5/timerSlider/labTime") ?? "").StartsWith("0:"));
            string screen = game.Type("show");
            Assert.Contains("uiBuildingState(Clone)#5/timerSlider/labTime  label \"0:", screen);

            game.Type("click Kitchen_1(Clone)");
            screen = AfterChat("We gathered 80 food");
            // 500 + 80 food collected = 580.
            Assert.Contains("winMain/foodLabel  label \"580\"", screen);
            // Position 2 holds the Kitchen, which is ready again after collecting.
            Assert.Equal((int)Building.State.READY, Stored(2)[3]);

            screen = game.Type("click Farm_1(Clone)", "show");
            Assert.Contains("UI Root (2D)/winBuilding  window Opened", screen);
            Assert.Contains("winBuilding/command_Farm  window Opened", screen);
        }

        [Fact]
        public void WeedsAreClearedAndBarrenLandIsWatered()
        {
            game.Type("click weeds(Clone)", "wait 2");
            // Clearing turns the weeds at position 8 into an empty plot; the barren land at
            // position 9 becomes ready once watered.
            game.Until(() => (string)Stored(8)[2] == Building.spaceID);
            game.Type("click Barren_1(Clone)", "wait 1");
            game.Until(() => (int)Stored(9)[3] == (int)Building.State.READY);
            // The extra second lets the scene replace the weeds before the screen is read.
            string screen = game.Type("wait 1", "show");
            Assert.DoesNotContain("weeds(Clone)", screen);
            Assert.Contains("space(Clone)", screen);
        }

        [Fact]
        public void BuildOnAnEmptyPlot()
        {
            string screen = game.Type("click space(Clone)#1", "click UI Root (2D)/winBuild/rootBuildButton/item00002", "show");
            // Item item00002 costs more than the lord has, so the prompt shows and no build button
            // is offered.
            Assert.Contains("winBuild/labPrompt  label \"Not enough money\"", screen);
            Assert.DoesNotContain("winBuild/btBuild", screen);

            game.Type("click UI Root (2D)/winBuild/rootBuildButton/item00000", "click UI Root (2D)/winBuild/btBuild OnClick_Build");
            // 1000 − 100 for the farm = 900. The wait is on the label because the reply arrives
            // later.
            game.Until(() => game.Label("UI Root (2D)/winMain/moneyLabel") == "900");
            screen = game.Type("show");
            Assert.Equal("Farm_1", Stored(6)[2]);
            Assert.Equal((int)Building.State.BUILD, Stored(6)[3]);
            Assert.Contains("winMain/moneyLabel  label \"900\"", screen);
            Assert.Contains("winMain/woodLabel  label \"450\"", screen);
            Assert.Contains("uiBuildingState(Clone)#7/timerSlider/labTime  label \"0:0:5", screen);
            Assert.Contains("Farm_1(Clone)#2", screen);
        }

        [Fact]
        public void UpgradeOrCombine()
        {
            string screen = game.Type("click Farm_1(Clone)", "click UI Root (2D)/winBuilding/command_Upgrade OpenUpWindow", "show");
            // 1000 − 200 for the upgrade = 800.
            Assert.Contains("winBuilding/winUp/labReqMoney  label \"200\"", screen);
            game.Type("click UI Root (2D)/winBuilding/winUp");
            game.Until(() => game.Label("UI Root (2D)/winMain/moneyLabel") == "800");
            screen = game.Type("show");
            Assert.Equal("Farm_2", Stored(1)[2]);
            Assert.Contains("winMain/moneyLabel  label \"800\"", screen);
            Assert.Contains("Farm_2(Clone)", screen);

            screen = game.Type("click Orchard_1(Clone)#2", "click UI Root (2D)/winBuilding/command_Combine OpenCombineWindow", "show");
            Assert.Contains("winBuilding/winCombin/labName_Combine  label \"Orchard\"", screen);
            game.Type("click UI Root (2D)/winBuilding/winCombin");
            // The combine costs 300 (800 → 500). It merges the orchard at 4 into the one at 5 and
            // leaves an empty plot at 4.
            game.Until(() => game.Label("UI Root (2D)/winMain/moneyLabel") == "500");
            screen = game.Type("show");
            Assert.Equal("Orchard_2", Stored(5)[2]);
            Assert.Equal("space", Stored(4)[2]);
            Assert.Contains("winMain/moneyLabel  label \"500\"", screen);
            Assert.Contains("Orchard_2(Clone)", screen);
        }

        [Fact]
        public void ProduceGoods()
        {
            game.Type("click Farm_1(Clone)", "click UI Root (2D)/winBuilding/command_Farm OpenProduceWindow");
            string screen = game.Type("click UI Root (2D)/winBuilding/winProduce/gridRoot/item00000 OnClick_Produce", "show");
            // Producing without a hero is refused with a message.
            Assert.Contains("winMes_Top/labMes  label \"Choose a hero first\"", screen);
            Assert.Contains("winProduce/gridRoot/item00001/nameLab  label \"Wheat\"", screen);

            screen = game.Type("click UI Root (2D)/winBuilding/winProduce/icoSelectedHero OnClick_SelectHero",
                "click UI Root (2D)/winBuilding/winProduce/winBdHero/grid/prefabItem(Clone)#2/uiCheck", "show");
            Assert.Contains("winProduce/labHeroName  label \"[00a0ff]The Farmer[ffffff]\"", screen);
            // The code's hero cost orders the pick list: at a farm, quality + strength × 10, the costliest first.
            UIBuildHeroListItem[] picks = Host.Find("UI Root (2D)/winBuilding/winProduce/winBdHero/grid").GetComponentsInChildren<UIBuildHeroListItem>();
            // The costs sorted in descending order must equal the costs read in on-screen x order.
            Assert.Equal(picks.Select(p => p.hero.template.quality + (int)p.hero.strength * 10).OrderByDescending(c => c),
                picks.OrderBy(p => p.transform.localPosition.x).Select(p => p.hero.template.quality + (int)p.hero.strength * 10));
            game.Type("click UI Root (2D)/winBuilding/winProduce/gridRoot/item00000 OnClick_Produce");
            // The rice costs 10 (1000 → 990).
            game.Until(() => game.Label("UI Root (2D)/winMain/moneyLabel") == "990");
            screen = game.Type("show");
            Assert.Equal((int)Building.State.WORK, Stored(1)[3]);
            Assert.Equal("Crop_Rice", Stored(1)[5]);
            Assert.Equal("Hero_Farmer", Stored(1)[7]);
            Assert.Contains("uiBuildingState(Clone)#2/timerSlider/labTime  label \"0:0:5", screen);
        }

        [Fact]
        public void RecruitSoldiers()
        {
            game.Type("click Castle_1(Clone)", "click UI Root (2D)/winBuilding/command_Recruit OpenRecruitWindow");
            string screen = game.Type("click UI Root (2D)/winBuilding/winRecruit/btGoldDraft OnClick_GoldDraft", "show");
            Assert.Contains("winMes_Top/labMes  label \"Choose a hero first\"", screen);
            // No hero is chosen, so the food recruit button is not offered.
            Assert.DoesNotContain("winRecruit/btFoodRecruit", screen);

            // The Bowman's bonus, 30 x (60 power x 0.01) in single precision, is 17 as the window reckons it (not 18).
            screen = game.Type("click UI Root (2D)/winBuilding/winRecruit/icoSelectedHero OnClick_SelectHero",
                "click UI Root (2D)/winBuilding/winRecruit/winBdHero/grid/prefabItem(Clone)#1/uiCheck", "show");
            Assert.Contains("winRecruit/labDraftOutput  label \"[ffffff]30[00ff00]+17\"", screen);
            game.Type("click UI Root (2D)/winBuilding/winRecruit/btGoldDraft OnClick_GoldDraft");
            // 30 + 17 = 47 soldiers join, for 200 money (1000 → 800).
            screen = AfterChat("47 soldiers joined us");
            Assert.Contains("winMain/moneyLabel  label \"800\"", screen);
            // 50 soldiers before + 47 = 97.
            Assert.Contains("winMain/labSolder  label \"97\"", screen);
            Assert.Equal(97, Stored(Account.SyncKey.soldier));
        }

        [Fact]
        public void SpeedUp()
        {
            game.Type("click Orchard_1(Clone)#1", "click UI Root (2D)/winBuilding/command_SpeedUpable OpenSpeedupWindow", "wait 0.5");
            string screen = game.Type("show");
            Assert.Contains("winSpeedUp/btComplete  button (disabled)", screen);
            // Completing at once is off; the first item takes 10 minutes, 0:49 → 0:39.
            Assert.Contains("winSpeedUp/labTime  label \"0:49:5", screen);
            game.Type("click UI Root (2D)/winBuilding/winSpeedUp/btSpeedUpLv1 Click_SpeedUpByItemLv1");
            game.Until(() => (game.Label("UI Root (2D)/dynamicRoot/uiBuildingState(Clone)#5/timerSlider/labTime") ?? "").StartsWith("0:39:"));
            Assert.StartsWith("0:39:", game.Label("UI Root (2D)/dynamicRoot/uiBuildingState(Clone)#5/timerSlider/labTime"));
            // One Item_Speed1 remains after the use.
            Assert.Equal(1, game.server.FindAccount(1).materials["Item_Speed1"]);

            game.Type("click Farm_1(Clone)", "click UI Root (2D)/winBuilding/command_Farm OpenProduceWindow",
                "click UI Root (2D)/winBuilding/winProduce/icoSelectedHero OnClick_SelectHero",
                "click UI Root (2D)/winBuilding/winProduce/winBdHero/grid/prefabItem(Clone)#2/uiCheck",
                "click UI Root (2D)/winBuilding/winProduce/gridRoot/item00000 OnClick_Produce");
            // The production must have started before the speed-up can finish it.
            game.Until(() => game.Label("UI Root (2D)/winMain/moneyLabel") == "990");
            game.Type("click Farm_1(Clone)", "click UI Root (2D)/winBuilding/command_SpeedUpable OpenSpeedupWindow",
                "click UI Root (2D)/winBuilding/winSpeedUp/btSpeedUpLv1 Click_SpeedUpByItemLv1");
            // The harvest the speed-up finished is told in the chat, after the building's update.
            Assert.Contains("winMain/foodLabel  label \"600\"", AfterChat("We gathered 100 food"));
            Assert.Equal((int)Building.State.READY, Stored(1)[3]);
        }

        [Fact]
        public void MoveOrSell()
        {
            string screen = game.Type("click Farm_1(Clone)", "click UI Root (2D)/winBuilding/command_Move OpenMoveWindow", "show");
            Assert.Contains("winMove/btRight  button (enabled)", screen);
            // No up button is offered for the Farm at position 1.
            Assert.DoesNotContain("winMove/btUp", screen);
            game.Type("click UI Root (2D)/winBuilding/winMove/btRight OnClick_right");
            // The stored swap and the on-screen name change arrive separately, so the wait covers
            // both.
            game.Until(() => (string)Stored(2)[2] == "Farm_1" && game.Label("UI Root (2D)/dynamicRoot/uiBuildingState(Clone)#2/objBase/labName") == "Kitchen");
            Assert.Equal("Kitchen_1", Stored(1)[2]);
            Assert.Equal("Kitchen", game.Label("UI Root (2D)/dynamicRoot/uiBuildingState(Clone)#2/objBase/labName"));
            // The lord's one moving order is spent: a second move is refused and sends nothing.
            screen = game.Type("click Farm_1(Clone)", "click UI Root (2D)/winBuilding/command_Move OpenMoveWindow",
                "click UI Root (2D)/winBuilding/winMove/btRight OnClick_right", "show", "key Escape");
            Assert.Contains("winMove/lbMoveMaterialCount_have  label \"0\"", screen);
            Assert.Contains("Client/UI/winMes_Top/labMes  label \"No item to move the building\"", screen);
            Assert.Equal("Farm_1", Stored(2)[2]);
            // The one moving order was spent on the first move.
            Assert.Equal(0, game.server.FindAccount(1).Material("Item_MoveOrder"));

            screen = game.Type("click Farm_1(Clone)", "click UI Root (2D)/winBuilding/winBg OpenSellWindow", "show");
            Assert.Contains("winSell/labGetMoney  label \"50\"", screen);
            game.Type("click UI Root (2D)/winBuilding/winSell");
            // Selling pays 50 (1000 → 1050), and the plot at 2 becomes empty.
            game.Until(() => game.Label("UI Root (2D)/winMain/moneyLabel") == "1050");
            Assert.Equal("525", game.Label("UI Root (2D)/winMain/woodLabel"));
            Assert.Equal("space", Stored(2)[2]);
        }

        [Fact]
        public void ABuildCircleDirectionWithoutNeighbourIsNone()
        {
            var circle = HeroTables.Load(new cslib.Excel<elnovik.excel.BuildCirclePosition>(), "1\t0,2,5\t0\tnull\t2\t").Items["1"];
            Assert.Equal(new[] { 0, 2, 5 }, circle.circlePosition);
            Assert.Equal(0, circle.LeftPosition);
            // A missing neighbour reads as -1, while Left keeps 0: 0 is a real position, not
            // "none".
            Assert.Equal(-1, circle.UpPosition);
            Assert.Equal(-1, circle.DownPosition);
        }
    }
}
