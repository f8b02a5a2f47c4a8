using System.Collections.Generic;
using cslib;
using elnovik;
using elnovik.excel;
using Xunit;

namespace Belratia.Tests
{
    /// <summary>
    /// The rules of 003 that the battle and the account windows rest on: soldier type against
    /// soldier type, the soldiers a garrison takes into a battle, the life a bout takes, and the
    /// account's limits and costs read from the tables; and the side a hero's stake marker shows.
    /// </summary>
    [Collection("Tables")]
    public class BattleAndAccountRuleTests
    {
        class Tables : HeroTables
        {
            public Tables()
            {
                // Each hero leads as many soldiers as its level: Guan 11, Zhang 31, Ma 3.
                hero = Load(new Excel<elnovik.excel.Hero>(), HeroRow("Guan", 11, "Spear"), HeroRow("Zhang", 31, "Bow"),
                    HeroRow("Ma", 3, "Spear"));
                // Spear is a sword soldier (type 0), Bow an arrow soldier (type 1).
                soldier = Load(new SoldierTable(), "Spear" + new string('\t', 13), "Bow\t\t\t\t1" + new string('\t', 9));
                // Row of the attacker's type, a value per target type.
                soldierImpact = Load(new Excel<SoldierImpact>(), "0\t\t1\t3\t1\t1\t1", "1\t\t2\t1\t1\t1\t1");
                // The hero cell of ranks 1 and 3.
                centerData = Load(new Excel<CenterData>(), "1" + new string('\t', 11) + "3\t\t", "3" + new string('\t', 11) + "5\t\t");
                slotMachineCount = Load(new Excel<SlotMachineCount>(), "1\t1", "7\t3", "3\t2");
                pvpCount = Load(new Excel<PVPCount>(), "a\t1\t5", "b\t10\t8");
                // money 100; heroExp 1; maxItems 1 of the leading role's material and 5 Iron.
                materialGroup = Load(new Excel<MaterialGroup>(), "Gold\t100" + new string('\t', 32),
                    "Study" + new string('\t', 6) + "1" + new string('\t', 27),
                    "Kit" + new string('\t', 13) + "1\t\t\tHero_Default\t1\t\tIron\t5\t" + new string('\t', 12));
                material = new Excel<elnovik.excel.Material>();
            }
        }

        /// <summary>
        /// An account as the client holds it; the server that answers its queries is not here.
        /// </summary>
        class Player : elnovik.Account
        {
            public Player() : base(1) { }

            protected override void Query(Dictionary<int, List<object>> dict) { }

            public void AddHero(string heroID) { _AddHero(new elnovik.Hero(this, heroID)); }

            public void SetMaterial(string materialID, int num) { _SetMaterial(materialID, num); }
        }

        /// <summary>
        /// A battle of one troop that goes through the challenge and the melee.
        /// </summary>
        class Fight : Battle
        {
            public Fight(Garrison garrison)
            {
                stateDriver.Set((int)State.Type.Challenge, new State());
                stateDriver.Set((int)State.Type.Melee, new State());
                troopA = new Troop(this, garrison);
            }
        }

        static Player NewPlayer()
        {
            new Tables();
            new HeroConfigs();
            var player = new Player();
            player.AddHero("Guan");
            player.AddHero("Zhang");
            player.AddHero("Ma");
            return player;
        }

        static Garrison NewGarrison(Player player, params (string hero, int soldier)[] slots)
        {
            var garrison = new Garrison(player, 1);
            for (int i = 0; i < slots.Length; i++)
            {
                garrison.groups[i].heroID = slots[i].hero;
                garrison.groups[i].soldier = slots[i].soldier;
            }
            return garrison;
        }

        [Fact]
        public void ImpactIsTheAttackersRowAtTheTargetsType()
        {
            var player = NewPlayer();
            Assert.Equal(2f, Battle.CalcImpact(player.FindHero("Zhang"), player.FindHero("Guan")));
            Assert.Equal(3f, Battle.CalcImpact(player.FindHero("Guan"), player.FindHero("Zhang")));
        }

