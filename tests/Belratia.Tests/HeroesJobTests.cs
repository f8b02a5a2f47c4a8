using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Belratia.Tests
{
    /// <summary>
    /// The hero jobs as the Player joins them (see Game), from the seeded lord's manor.
    /// </summary>
    [Collection("Tables")]
    public class HeroesJobTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts from its own Game and
        /// the seeded lord. The "Tables" collection keeps these tests from running in parallel with
        /// the manor tests.
        /// </summary>
        readonly Game game = new Game();

        public void Dispose()
        {
            // xUnit calls this after each test, so no Game outlives its test.
            game.Dispose();
        }

        [Fact]
        public void SummonHeroesOnTheHeroPlatform()
        {
            game.EnterManor("device-lord", "Lord");
            game.Type("click HeroPlatform_1(Clone)", "click UI Root (2D)/winBuilding/command_SummonHero GotoHeroPlatform", "wait 1",
                "click UI Root (2D)/winHeroPlatForm/winBase OpenWindow_SummonHero", "click UI Root (2D)/winHeroPlatForm/winSumonHero/winUseItem/Item_SummonScroll", "wait 3");
            // The scroll's pack names the Rider and the Knight: one of them is drawn, shown and stored.
            GameServer.StoredAccount lord = game.server.FindAccount(1);
            // Exactly one of the two is stored: the two keys are never both present and never both
            // absent.
            Assert.NotEqual(lord.heroes.ContainsKey("Hero_Rider"), lord.heroes.ContainsKey("Hero_Knight"));
            // The name's colour follows the hero that was drawn, so the expected label is picked
            // from the stored key.
            Assert.Equal(lord.heroes.ContainsKey("Hero_Rider") ? "[00ffa0]Rider[ffffff]" : "[ffa000]Knight[ffffff]",
                game.Label("UI Root (2D)/winHeroPlatForm/winSumonHero/winHeroTips/labName"));
            // Shaken to summon again, now at the hero limit.
            string screen = game.Type("shake", "wait 1", "show");
            // The lord starts with 5 of 6 heroes (see BrowseHeroes), so the first summon fills the
            // last place.
            Assert.Contains("winSumonHero/winHeroMax/labHeroMax  label \"Hero limit 6 reached\"", screen);
            // One scroll remains after both attempts, so the refused summon at the limit must not
            // spend another.
            Assert.Equal(1, lord.Material("Item_SummonScroll"));
        }

        [Fact]
        public void RecruitAHeroFromTheHandbook()
        {
            game.EnterManor("device-lord", "Lord");
            string screen = game.Type("button openWindow winHeroList", "click UI Root (2D)/winHeroList/chkHeroBook", "show");
            // Row item00001 is the Scholar and item00002 the Rider; the clicks below rely on this
            // order.
            Assert.Contains("winHeroBook/grid/item00001/lbState  label \"Recruited\"", screen);
            Assert.Contains("winHeroBook/grid/item00002/btSummon  button (enabled)", screen);
            // The Scholar, recruited but short of fragments, shows his stars and the slots to combine fragments.
            screen = game.Type("click UI Root (2D)/winHeroList/winHeroBook/grid/item00001", "show");
            // 3 of the 20 fragments needed, so this row offers the combine slots rather than a
            // summon.
            Assert.Contains("winHeroBook(Clone)/labThisNum  label \"3/20\"", screen);
            Assert.Contains("winHeroBook(Clone)/uiStarLevel/star4  sprite IcoStarFi", screen);
            Assert.Contains("winHeroBook(Clone)/winCombineStar/slot2  button ShowList (enabled)", screen);
            screen = game.Type("click UI Root (2D)/winHeroList/winHeroBook/grid/item00002", "show");
            Assert.Contains("winHeroBook(Clone)/lbHeroName  label \"[00ffa0]Rider[ffffff]\"", screen);
            screen = game.Type("click Client/UI/panelRoot_2nd/winHeroBook(Clone)/btnSummon OnClick_Summon", "wait 1", "show");
            Assert.Contains("winHeroBook/grid/item00002/lbState  label \"Recruited\"", screen);
            GameServer.StoredAccount lord = game.server.FindAccount(1);
            Assert.True(lord.heroes.ContainsKey("Hero_Rider"));
            // Recruiting spends all of the Rider's fragments and all call seals; both end at zero.
            Assert.Equal(0, lord.Material("Hero_Rider"));
            Assert.Equal(0, lord.Material("Item_CallSeal"));
        }

        [Fact]
        public void ChooseTheFirstHeroAndCatchItsStars()
        {
            game.EnterManor("device-lord", "Lord");
            const string first = "Client/UI/panelRoot_2nd/winFirstHero(Clone)/winSelectHero", callon = "UI Root (2D)/winHeroList/winHeroCallon";
            string screen = game.Type("button openWindow winFirstHero", "show");
            Assert.Contains(first + "/hero0/labHeroName  label \"[00ffa0]Rider[ffffff]\"", screen);
            // Choosing hero1 picks the Bowman and opens his handbook page.
            screen = game.Type("click " + first + "/hero1/btnOk btnOk_Click", "wait 0.5", "show");
            Assert.Contains("winHeroBook(Clone)/lbHeroName  label \"[00a0ff]Bowman[ffffff]\"", screen);
            Assert.Contains("winHeroBook(Clone)/uiStarLevel/star4  sprite IcoStarFi", screen);
            GameServer.StoredAccount lord = game.server.FindAccount(1);
            Assert.Equal(1, lord.Material("Item_BookBowman"));

            screen = game.Type("button openWindow winHeroList", "click UI Root (2D)/winHeroList/chkHeroCallon", "wait 0.5", "show");
            Assert.Contains(callon + "/lbHeroName  label \"[00a0ff]Bowman[ffffff]\"", screen);
            // The label counts the catches left out of 3; one catch takes it to 0/3.
            Assert.Contains(callon + "/labTimes  label \"Catches today: 1/3\"", screen);
            screen = game.Type("click " + callon + "/btActive Request_Star_Prestige", "wait 0.5", "show");
            Assert.Contains(callon + "/labTimes  label \"Catches today: 0/3\"", screen);
            // The catch's yield is not fixed, so the Bowman's fragment count may be 14 or 15.
            Assert.InRange(lord.Material("Hero_Bowman"), 14, 15);
            Assert.Equal(1, lord[elnovik.Account.SyncKey.catchHero]);
            // With no catches left the button is the disabled one, and clicking it only shows the
            // message.
            screen = game.Type("click " + callon + "/btDisActive Request_Star_Prestige", "show");
            Assert.Contains("labMes  label \"No catches left today\"", screen);
        }

        [Fact]
        public void RaiseAStarGrade()
        {
            game.EnterManor("device-lord", "Lord");
            // In the sorted list item00000 is the Bowman (see BrowseHeroes).
            string screen = game.Type("button openWindow winHeroList", "click UI Root (2D)/winHeroList/winHeroList/rootHeroList/item00000",
                "click UI Root (2D)/winHeroMain/winHeroInfo/btTransmit OnClick_OpenAdvanceWin", "show");
            // 12 fragments against 10 needed enables the advance.
            Assert.Contains("winAdvance/lbHeroPartNum  label \"12/10\"", screen);
            Assert.Contains("winAdvance/btnCall  button (enabled)", screen);
            game.Type("click UI Root (2D)/winHeroMain/winHeroInfo/winAdvance/btnCall OnClick_Advance");
            // The message comes after the server's reply, so the test waits for it before
            // asserting.
            game.Until(() => game.Label("Client/UI/winMes_Top/labMes") == "[00a0ff]Bowman[ffffff] is now Ranger II");
            Assert.Equal("[00a0ff]Bowman[ffffff] is now Ranger II", game.Label("Client/UI/winMes_Top/labMes"));
            screen = game.Type("show");
            // 12 − 10 = 2 fragments are left, and the next grade needs 15, so the button turns
            // off.
            Assert.Contains("winAdvance/lbHeroPartNum  label \"2/15\"", screen);
            Assert.Contains("winAdvance/btnCall  button (disabled)", screen);
            GameServer.StoredAccount lord = game.server.FindAccount(1);
            Assert.Equal(1, lord.heroes["Hero_Bowman"][(byte)elnovik.Hero.SyncKey.starGrade]);
            Assert.Equal(2, lord.Material("Item_StarStone"));
            // From the seed's 1000 money (see the manor tests), the advance cost 100.
            Assert.Equal(900, lord[elnovik.Account.SyncKey.money]);
        }

        [Fact]
        public void LevelAHeroWithStarItems()
        {
            game.EnterManor("device-lord", "Lord");
            // item00004 is the Scholar, at level 4, and the first level-up item is the Bowman's
            // fragments.
            string screen = game.Type("button openWindow winHeroList", "click UI Root (2D)/winHeroList/winHeroList/rootHeroList/item00004",
                "click UI Root (2D)/winHeroMain/winHeroInfo/btTransmit OnClick_OpenLevelUpWin", "click UI Root (2D)/winHeroMain/winHeroInfo/winLevelUp/grid/item00000", "show");
            Assert.Contains("winLevelUp/grid/item00000/labName  label \"Bowman\"", screen);
            Assert.Contains("winLevelUp/labExp  label \"1200\"", screen);
            game.Type("click UI Root (2D)/winHeroMain/winHeroInfo/winLevelUp/btnOk OnClick_Ok", "wait 3");
            // 1200 experience raises the Scholar from 4 to 6, with 310 left toward the next level.
            Assert.Equal("6", game.Label("UI Root (2D)/winHeroMain/winHeroInfo/labHeroLv"));
            Assert.Equal("310", game.Label("UI Root (2D)/winHeroMain/winHeroInfo/labCurExp"));
            GameServer.StoredAccount lord = game.server.FindAccount(1);
            Assert.Equal(6, lord.heroes["Hero_Scholar"][(byte)elnovik.Hero.SyncKey.level]);
            // All of the Bowman's fragments are fed, so none remain.
            Assert.Equal(0, lord.Material("Hero_Bowman"));

            // The Bowman, level 12, is at the cap of the lord's level 5 and expExceed 5.
            screen = game.Type("key Escape", "button openWindow winHeroList", "click UI Root (2D)/winHeroList/winHeroList/rootHeroList/item00000",
                "click UI Root (2D)/winHeroMain/winHeroInfo/btTransmit OnClick_OpenLevelUpWin", "click UI Root (2D)/winHeroMain/winHeroInfo/winLevelUp/btnOk OnClick_Ok", "show");
            Assert.Contains("labMes  label \"The hero is at the level cap\"", screen);
        }

        [Fact]
        public void ExchangeTwoHeroesDismissOneAndBuyHeroPlaces()
        {
            game.EnterManor("device-lord", "Lord");
            const string list = "UI Root (2D)/winHeroPlatForm/winDelHero/winDelHeroList";
            string screen = game.Type("click HeroPlatform_1(Clone)", "click UI Root (2D)/winBuilding/command_SummonHero GotoHeroPlatform", "wait 1",
                "click UI Root (2D)/winHeroPlatForm/winBase OpenWindow_DelHero", "show");
            // The base window refuses the exchange below level 10.
            Assert.Contains("labMes  label \"Needs level 10\"", screen);
            // The same exchange window, opened from the summon window, is not refused.
            screen = game.Type("click UI Root (2D)/winHeroPlatForm/winBase OpenWindow_SummonHero", "click UI Root (2D)/winHeroPlatForm/winSumonHero OpenWindow_DelHero",
                "click UI Root (2D)/winHeroPlatForm/winDelHero/winBase OpenDelHeroList_Green", "show");
            // The leading role is not listed.
            Assert.DoesNotContain(screen.Split('\n'), line => line.StartsWith(list) && line.Contains("The Lord"));
            // The same row is clicked twice, yet two heroes leave: the Scholar and the Guard, as
            // the keys kept below show.
            screen = game.Type("click " + list + "/winHeroList/heroListRoot/item00000", "click " + list + "/winHeroList/heroListRoot/item00000", "show");
            Assert.Contains("winHeroSelected/selectedHero1/labHero  label \"[00ffa0]Scholar[ffffff]\"", screen);
            Assert.Contains("winRewardItem/tips_Item/labName  label \"Summon scroll\"", screen);
            game.Type("click " + list + "/btDelHero OnClick_Exchange", "wait 2");
            GameServer.StoredAccount lord = game.server.FindAccount(1);
            Assert.Equal(new[] { "Hero_Bowman", "Hero_Farmer", "Hero_Lord" }, lord.heroes.Keys);
            // The exchange pays in summon scrolls, as its reward tip shows.
            Assert.Equal(3, lord.Material("Item_SummonScroll"));

            // In the manor the Farmer is dismissed from his window: his stars come back.
            game.Type("key Escape", "key Escape");
            // The hero list is opened only once the manor scene is back and shows the lord's name.
            game.WaitFor("Main", "UI Root (2D)/winMain/labPlayerName", "Lord");
            screen = game.Type("button openWindow winHeroList", "click UI Root (2D)/winHeroList/winHeroList/rootHeroList/item00001",
                "click UI Root (2D)/winHeroMain/winHeroInfo/btnDelete OnClick_OpenDeleteConfirm", "show");
            Assert.Contains("Client/UI/winConfirm/labMessage  label \"Dismiss [00a0ff]The Farmer[ffffff]? 5 of the hero's stars come back.\"", screen);
            game.Type("click Client/UI/winConfirm/btnConfirm OnClick_Confirm", "wait 0.5");
            Assert.Equal(new[] { "Hero_Bowman", "Hero_Lord" }, lord.heroes.Keys);
            // The 5 stars the confirmation promises come back as the Farmer's fragments.
            Assert.Equal(5, lord.Material("Hero_Farmer"));
            screen = game.Type("button openWindow winAddHeroNum", "click Client/UI/panelRoot_2nd/winAddHeroNum(Clone) OnClick_Add", "wait 0.5", "show");
            // 2 heroes remain; the cap has gone from the 6 the list showed to 11.
            Assert.Contains("winHeroList/labHeroNum  label \"2/11\"", screen);
            Assert.Equal(10, lord[elnovik.Account.SyncKey.deposit]);
        }

        [Fact]
        public void MakeWearAndUpgradeEquipment()
        {
            game.EnterManor("device-lord", "Lord");
            const string info = "UI Root (2D)/winEquip(Clone)/winEquipInfo";
            string screen = game.Type("button openWindow winEquip", "click UI Root (2D)/winEquip(Clone)/grid/item00000", "show");
            Assert.Contains(info + "/labUpgrade  label \"Make\"", screen);
            // The lord has 5 iron and the sword needs 1.
            Assert.Contains(info + "/rootRequre/material2  label \"Iron : 5/1\"", screen);
            screen = game.Type("click " + info + "/btnUpgrade OnClickUp", "wait 0.5", "click " + info + "/btnUse OnClickUse", "wait 0.5",
                "click " + info + "/btnUpgrade OnClickUp", "wait 0.5", "show");
            Assert.Contains(info + "/labEquipName  label \"Fine sword\"", screen);
            Assert.Contains("UI Root (2D)/winEquip(Clone)/node0/labEquipLv  label \"2\"", screen);
            GameServer.StoredAccount lord = game.server.FindAccount(1);
            Dictionary<byte, object> sword = lord.Equips("Hero_Bowman", elnovik.Equip.Type.weapon);
            Assert.Equal(0, sword[(byte)elnovik.Equip.SyncKey.selected]);
            // 5 − 1 for making − 1 for the first upgrade = 3 iron.
            Assert.Equal(3, lord.Material("Item_Iron"));

            // The fine sword's chance is 0: the upgrade is paid and fails.
            screen = game.Type("click " + info + "/btnUpgrade OnClickUp", "wait 0.5", "show");
            Assert.Contains("labMes  label \"升级失败\"", screen);
            // The failed upgrade keeps level 2 but still spends one iron: 3 → 2.
            Assert.Equal(2, sword[(byte)elnovik.Equip.SyncKey.level_0]);
            Assert.Equal(2, lord.Material("Item_Iron"));
        }

        [Fact]
        public void UnlockSlotsLearnTwoSkillsAndForgetOne()
        {
            game.EnterManor("device-lord", "Lord");
            const string skill = "UI Root (2D)/winHeroMain/winHeroSkill";
            string screen = game.Type("button openWindow winHeroList", "click UI Root (2D)/winHeroList/winHeroList/rootHeroList/item00000",
                "click UI Root (2D)/winHeroMain/chkHeroSkill", "click " + skill + "/slotRoot/slot0/checkBox", "show");
            Assert.Contains(skill + "/slotRoot/slot0/picIcon  sprite IcoSkill_Sleeping", screen);
            // 2 slot keys held, 1 needed for each slot; the two unlocks below spend both.
            Assert.Contains(skill + "/slotProp/lbItemNum  label \"2/1\"", screen);
            screen = game.Type("click " + skill + "/slotProp/btnUnlock OnClick_Unlock", "wait 0.5", "show");
            Assert.Contains("labMes  label \"The skill slot is open\"", screen);
            Assert.Contains(skill + "/bookRoot/grid/item00000/labName  label \"Rally\"", screen);
            screen = game.Type("click " + skill + "/bookRoot/btnLearn OnClick_Learn", "show");
            Assert.Contains("Client/UI/winCost/labTitle  label \"Learn Rally?\"", screen);
            screen = game.Type("click Client/UI/winCost OnClick_OK", "wait 0.5", "show");
            Assert.Contains(skill + "/slotRoot/slot0/labName  label \"Rally\"", screen);
            // A second skill, of its own impact, in the second slot.
            screen = game.Type("click " + skill + "/slotRoot/slot1/checkBox", "click " + skill + "/slotProp/btnUnlock OnClick_Unlock", "wait 0.5",
                "click " + skill + "/bookRoot/btnLearn OnClick_Learn", "click Client/UI/winCost OnClick_OK", "wait 0.5", "show");
            Assert.Contains(skill + "/slotRoot/slot1/labName  label \"Volley\"", screen);
            GameServer.StoredAccount lord = game.server.FindAccount(1);
            // Learning spends the skill books, and the two unlocks spend both slot keys.
            Assert.Equal(new[] { 0, 0, 0 }, new[] { lord.Material("Skill_Rally"), lord.Material("Skill_Volley"), lord.Material("Item_SlotKey") });
            Assert.Equal(900, lord[elnovik.Account.SyncKey.money]);

            screen = game.Type("click " + skill + "/skillProp/btnForgetVIP OnClick_ForgetVIP", "click Client/UI/winCost OnClick_OK", "wait 0.5", "show");
            Assert.DoesNotContain(skill + "/slotRoot/slot1/labName", screen);
            // Forgetting with deposit empties the second slot and returns the Volley book.
            Assert.Equal(1, lord.Material("Skill_Volley"));
            Assert.Equal(30, lord[elnovik.Account.SyncKey.deposit]);

            // The third slot opens at level 20: the Bowman's 12 is refused with the code's message.
            screen = game.Type("click " + skill + "/slotRoot/slot2/checkBox", "click " + skill + "/slotProp/btnUnlock OnClick_Unlock", "show");
            Assert.Contains("labMes  label \"The hero needs level 20\"", screen);
        }

        [Fact]
        public void BrowseHeroes()
        {
            game.EnterManor("device-lord", "Lord");
            string screen = game.Type("button openWindow winHeroList", "show");
            Assert.Contains("winHeroList/rootHeroList/item00000/labHeroName  label \"[00a0ff]Bowman[ffffff]\"", screen);
            Assert.Contains("winHeroList/rootHeroList/item00002/labHeroName  label \"[00ffa0]Guard[ffffff]\"", screen);
            Assert.Contains("winHeroList/rootHeroList/item00004/labHeroName  label \"[00ffa0]Scholar[ffffff]\"", screen);
            // 5 heroes of 6 places; the summon test reaches the limit from here.
            Assert.Contains("winHeroList/labHeroNum  label \"5/6\"", screen);
            // Sorted by quality and level: the Bowman first, the Guard (level 3) after the Scholar (level 4).
            float[] x = Array.ConvertAll(new[] { "00000", "00004", "00002" }, n => Host.Find("UI Root (2D)/winHeroList/winHeroList/rootHeroList/item" + n).transform.localPosition.x);
            Assert.True(x[0] < x[1] && x[1] < x[2]);
            screen = game.Type("click UI Root (2D)/winHeroList/winHeroList/rootHeroList/item00000", "show");
            Assert.Contains("winHeroMain/winHeroInfo/labHeroLv  label \"12\"", screen);
            // The affairs his row of the affair hero table brings.
            Assert.Contains("winHeroInfo/affairRoot/strength  label \"Patrol\"", screen);
            Assert.Contains("winHeroInfo/affairRoot/command  label \"Tax audit\"", screen);
            // His relation with the Rider, whom the lord lacks.
            const string relation = "winHeroMain/winRelation/grid/item00000/";
            screen = game.Type("click UI Root (2D)/winHeroMain/chkHeroEquip", "show");
            Assert.Contains(relation + "labTitle  label \"Riders together\"", screen);
            Assert.Contains(relation + "labRule  label \"Both in your service\"", screen);
            Assert.Contains(relation + "labBuff0  label \"Attack +10\"", screen);
            Assert.Contains(relation + "labActive  label \"Not active\"", screen);
            Assert.Contains(relation + "grid/item00001/labHeroName  label \"[00ffa0]Rider[ffffff]\"", screen);
            // The equip tab replaces the hero info panel, so its rows are gone.
            Assert.DoesNotContain("winHeroInfo", screen);
        }
    }
}
