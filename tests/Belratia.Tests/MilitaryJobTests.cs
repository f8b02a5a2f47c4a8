using System;
using UnityEngine;
using Xunit;

namespace Belratia.Tests
{
    /// <summary>
    /// The military jobs (28-32) as the Player joins them, from the seeded lord's manor.
    /// </summary>
    [Collection("Tables")]
    public class MilitaryJobTests : IDisposable
    {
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
            Assert.Contains("winMission(Clone)/targetGrid/item00000/label  label \":500/500\"", screen);
            Assert.Contains("winMission(Clone)/labButton  label \"Claim\"", screen);
            screen = game.Type("click Client/UI/panelRoot_2nd/winMission(Clone)/bgButton OnClick_Operate", "wait 2", "show");
            Assert.Contains("winMissionChat(Clone)/labChat  label \"Wood is stored. Now raise an army.\"", screen);
            game.Type("click Client/UI/panelRoot_2nd/winMissionChat(Clone)", "wait 1");
            Assert.Equal("Raise an army", game.Label("UI Root (2D)/winMain/missionGrid/item00001/labMissionName"));
            Assert.Equal("170/500", game.Label("UI Root (2D)/winMain/labPlayerCurExp"));
            Assert.Equal(1, game.server.FindAccount(1).missions["Mission_2"][0]);
        }

        const string Garrison = "Client/UI/panelRoot_2nd/garrisonRoot(Clone)/garrisonWindow/";

        /// <summary>
        /// From the manor to the first stage of the border's first group, whose garrison window opens.
        /// </summary>
        string OpenFirstStage()
        {
            game.EnterManor("device-lord", "Lord");
            game.Type("button GoToLevel");
            game.Until(() => Application.loadedLevelName == "Level" && game.Label("Level_0(Clone)/group1/groupState/labName") == "The pass");
            return game.Type("click Level_0(Clone)/group1", "wait 1", "click UI Root (2D)/winLevelGp/levelGrid/item00000", "wait 1", "show");
        }

        [Fact]
        public void AHeroPlacedInTheGarrisonIsStoredWithTheSoldiersTheAccountHas()
        {
            Assert.Contains(Garrison + "buttonSubmit  button (disabled)", OpenFirstStage());
            string screen = game.Type("click " + Garrison + "heroGroup0", "wait 1",
                "click Client/UI/panelRoot_2nd/garrisonRoot(Clone)/heroListgrid/prefabItem(Clone)#2", "wait 1", "show");
            Assert.Contains(Garrison + "heroGroup0/labName  label \"[00ffa0]The Lord[ffffff]\"", screen);
            Assert.Contains(Garrison + "challengeWindow/hero0/labHeroName  label \"Commander:[00ffa0]The Lord[ffffff]\"", screen);
            Assert.Contains(Garrison + "buttonSubmit  button (enabled)", screen);
            GameServer.StoredGarrison stored = game.server.FindAccount(1).garrisons[0];
            Assert.Equal("Hero_Lord", stored.heroes[0]);
            Assert.Equal(50, stored.soldiers[0]);
        }
    }
}
