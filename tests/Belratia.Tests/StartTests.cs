using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Belratia.Tests
{
    /// <summary>
    /// The start as the Player joins it (see Game).
    /// </summary>
    [Collection("Tables")]
    public class StartTests : IDisposable
    {
        readonly Game game = new Game();

        public void Dispose()
        {
            game.Dispose();
        }

        [Fact]
        public void TheSeededLordContinuesIntoTheManor()
        {
            game.EnterManor("device-lord", "Lord");
            // The seeded lord's money shows as 1000 in the main window.
            Assert.Equal("1000", game.Label("UI Root (2D)/winMain/moneyLabel"));
            Assert.Equal((int)elnovik.GameState.Type.manor, game.server.FindAccount(1).gameState);
        }

        [Fact]
        public void ANewDeviceGetsANewAccountAndChoosesItsRole()
        {
            game.Launch("device-new", "Start");
            game.Type("click UI Root (2D)/mesBtnStart");
            // The role selection is a separate level, so the test waits for it to load.
            game.Until(() => Application.loadedLevelName == "RoleSelect");
            Assert.Equal("RoleSelect", Application.loadedLevelName);
            // The new device gets exactly one account, not one per attempt.
            Assert.Single(game.server.Accounts, a => a.device == "device-new");
        }
    }
}
