using System;
using UnityEngine;
using Xunit;

namespace Belratia.Tests
{
    /// <summary>
    /// The system jobs from the Player's typed lines.
    /// </summary>
    [Collection("Tables")]
    public class SystemJobTests : IDisposable
    {
        readonly Game game = new Game();

        public void Dispose()
        {
            game.Dispose();
        }

        [Fact]
        public void NoticesAreDownloadedAndScrollingNoticesShowByType()
        {
            game.EnterManor("device-lord", "Lord");
            // Checking the second notice shows its content, while the first row keeps its own
            // title.
            string screen = game.Type("button openWindow winNotice", "click Client/UI/panelRoot_2nd/winNotice(Clone)/gridNotice/item00001/uiCheck", "wait 2", "show");

            Assert.Contains("winNotice(Clone)/gridNotice/item00000/labTitle  label \"Welcome\"", screen);
            Assert.Contains("winNotice(Clone)/lbContent  label \"The servers rest on Sunday morning for one hour.\"", screen);
            Assert.Contains("Client/UI/winScrollSystemNotice/lbMsg  label \"Welcome to the spring season.\"", screen);
            Assert.Contains("Client/UI/winScrollNotice/lbMsg  label \"Lord has recruited [00ffa0]The Lord[ffffff].\"", screen);
        }

        [Fact]
        public void OptionsKeepTheMuteAndHideTheBuildingHuds()
        {
            game.EnterManor("device-lord", "Lord");
            Assert.Contains("objBase/labName  label \"City hall\"", game.Type("show"));
            // Both options are switched in one call and read with a single show.
            string screen = game.Type("click UI Root (2D)/winMain/winOption/winGcRoot/btnMute",
                "click UI Root (2D)/winMain/winOption/winGcRoot/chkBuildingState", "show");

            Assert.Contains("winGcRoot/btnMute  checkbox checked", screen);
            // The mute setting is kept in PlayerPrefs as 1.
            Assert.Equal(1, PlayerPrefs.GetInt("mute"));
            // Hiding the building state removes the name labels over buildings.
            Assert.DoesNotContain("objBase/labName", screen);
        }

        [Fact]
        public void TheTutorialStepBroughtBackAtLoginShowsItsGuideAndTheNextStepIsRecorded()
        {
            // The pupil's main tutorial stands at the hero advance step (tutorial(18) at login): the hero opens on its advance window.
            game.EnterManor("device-pupil", "Pupil");
            const string advance = "UI Root (2D)/winHeroMain/winHeroInfo/winAdvance";
            string screen = game.Type("button openWindow winHeroList", "click UI Root (2D)/winHeroList/winHeroList/rootHeroList/item00000", "wait 1", "show");
            Assert.Contains(advance + "  window Opened", screen);
            // The hero holds 12 parts against the 10 the advance needs.
            Assert.Contains(advance + "/lbHeroPartNum  label \"12/10\"", screen);

            game.Type("click " + advance + "/btnCall OnClick_Advance");
            // The advance records the next main tutorial step on the server.
            game.Until(() => game.server.FindAccount(100).tutorials["tutorial_main"] == 3);
            Assert.Contains(advance + "/Title_Cur  label \"Ranger II\"", game.Type("show"));
            Assert.Equal(3, game.server.FindAccount(100).tutorials["tutorial_main"]);
            // The client's tutorial key agrees with the server's.
            Assert.Equal(3, TutorialLib.instance.tutorKey(TutorialLib.Type.Main));
        }

        [Fact]
        public void HelpJumpsToTheStoreAndKeepsTheLevelGate()
        {
            const string Behaviors = "UI Root (2D)/winBehavior(Clone)/grid/";
            game.EnterManor("device-lord", "Lord");
            game.Type("button openWindow winBehavior");
            game.Until(() => game.Label(Behaviors + "item00001/lbTitle") != null);
            // All the shows go into one result, so each assertion below can match any of them.
            string gated = game.Type("show", "click " + Behaviors + "item00001/btDoit Get", "show", "click Client/UI/winHelp/btGo Goto", "show");
            // The merchant's behaviour: its title, its help and its level gate are the merchant's.
            Assert.Contains(Behaviors + "item00001/lbTitle  label \"Trade with the merchant[ff0000](Level 10)\"", gated);
            Assert.Contains("Client/UI/winHelp/lbContent  label \"Trade with the merchant when he comes by\"", gated);
            Assert.Contains("label \"Reach level 10 first\"", gated);
            // The second behaviour is gated at level 10, so Goto opens no store.
            Assert.DoesNotContain("winStore(Clone)  window Opened", gated);

            // The third behaviour has no level gate, so Goto opens the store.
            string screen = game.Type("click " + Behaviors + "item00002/btDoit Get", "show", "click Client/UI/winHelp/btGo Goto", "show");
            Assert.Contains("Client/UI/winHelp/lbContent  label \"Tokens are sold in the store\"", screen);
            Assert.Contains("winStore(Clone)  window Opened", screen);
        }

        [Fact]
        public void TheServersPromptAndTheLeadingRolesMakeUpShowOnce()
        {
            // The heir's gift mail claimed: feedback(34) shows its text key with the mail's count.
            const string Mail = "Client/UI/panelRoot_2nd/winMail(Clone)/", Chat = "Client/UI/panelRoot_2nd/winMissionChat(Clone)";
            game.EnterManor("device-heir", "Heir");
            game.Type("button openWindow winMail", "wait 1", "click " + Mail + "tab_system", "wait 1",
                "click " + Mail + "page_system/elementGrid/item00000/btnReceive OnClickButton");
            // The prompt arrives after the claim, so the test waits for its text.
            game.Until(() => game.Label("Client/UI/winMes_Top/labMes") == "You received 2 items");
            Assert.Contains("winMes_Top/labMes  label \"You received 2 items\"", game.Type("show"));

            // The leading role raised a star: makeUp(56) names the made-up hero, who speaks; the money paid shows as a HUD text.
            string screen = game.Type("button openWindow winHeroList", "click UI Root (2D)/winHeroList/winHeroList/rootHeroList/item00001",
                "click UI Root (2D)/winHeroMain/winHeroInfo/btTransmit OnClick_OpenAdvanceWin", "show",
                "click UI Root (2D)/winHeroMain/winHeroInfo/winAdvance/btnCall OnClick_Advance");
            // This show comes before the advance click in the same call, so it reads the 10/10
            // parts before they are spent.
            Assert.Contains("winAdvance/lbHeroPartNum  label \"10/10\"", screen);
            game.Until(() => game.Label(Chat + "/labChat") == "My new armour fits. On to battle!");
            screen = game.Type("show");
            Assert.Contains(Chat + "/labHeroName  label \"[00ffa0]Young Lord in armour[ffffff]\"", screen);
            // The money paid for the advance shows as a gold icon on the HUD.
            Assert.Contains("Client/UI/bdMesHud/icoMes  sprite IcoGold", screen);
            // The advance done, the leading role's main skill is told.
            game.Until(() => game.Label("Client/UI/panelRoot_1st/winMessageBox(Clone)/lbMes") == "Main skill: Banner");
            Assert.Equal("Main skill: Banner", game.Label("Client/UI/panelRoot_1st/winMessageBox(Clone)/lbMes"));
            // The leading role's star grade on the server is now 1.
            Assert.Equal(1, game.server.FindAccount(101).heroes["Hero_LvZiLing"][(byte)elnovik.Hero.SyncKey.starGrade]);
        }
    }
}
