namespace belratia.client {
	using elnovik.excel;
	using elnovik.xml;
	using System;
	using UnityEngine;

	/**
	 * Melee机制：蓄力状态
	*/
	public class MsMana : MeleeState {
		protected override void OnEnter(cslib.State prev) {
			base.OnEnter(prev);
			PlayAttack(0);
		}
		protected override void OnLeave(cslib.State next) {
			base.OnLeave(next);
		}
		protected override void OnUpdate(float deltaTime) {
			base.OnUpdate(deltaTime);
			// The wind-up lasts ManaTime seconds, then the charged bullet is fired.
			if (timer >= (meleeParam as BattleParam.Bout).ManaTime) {
				melee.ChangeState(Type.manaBullet);
				return;
			}
		}
	}
}
