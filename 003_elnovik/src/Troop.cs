using System;
using System.Collections.Generic;
using elnovik.excel;

namespace elnovik
{
    /// <summary>
    /// A garrison taken into a battle. It holds one group per garrison slot and the per-bout
    /// state of its side (stake, operate grade, morale). A troop may also be built without a battle
    /// to estimate what a garrison needs for a stage.
    /// </summary>
    public class Troop : IDisposable
    {
        #region Key
        /// <summary>The battle (null for an estimate outside a battle)</summary>
        public Battle battle { get; private set; }
        /// <summary>驻军</summary>
        public Garrison garrison { get; private set; }
        /// <summary>账号</summary>
        public Account account
        {
            get { return garrison.owner; }
        }
        /// <summary>
        /// The other troop of the battle; null without a battle.
        /// </summary>
        public Troop opponent
        {
            get
            {
                if (battle == null)
                    return null;
                return battle.troopA == this ? battle.troopB : battle.troopA;
            }
        }
        #endregion

        #region Groups
        /// <summary>
        /// One group per garrison slot, Garrison.maxHeroNum in all; a slot without a hero keeps a
        /// group whose hero is null.
        /// </summary>
        public Group[] groups { get; private set; }

        /// <summary>有英雄的部队组</summary>
        public IEnumerable<Group> validGroups
        {
            get
            {
                foreach (Group group in groups)
                    if (group.hero != null)
                        yield return group;
            }
        }

        /// <summary>未阵亡的部队组</summary>
        public IEnumerable<Group> aliveGroups
        {
            get
            {
                foreach (Group group in validGroups)
                    if (!group.isDead)
                        yield return group;
            }
        }

        /// <summary>主将所在的部队组</summary>
        public Group leaderGroup
        {
            get { return groups[garrison.masterPos]; }
        }
        #endregion

        #region Bout state
        /// <summary>本回合的出牌</summary>
        public Stake.Type stake;
        /// <summary>本回合的操作评价</summary>
        public OperateGrade operateGrade;
        /// <summary>Morale, as the server sends it</summary>
        public float morale;
        /// <summary>期望出牌时间</summary>
        public float desireStakeTime;
        /// <summary>已准备</summary>
        public bool ready;
        /// <summary>将战胜利</summary>
        public bool winChallenge;
        /// <summary>兵战胜利</summary>
        public bool winMelee;
        #endregion

        #region Soldier
        /// <summary>The soldiers left in the groups with a hero</summary>
        public float soldier
        {
            get
            {
                float total = 0;
                foreach (Group group in validGroups)
                    total += group.soldier;
                return total;
            }
        }

        /// <summary>The soldiers the groups with a hero took into the battle</summary>
        public float soldierMax
        {
            get
            {
                float total = 0;
                foreach (Group group in validGroups)
                    total += group.soldierMax;
                return total;
            }
        }
        #endregion

        /// <summary>
        /// Builds a group for each garrison slot through NewGroup and binds each hero to its group,
        /// so its battle relations count. Then the groups are filled in slot order up to what each
        /// hero leads ((int)soldierLead, the count the garrison window gives a placed hero) with
        /// the garrison's free soldiers, as far as they go.
        /// </summary>
        public Troop(Battle _battle, Garrison _garrison)
        {
            battle = _battle;
            garrison = _garrison;

            groups = new Group[Garrison.maxHeroNum];
            for (int i = 0; i < Garrison.maxHeroNum; i++)
                groups[i] = NewGroup(i);

            foreach (Group group in validGroups)
            {
                group.hero.troopGroup = group;
                group.hero.effectSet.Refresh();
            }

            long free = garrison.freeSoldier;
            foreach (Group group in validGroups)
            {
                long lack = (long)(int)group.hero.soldierLead - (long)group.soldierMax;
                if (lack > 0 && free > 0)
                {
                    long take = System.Math.Min(lack, free);
                    group.soldierMax += take;
                    free -= take;
                }
                group.soldier = group.soldierMax;
                group.life = group.soldier;
            }
        }

        /// <summary>
        /// Creates the group of one slot; a subclass returns its own group type here.
        /// </summary>
        protected virtual Group NewGroup(int index)
        {
            return new Group(this, index);
        }

        /// <summary>
        /// A battle relation holds when the relation's heroes are all in this troop's garrison.
        /// </summary>
        public bool CheckRelation(HeroRelation record)
        {
            return garrison.CheckRelation(record);
        }

        #region Bout
        /// <summary>
        /// A new part of the battle (challenge or melee) begins: skills are ready, buffs are gone,
        /// the bout's stake is cleared, and each group's life starts again from what this part of
        /// the battle fights with: the hero's life in a challenge, the soldiers left in a melee.
        /// </summary>
        public void OnBoutReset()
        {
            bool melee = battle != null && battle.mode == Battle.Mode.melee;
            foreach (Group group in validGroups)
            {
                foreach (Skill skill in group.hero.skillTree.skills)
                    skill.Reset();
                group.hero.buffSet.Clear();
                group.ResetLife(melee);
            }
            ResetChallengeBout();
        }

