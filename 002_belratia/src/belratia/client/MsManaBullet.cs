namespace belratia.client {
	using elnovik.excel;
	using System;
	using UnityEngine;

	/**
	 * Melee机制：发射蓄力子弹
	*/
	public class MsManaBullet : MeleeState {
		protected override void OnEnter(cslib.State prev) {
			base.OnEnter(prev);
			battle.SkillEffectPlayer.PlayBullet(bout.Host.SkillShow.bulletTime);
		}
		protected override void OnLeave(cslib.State next) {
			base.OnLeave(next);
		}
		protected override void OnUpdate(float deltaTime) {
			base.OnUpdate(deltaTime);
			// Damage starts once the bullet's flight time has passed, the same bulletTime handed
			// to PlayBullet on entry.
			if (timer >= bout.Host.SkillShow.bulletTime) {
				melee.ChangeState(Type.damage);
				return;
			}
		}
	}
}
