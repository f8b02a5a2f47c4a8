using elnovik.excel;
using System;
using System.Collections.Generic;

namespace belratia.client
{
    /// <summary>
    /// Base class for challenge playback steps. Its shortcuts reach the current BsChallenge bout,
    /// its life table and the battle UI.
    /// </summary>
    public class ChallengeStep : cslib.Step
    {
        public ChallengeStep() { }

        // 技能发动者
        protected ClientBattle.Bout.Unit hostUnit { get { return Challenge.Bout.Host; } }

        // 技能目标1
        protected ClientBattle.Bout.Unit targetUnit
        {
            get
            {
                return Challenge.Bout.FirstTarget != null ? Challenge.Bout.FirstTarget : null;
            }
        }

        // 一些常用的属性访问
        public GsBattle BattleState { get { return Client.instance.gsBattle; } }
        public ClientBattle Battle { get { return BattleState.battle; } }
        public BattleUI BattleUI { get { return BattleState.battleUI; } }
        public BsChallenge Challenge { get { return Battle.bsChallenge; } }
        public Stage StageInfo { get { return Challenge.stageInfo; } }
        public ClientBattle.Bout Bout { get { return Challenge.Bout; } }
        public Dictionary<int, float> Lives { get { return Challenge.lives; } }

        /// <summary>
        /// A skill's own animation wins. Otherwise, groups whose owner has operateGrade none
        /// animate only on a life drop, and the rest animate by the skill's eventLimit.
        /// </summary>
        protected void ShowAnimation(ClientBattle.Bout.Unit unit, float lifeDelayTime,
            float animationJumpTime)
        {
            if (unit.SkillShow != null && unit.SkillShow.animation != null)
            {
                unit.Group.PlayAni(unit.SkillShow.animation);
                unit.Group.PlayAniQueued("run");
                return;
            }

            if (unit.Group.owner.operateGrade == elnovik.OperateGrade.none)
            {
                if (unit.IsHost)
                {//攻击者
                    // Lives is keyed by globalIndex and must contain the target's key. The host
                    // attacks only if its first target's new life is below its current life.
                    if (Lives[unit.Owner.FirstTarget.Group.globalIndex] < unit.Owner.FirstTarget.Group.life)
                    {
                        unit.Group.PlayAni("attackA1", animationJumpTime);
                        unit.Group.PlayAniQueued("run");
                    }
                }
                else
                {//被攻击者
                    if (Lives[unit.Group.globalIndex] < unit.Group.life)
                    {
                        // The hit sound waits lifeDelayTime, while the animation uses
                        // animationJumpTime.
                        SfxLibrary.instance.PlaySound(SfxLibrary.instance.Query("sfxAttack_Hor"), lifeDelayTime);
                        unit.Group.PlayAni("hit", animationJumpTime);
                        unit.Group.PlayAniQueued("run");
                    }
                }
                return;
            }

            // eventLimit values other than those listed play nothing.
            switch (unit.Skill.Template.eventLimit)
            {
                case elnovik.Battle.EventLimit.attack://攻击
                case elnovik.Battle.EventLimit.IceCurse:
                    // The player's own groups use attackA1, and the opponent's attackB1.
                    if (unit.Group.owner == unit.Battle.selfTroop)
                    {
                        unit.Group.PlayAni("attackA1");
                    }
                    else
                    {
                        unit.Group.PlayAni("attackB1");
                    }
                    unit.Group.PlayAniQueued("run");
                    break;
                case elnovik.Battle.EventLimit.defense://防御
                    SfxLibrary.instance.PlaySound(SfxLibrary.instance.Query("sfxDefence"), lifeDelayTime);
                    unit.Group.PlayAni("defense");
                    unit.Group.PlayAniQueued("run");
                    break;
            }
        }

        /// <summary>
        /// 显示飘字
        /// </summary>
        protected void ShowLife(ClientTroop.Group group, float life, float delay)
        {
            // Any group's change goes to its troop's leader hero, and every owner other than
            // selfTroop counts as the enemy. The old life is passed to the UI before it is
            // overwritten.
            if (group.owner == Battle.selfTroop)
            {
                BattleUI.winSelfInfo.OnLifeChanged(Battle.selfTroop.leaderGroup.hero.life, life, delay);
                Battle.selfTroop.leaderGroup.hero.life = life;
            }
            else
            {
                BattleUI.winEnemyInfo.OnLifeChanged(Battle.enemyTroop.leaderGroup.hero.life, life, delay);
                Battle.enemyTroop.leaderGroup.hero.life = life;
            }
        }
    }
}
