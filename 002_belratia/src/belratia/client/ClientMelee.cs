using UnityEngine;
using System;
using System.Collections.Generic;
using elnovik;
using elnovik.excel;
using elnovik.xml;

namespace belratia.client
{
    /// <summary>
    /// Base for melee sub-states; reads the current bout and lives without removing them from their
    /// queues.
    /// </summary>
    public class MeleeState : cslib.State
    {
        public GsBattle battleState { get { return Client.instance.gsBattle; } }
        public ClientBattle battle { get { return battleState.battle; } }
        public BattleUI battleUI { get { return battleState.battleUI; } }
        public BsMelee melee { get { return battle.bsMelee; } }
        public BattleParam.MeleeBout meleeParam { get { return melee.meleeParam; } }
        public Stage stageInfo { get { return melee.stageInfo; } }       
        public ClientTroop troopA { get { return melee.troopA; } }
        public ClientTroop troopB { get { return melee.troopB; } }
        public ClientBattle.Bout bout { get; private set; }
        public Dictionary<int, float> lives { get; private set; }

        /// <summary>
        /// Sub-state keys passed to melee.ChangeState.
        /// </summary>
        public enum Type
        {
            none,
            ready,

            rush,
            retreat,
            mana,
            manaBullet,

            attackBullet,
            damage,
        }

        protected override void OnEnter(cslib.State prev)
        {
            base.OnEnter(prev);
            // Peek leaves both entries queued, so every sub-state in this bout sees the same bout
            // and lives.
            bout = melee.boutQueue.Peek();
            lives = melee.lifesQueue.Peek();
        }

        public void ShowLives(float delayTime)
        {
            UIMessage.instance.StartDelayCall(delayTime, () => {
                // Keys are group ids and values are the HP change shown for each group.
                foreach(var p in lives)
                {
                    ClientTroop.Group group = battle.GetGroup(p.Key) as ClientTroop.Group;
                    group.hero.uiState.winMeleeInfo.ShowHpChange(p.Value);
                }
            });
        }

        public void PlayAttack(float animationJumpTime)
        {
            // A skill with its own animation plays that; otherwise "attack0" starts at
            // animationJumpTime.
            if(bout.Host.SkillShow != null && bout.Host.SkillShow.animation != null)
            {
                bout.Host.Group.PlayAni(bout.Host.SkillShow.animation, "attack0");
            }else{
                bout.Host.Group.PlayAni("attack0", animationJumpTime);
            }

            // Idle is queued behind the attack so the group returns to it afterwards.
            bout.Host.Group.PlayAniQueued("idle");
        }
    }

    /// <summary>
    /// Fires a projectile at the first target and moves to damage once its flight time has passed.
    /// </summary>
    public class MsAttackBullet : MeleeState
    {
        float bulletTime = 0.0f;

        protected override void OnEnter(cslib.State prev)
        {
            base.OnEnter(prev);

            PlayAttack(battle.AniActionTime);

            // Computed before Fire because the projectile is given the same flight time.
            bulletTime = GetBulletTime();

            bout.Host.Group.Fire(bout.FirstTarget.Group, bulletTime);
        }

        protected override void OnLeave(cslib.State next)
        {
            base.OnLeave(next);
        }

        protected override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);

            // The state switches once its elapsed time reaches the flight time; an unknown troop
            // type gives 0 and switches on the first update.
            if(timer >= bulletTime)
            {
                melee.ChangeState(Type.damage);
                return;
            }
        }

        float GetBulletTime()
        {
            // Flight time depends on the host hero's troop type and comes from the melee
            // parameters.
            switch(bout.Host.Hero.soldierTemplate.typeDetail)
            {
                case SoldierTypeDetail.GongJian: return meleeParam.GongjianTime;
                case SoldierTypeDetail.QiXie: return meleeParam.QixieTime;
                case SoldierTypeDetail.DaoShi: return meleeParam.DaoshiTime;
                case SoldierTypeDetail.GeJi: return meleeParam.GejiTime;
                default : return 0.0f;
            }
        }
    }
}
