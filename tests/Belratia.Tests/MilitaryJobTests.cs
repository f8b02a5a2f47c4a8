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
    }
}
