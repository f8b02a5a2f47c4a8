using System;
using UnityEngine;
using Xunit;

namespace Belratia.Tests
{
    /// <summary>
    /// The hero jobs (19 to 27) as the Player joins them (see Game), from the seeded lord's manor.
    /// </summary>
    [Collection("Tables")]
    public class HeroesJobTests : IDisposable
    {
        readonly Game game = new Game();

        public void Dispose()
        {
            game.Dispose();
        }

        [Fact]
        public void BrowseHeroes()
        {
            game.EnterManor("device-lord", "Lord");
            string screen = game.Type("button openWindow winHeroList", "show");
            Assert.Contains("winHeroList/rootHeroList/item00000/labHeroName  label \"[00a0ff]Bowman[ffffff]\"", screen);
            Assert.Contains("winHeroList/rootHeroList/item00002/labHeroName  label \"[00ffa0]Scholar[ffffff]\"", screen);
            Assert.Contains("winHeroList/labHeroNum  label \"3/5\"", screen);
            screen = game.Type("click UI Root (2D)/winHeroList/winHeroList/rootHeroList/item00000", "click UI Root (2D)/winHeroMain/chkHeroEquip", "show");
            Assert.Contains("winHeroMain/winHeroInfo/labHeroLv  label \"12\"", screen);
            Assert.Contains("winHeroMain/winRelation/objEmpty  object", screen);
        }
    }
}
