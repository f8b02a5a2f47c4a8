using System;
using System.Collections.Generic;
using elnovik;
using Xunit;

namespace Belratia.Tests
{
    /// <summary>
    /// The manor's jobs (6 to 12) as the Player joins them, on the seeded lord's manor: a Center, a Farm, a
    /// Kitchen with bread to collect, a Castle, a Farm under construction, an Orchard beside the first Farm, two empty plots.
    /// </summary>
    [Collection("Tables")]
    public class ManorJobTests : IDisposable
    {
        readonly Game game = new Game();

        public ManorJobTests()
        {
            game.EnterManor("device-lord", "Lord");
        }

        public void Dispose()
        {
            game.Dispose();
        }

        Dictionary<byte, object> Stored(int position)
        {
            return game.server.FindAccount(1).buildings[position];
        }

        object Stored(Account.SyncKey key)
        {
            return game.server.FindAccount(1)[key];
        }

        [Fact]
        public void Job7_BuildOnAnEmptyPlot()
        {
            string screen = game.Type("click space(Clone)#1", "click UI Root (2D)/winBuild/rootBuildButton/item00002", "show");
            Assert.Contains("winBuild/labPrompt  label \"Not enough money\"", screen);
            Assert.DoesNotContain("winBuild/btBuild", screen);

            screen = game.Type("click UI Root (2D)/winBuild/rootBuildButton/item00000", "click UI Root (2D)/winBuild/btBuild OnClick_Build", "wait 1", "show");
            Assert.Equal("Farm_1", Stored(6)[2]);
            Assert.Equal((int)Building.State.BUILD, Stored(6)[3]);
            Assert.Contains("winMain/moneyLabel  label \"900\"", screen);
            Assert.Contains("winMain/woodLabel  label \"450\"", screen);
            Assert.Contains("uiBuildingState(Clone)#7/labTime  label \"0:0:5", screen);
            Assert.Contains("Farm_1(Clone)#2", screen);
        }
    }
}
