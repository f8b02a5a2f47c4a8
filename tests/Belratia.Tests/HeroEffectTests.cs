using Xunit;

namespace Belratia.Tests
{
    /// <summary>
    /// A hero's statistics as Hero.EffectSet derives them from its table rows and its buffs. The
    /// tables and configs are process-wide (_ExcelSet.Instance, _XmlSet.Instance), so tests that
    /// set them share this collection and do not run in parallel.
    /// </summary>
    [Collection("Tables")]
    public class HeroEffectTests
    {
        static elnovik.Hero NewHero()
        {
            new HeroTables();
            new HeroConfigs();
            return new elnovik.Hero(null, "Guan");
        }

        [Fact]
        public void StatsFollowTheStarRatioAndTheLevelCurve()
        {
            var hero = NewHero();
            Assert.Equal(50f, hero.strength);
            Assert.Equal(261f, hero.lifeMax);   // 100 + 50 * (1 + 1*0) * 3 * 1 + 11
            Assert.Equal(hero.lifeMax, hero.life);

            hero.starGrade = 2;
            Assert.Equal(100f, hero.strength);  // 50 * 2
            Assert.Equal(1011f, hero.lifeMax);  // 100 + 100 * (1 + 1*2) * 3 * 1 + 11

            hero.level = 21;                    // (21-1)^2/50 + 1 = 9
            Assert.Equal(2821f, hero.lifeMax);  // 100 + 100 * 3 * 9 + 21
        }

        [Fact]
        public void BuffsAddBeforeTheyMultiplyAndStopCountingWhenGone()
        {
            var hero = NewHero();
            hero.starGrade = 2;
            hero.life = hero.lifeMax / 2;

            hero.buffSet.Add("Rage", 3);
            hero.buffSet.Add("Might", 1);
            Assert.Equal(240f, hero.strength);  // (100 + 20) * 2, though the factor came first
            Assert.Equal(100f, hero.baseStrength);
            Assert.Equal(2271f, hero.lifeMax);  // 100 + 240 * 3 * 3 + 11
            Assert.Equal(hero.lifeMax / 2, hero.life);

            hero.buffSet.Tick();
            Assert.Equal(200f, hero.strength);

            hero.buffSet.Clear();
            Assert.Equal(100f, hero.strength);
            Assert.Equal(1011f, hero.lifeMax);
        }
    }
}
