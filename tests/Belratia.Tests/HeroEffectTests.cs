using System.Linq;
using cslib;
using elnovik.excel;
using elnovik.xml;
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
        /// <summary>
        /// The rows a hero reads, loaded from tab-separated text as the client loads its sheets.
        /// </summary>
        class Tables : _ExcelSet
        {
            public Tables()
            {
                // faction .. quality (level 11); strength .. defense (strength 50, life 100);
                // lifeParam .. starParamAdvance (1 and 1); soldierID; weapon .. exchangeItemNum.
                hero = Load(new Excel<Hero>(), "Guan" + "\t\t\t\t\t\t\t\t11\t\t\t\t" + "\t50\t\t\t\t100\t\t\t\t"
                    + "\t1\t\t\t\t\t1" + "\tSpear" + new string('\t', 13));
                soldier = Load(new SoldierTable(), "Spear" + new string('\t', 13));
                skill = Load(new Excel<Skill>(), "Strike" + new string('\t', 35), "Guard" + new string('\t', 35));
                equipTree = Load(new Excel<EquipTree>(), Tree("TouKui_TongYong", 1), Tree("KaiJia_TongYong", 2),
                    Tree("YinXin_TongYong", 3), Tree("BingShu_TongYong", 4));
                equipData = Load(new Excel<EquipData>(), "Plain" + new string('\t', 15));
                heroRelation = new HeroRelationTable();
                heroStarEffect = Load(new Excel<HeroStarEffect>(), "2\t2\t\t");
                // Level curve p = {1, 2, 50, 1}: level 11 gives (11-1)^2/50 + 1 = 3. Life is cultivated
                // by 1; the other cultivate rows are 0.
                calcParam = Load(new Excel<CalcParam>(), "LevelEffect\t1\t2\t50\t1\t\t\t", "LifeCultivate\t1\t\t\t\t\t\t",
                    "SoldierLeadCultivate" + new string('\t', 7), "StuntCultivate" + new string('\t', 7),
                    "AttackCultivate" + new string('\t', 7), "DefenseCultivate" + new string('\t', 7));
                // icon, then strength: +20 and x2.
                buff = Load(new Excel<Buff>(), "Might\t\t+20" + new string('\t', 10), "Rage\t\tx2" + new string('\t', 10));
            }

            static string Tree(string id, int type)
            {
                return id + "\t" + type + string.Concat(Enumerable.Repeat("\tPlain", 14));
            }
        }

        /// <summary>
        /// The configs a hero reads, each loaded from its xml text.
        /// </summary>
        class Configs : _XmlSet
        {
            public Configs()
            {
                string bout = Values("1", "readyTime", "rushTime", "retreatTime", "manaTime", "damageTime", "endingTime");
                battleParam = new BattleParam();
                battleParam.loadData("<battle><global>" + Values("False", "useMonsterAI", "defaultUseAI")
                    + "<defaultAttackSkill value='Strike'/><defaultDefenseSkill value='Guard'/></global>"
                    + "<stage>" + Values("", "newbie01", "newbie02", "newbie03", "randomWar") + "</stage>"
                    + "<stakeGrade>" + Values("1", "attackTimeMin", "attackTimeMax", "perfectRange", "greatRange") + "</stakeGrade>"
                    + "<chat>" + Values("1", "time", "chooseTime") + "</chat>"
                    + "<challenge>" + bout + Values("1", "stakeTime") + "</challenge>"
                    + "<challenge_auto>" + bout + Values("1", "stakeTime") + "</challenge_auto>"
                    + "<melee>" + bout + Values("1", "gongjianTime", "qixieTime", "daoshiTime", "gejiTime") + "</melee></battle>");
                equipParam = new EquipParam();
                equipParam.loadData("<equip><global upgradeLevel='1'/></equip>");
                skillParam = new SkillParam();
                skillParam.loadData("<skill><innate><wakeStar value='3'/></innate>"
                    + "<cost><learn pack=''/><forget pack=''/><forgetVip pack=''/></cost>"
                    + string.Concat(Enumerable.Range(0, 3).Select(i => "<slot" + i + " level='1' pack='' chance='1'/>")) + "</skill>");
            }

            static string Values(string value, params string[] names)
            {
                return string.Concat(names.Select(n => "<" + n + " value='" + value + "'/>"));
            }
        }

        static T Load<T>(T table, params string[] rows) where T : ExcelLoader
        {
            string header = "id" + string.Concat(Enumerable.Repeat("\tcolumn", rows[0].Split('\t').Length - 1));
            Assert.True(table.SetData(header + "\n" + string.Join("\n", rows) + "\n"));
            return table;
        }

        static elnovik.Hero NewHero()
        {
            new Tables();
            new Configs();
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
