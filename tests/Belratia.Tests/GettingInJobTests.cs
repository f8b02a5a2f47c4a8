using System;
using UnityEngine;
using Xunit;

namespace Belratia.Tests
{
    /// <summary>
    /// The jobs of getting in (1 to 5), each from the start as the Player joins it (see Game).
    /// </summary>
    [Collection("Tables")]
    public class GettingInJobTests : IDisposable
    {
        readonly Game game = new Game();

        public void Dispose()
        {
            Application.hasQuit = false;
            game.Dispose();
        }

        [Fact]
        public void Job3_ANewPlayerTakesTheLeadingHeroAndGoesToSchool()
        {
            game.Launch("device-new", "Start");
            game.Type("click UI Root (2D)/mesBtnStart");
            game.Until(() => Host.Find("UI Root (2D)/objSceneResouce/btnStart") != null);
            game.Type("key Escape");
            Assert.True(Application.hasQuit);
            Application.hasQuit = false;

            string screen = game.Type("click UI Root (2D)/objSceneResouce/btnStart", "show");
            Assert.Contains("btnStart  button OnClick_Start (disabled)", screen);
            game.Until(() => Application.loadedLevelName == "Newbie");
            Assert.Equal("Newbie", Application.loadedLevelName);
            GameServer.StoredAccount account = game.server.FindAccount(2);
            Assert.Equal("Hero_LvZiLing", account[elnovik.Account.SyncKey.leadingRole]);
            Assert.Equal(1, account[elnovik.Account.SyncKey.heroNum]);
            Assert.Equal("Hero_LvZiLing", AccountSet.Instance.self.leadingRole);
            Assert.NotNull(AccountSet.Instance.self.FindHero("Hero_LvZiLing"));
        }
    }
}