        /// <summary>
        /// One bout has passed: each hero's skills cool down by a bout and its buffs run down by
        /// one.
        /// </summary>
        public void OnBoutTick()
        {
            foreach (Group group in validGroups)
            {
                foreach (Skill skill in group.hero.skillTree.skills)
                    skill.Tick();
                group.hero.buffSet.Tick();
            }
        }

        /// <summary>
        /// A new challenge bout: the stake and grade of the last bout no longer hold.
        /// </summary>
        public void ResetChallengeBout()
        {
            stake = Stake.Type.none;
            operateGrade = OperateGrade.none;
        }
        #endregion

        #region Require
        /// <summary>
        /// The soldiers the groups with a hero take into the battle. Build the troop on a
        /// garrison with enough free soldiers to learn the full need. The stage does not change it:
        /// no rule in the code makes the need depend on the stage.
        /// </summary>
        public int CalcSoldierRequire(Stage stage)
        {
            return (int)soldierMax;
        }

        /// <summary>
        /// The food needed. No table, parameter or caller gives the food a stage costs a troop, so this
        /// returns 0 (no food needed) until that rule is known.
        /// </summary>
        public int CalcFoodRequire(Stage stage)
        {
            return 0;
        }
        #endregion

        /// <summary>
        /// Unbinds the heroes from their groups and takes off the buffs of the battle. A hero
        /// bound to another troop's group since is left alone.
        /// </summary>
        public void Dispose()
        {
            foreach (Group group in validGroups)
            {
                if (group.hero.troopGroup != group)
                    continue;
                group.hero.troopGroup = null;
                group.hero.buffSet.Clear();
                group.hero.effectSet.Refresh();
            }
        }

        /// <summary>
        /// One garrison slot in the battle, its hero and its soldiers.
        /// </summary>
        public class Group
        {
            /// <summary>所属部队</summary>
            public Troop owner { get; private set; }
            /// <summary>The slot in the troop (0 .. Garrison.maxHeroNum-1)</summary>
            public int index { get; private set; }
            /// <summary>
            /// The key of the group in the battle's bout and life data, troop A's groups
            /// first: 0..5 for troop A, 6..11 for troop B.
            /// </summary>
            public int globalIndex
            {
                get
                {
                    if (owner.battle != null && owner.battle.troopB == owner)
                        return Garrison.maxHeroNum + index;
                    return index;
                }
            }
            /// <summary>The hero (null for an empty slot)</summary>
            public Hero hero { get; private set; }
            /// <summary>出战士兵</summary>
            public float soldierMax { get; internal set; }
            /// <summary>剩余士兵</summary>
            public float soldier { get; internal set; }

            private bool meleeLife = false;
            private float _life;
            /// <summary>
            /// The life: what the bouts take from the group, the hero's life in a challenge and its
            /// soldiers in a melee, so in a melee setting it also sets soldier.
            /// </summary>
            public float life
            {
                get { return _life; }
                set
                {
                    _life = value;
                    if (meleeLife)
                        soldier = value;
                }
            }

            /// <summary>
            /// Life as a share of its full value (soldierMax in a melee, the hero's lifeMax in a
            /// challenge); 0 when the full value is 0.
            /// </summary>
            public float lifeRatio
            {
                get
                {
                    float max = meleeLife ? soldierMax : hero.lifeMax;
                    return max > 0 ? life / max : 0;
                }
            }

            /// <summary>阵亡</summary>
            public bool isDead
            {
                get { return life <= 0; }
            }

            /// <summary>
            /// Takes the hero and the soldiers of the garrison slot at index.
            /// </summary>
            public Group(Troop _owner, int _index)
            {
                owner = _owner;
                index = _index;
                Garrison.Group slot = owner.garrison.groups[index];
                hero = slot.hero;
                soldierMax = hero != null ? slot.soldier : 0;
                soldier = soldierMax;
                _life = soldier;
            }

            internal void ResetLife(bool melee)
            {
                meleeLife = melee;
                _life = melee ? soldier : hero.life;
            }

            /// <summary>
            /// The opponent's group this one fights in a melee: the alive group in the same slot,
            /// else the opponent's first alive one; null when it has none. (The code states no
            /// rule for this choice; the server picks the real targets of each bout.)
            /// </summary>
            public Group FindMeleeTarget()
            {
                Troop opponent = owner.opponent;
                if (opponent == null)
                    return null;
                Group facing = opponent.groups[index];
                if (facing.hero != null && !facing.isDead)
                    return facing;
                foreach (Group group in opponent.aliveGroups)
                    return group;
                return null;
            }
        }
    }
}
