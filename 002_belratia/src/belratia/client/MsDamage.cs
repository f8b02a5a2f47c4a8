namespace belratia.client {
	using elnovik.excel;
	using elnovik.xml;
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	/**
	 * Melee机制：攻击状态
	*/
	public class MsDamage : MeleeState {

		/// <summary>
		/// The state this one was entered from; it sets the hurt timing and whether a retreat
		/// follows.
		/// </summary>
		private MeleeState prevState;
		/// <summary>
		/// After cast or manaBullet the hurt animation waits AniActionTime; from any other state it
		/// starts at once.
		/// </summary>
		private float AniJumpTime {
			get {
				switch (prevState.key) {
				case (int)Type.mana: 
				case (int)Type.manaBullet:
					return battle.AniActionTime;
				default:
					return 0f;
				}
			}
		}
		/// <summary>
		/// After a rush the shown lives are delayed by AniActionTime; otherwise they show at once.
		/// </summary>
		private float LifeDelayTime {
			get {
				switch (prevState.key) {
				case (int)Type.rush: 
					return battle.AniActionTime;
				default:
					return 0f;
				}
			}
		}

		protected override void OnEnter(cslib.State prev) {
			base.OnEnter(prev);
			prevState = prev as MeleeState;

			battle.SkillEffectPlayer.PlayBulletHit();
			battle.SkillEffectPlayer.PlayDamage();
			foreach (KeyValuePair<int, float> life in lives) {
				ClientTroop.Group group = (battle.GetGroup(life.Key) as ClientTroop.Group);
				// Compared before ApplyLives below, because once the new lives are applied the
				// difference is gone and no hurt would play.
				int deltaHp = cslib.Math.WideInt(group.life) - cslib.Math.WideInt(life.Value);
				if (deltaHp > 0) {
					group.ActHurt(bout.Host.Group, LifeDelayTime, AniJumpTime);
				}
			}
			battle.ApplyLives(lives);
			foreach (KeyValuePair<int, float> life in lives) {
				ClientTroop.Group group = (battle.GetGroup(life.Key) as ClientTroop.Group);
				group.UpdateLiveStates(AniJumpTime);
			}
			ShowLives(LifeDelayTime);
		}

		protected override void OnLeave(cslib.State next) {
			base.OnLeave(next);
			battle.BoutEnd(bout);
		}

		protected override void OnUpdate(float deltaTime) {
			if (timer >= (meleeParam as BattleParam.Bout).DamageTime) {
				GoNext();
				return;
			}
		}
		private void GoNext() {
			// Only a rush is followed by a retreat, and only while the host group is still alive.
			switch (prevState.key) {
			case (int)Type.rush:
				if (bout.Host.Group.isDead) {
					melee.PlayNext();
				} else {
					melee.ChangeState(Type.retreat);
				}
				break;
			default:
				melee.PlayNext();
				break;
			}
		}
	}
}
