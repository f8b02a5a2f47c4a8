using System.Linq;
using cslib;
using elnovik.excel;
using elnovik.xml;
using Xunit;

namespace Belratia.Tests
{
    /// <summary>
    /// The rows a hero reads, loaded from tab-separated text as the client loads its sheets. The
    /// tables and configs are process-wide (_ExcelSet.Instance, _XmlSet.Instance), so tests that
    /// set them share the "Tables" collection and do not run in parallel.
    /// </summary>
    class HeroTables : _ExcelSet
    {
        public HeroTables()
        {
            hero = Load(new Excel<Hero>(), HeroRow("Guan", 11, "Spear"));
            soldier = Load(new SoldierTable(), "Spear" + new string('\t', 13));
            skill = Load(new Excel<Skill>(), "Strike" + new string('\t', 35), "Guard" + new string('\t', 35));
            equipTree = Load(new Excel<EquipTree>(), Tree("TouKui_TongYong", 1), Tree("KaiJia_TongYong", 2),
                Tree("YinXin_TongYong", 3), Tree("BingShu_TongYong", 4));
            equipData = Load(new Excel<EquipData>(), "Plain" + new string('\t', 15));
            heroRelation = new HeroRelationTable();
            heroStarEffect = Load(new Excel<HeroStarEffect>(), "2\t2\t\t");
            // Level curve p = {1, 2, 50, 1}: level 11 gives (11-1)^2/50 + 1 = 3. Life is cultivated
            // by 1; the other cultivate rows are 0, so a hero leads as many soldiers as its level.
            calcParam = Load(new Excel<CalcParam>(), "LevelEffect\t1\t2\t50\t1\t\t\t", "LifeCultivate\t1\t\t\t\t\t\t",
                "SoldierLeadCultivate" + new string('\t', 7), "StuntCultivate" + new string('\t', 7),
                "AttackCultivate" + new string('\t', 7), "DefenseCultivate" + new string('\t', 7));
            // icon, then strength: +20 and x2.
            buff = Load(new Excel<Buff>(), "Might\t\t+20" + new string('\t', 10), "Rage\t\tx2" + new string('\t', 10));
        }

        /// <summary>
        /// faction .. quality (the level); strength .. defense (strength 50, life 100);
        /// lifeParam .. starParamAdvance (1 and 1); soldierID; weapon .. exchangeItemNum.
        /// </summary>
        public static string HeroRow(string id, int level, string soldierID)
        {
            return id + "\t\t\t\t\t\t\t\t" + level + "\t\t\t\t" + "\t50\t\t\t\t100\t\t\t\t"
                + "\t1\t\t\t\t\t1" + "\t" + soldierID + new string('\t', 13);
        }

        static string Tree(string id, int type)
        {
            return id + "\t" + type + string.Concat(Enumerable.Repeat("\tPlain", 14));
        }

        /// <summary>
        /// A header as wide as the first row, then the rows.
        /// </summary>
        public static T Load<T>(T table, params string[] rows) where T : ExcelLoader
        {
            string header = "id" + string.Concat(Enumerable.Repeat("\tcolumn", rows[0].Split('\t').Length - 1));
            Assert.True(table.SetData(header + "\n" + string.Join("\n", rows) + "\n"));
            return table;
        }
    }

    /// <summary>
    /// The configs a hero reads, each loaded from its xml text.
    /// </summary>
    class HeroConfigs : _XmlSet
    {
        public HeroConfigs()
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
}