        [Fact]
        public void HeroesAreToppedUpToTheirLeadInSlotOrder()
        {
            var player = NewPlayer();
            var garrison = NewGarrison(player, ("Zhang", 10), ("Guan", 5), ("Ma", 9));

            // As the garrison window asks: free soldiers without end give each hero its lead, or
            // the soldiers its slot holds when they are more.
            garrison.freeSoldier += int.MaxValue - garrison.soldier;
            using (var troop = new Troop(null, garrison))
                Assert.Equal(31 + 11 + 9, troop.CalcSoldierRequire(null));

            // 15 free soldiers go to the first slot that lacks them.
            garrison.freeSoldier = 15;
            using (var troop = new Troop(null, garrison))
            {
                Assert.Equal(25f, troop.groups[0].soldier);
                Assert.Equal(5f, troop.groups[1].soldier);
                Assert.Equal(25 + 5 + 9, troop.CalcSoldierRequire(null));
            }
        }

        [Fact]
        public void AMeleeBoutTakesTheSoldiersAndADuelTheHerosLife()
        {
            var player = NewPlayer();
            using (var battle = new Fight(NewGarrison(player, ("Zhang", 10))))
            {
                Troop.Group group = battle.troopA.groups[0];
                battle.ChangeState(Battle.State.Type.Challenge);
                battle.Update(0);
                battle.troopA.OnBoutReset();
                Assert.Equal(group.hero.life, group.life);
                group.life = 1;
                Assert.Equal(10f, group.soldier);

                battle.ChangeState(Battle.State.Type.Melee);
                battle.Update(0);
                battle.troopA.OnBoutReset();
                Assert.Equal(10f, group.life);
                group.life = 4;
                Assert.Equal(4f, battle.troopA.soldier);
                Assert.Equal(0.4f, group.lifeRatio);
                battle.troopA.OnBoutReset();
                Assert.Equal(4f, group.life);
            }
        }

        [Fact]
        public void LimitsComeFromTheRowOfTheRankTheLevelOrTheLoginDays()
        {
            var player = NewPlayer();
            player.rank = 3;
            player.buyHeroLimitNum = 2;
            Assert.Equal(7, player.HeroNumLimit);

            // The largest threshold not above the days, whatever the row order; none below the first.
            Assert.Equal(0, player.SlotMachineCount(0));
            Assert.Equal(2, player.SlotMachineCount(5));
            Assert.Equal(3, player.SlotMachineCount(30));

            // Below every row the first counts; above the last, the next is the current one.
            Assert.Equal("1,5", player.PVPCountLevelAndCount);
            player.level = 5;
            Assert.Equal("1,5", player.PVPCountLevelAndCount);
            Assert.Equal("10,8", player.PVPCountNextLevelAndCount);
            player.level = 12;
            Assert.Equal("10,8", player.PVPCountLevelAndCount);
            Assert.Equal("10,8", player.PVPCountNextLevelAndCount);
        }

        [Fact]
        public void APackIsHeldWhenItsResourcesAndCountedItemsAre()
        {
            var player = NewPlayer();
            player.money = 99;
            Assert.False(player.CheckPack("Gold"));
            player.money = 100;
            Assert.True(player.CheckPack("Gold"));

            // Hero experience is never held, whatever the account's own.
            player.exp = 5;
            Assert.False(player.CheckPack("Study"));

            // Only the first item counts, and its default hero material is the leading role.
            player.leadingRole = "Guan";
            Assert.False(player.CheckPack("Kit"));
            player.SetMaterial("Guan", 1);
            Assert.True(player.CheckPack("Kit"));
        }

        [Fact]
        public void TheStakeMarkerShowsItsSidesAttackOrDefenceIcon()
        {
            var prompt = new UnityEngine.GameObject("BlobShadow").AddComponent<HeroStakePrompt>();
            prompt.objLeft = new UnityEngine.GameObject("left");
            prompt.objRight = new UnityEngine.GameObject("right");
            UISprite left = prompt.objLeft.AddComponent<UISprite>(), right = prompt.objRight.AddComponent<UISprite>();
            prompt.Show(Stake.Type.right, true, 1);
            Assert.Equal("icoStake_Horizontal", right.spriteName);
            prompt.Show(Stake.Type.left, false, 1);
            Assert.Equal("icoStake_VerDefence", left.spriteName);
            Assert.False(prompt.objRight.activeSelf);
        }
    }
}
