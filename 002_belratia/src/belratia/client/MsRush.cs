namespace belratia.client {
	using elnovik.excel;
	using elnovik.xml;
	using System;
	using UnityEngine;

	/**
	 * 格斗机制：冲锋状态
	 */
	public class MsRush : MeleeState {

		protected override void OnEnter(cslib.State prev) {
			base.OnEnter(prev);
			bout.Host.Group.PlayAni("run");
		}

		protected override void OnLeave(cslib.State next) {
			base.OnLeave(next);
			// The attack animation starts on arrival, and the position snaps to the target's rush
			// point.
			PlayAttack(0);
			bout.Host.Group.rootNode.transform.position = bout.FirstTarget.rushPos;
		}

		protected override void OnUpdate(float deltaTime) {
			base.OnUpdate(deltaTime);
			if (timer >= (meleeParam as BattleParam.Bout).RushTime) {
				melee.ChangeState(Type.damage);
				return;
			}

			// t runs from 0 to 1 over RushTime; at t = 0.5 the group is midway between home and
			// rushPos.
			float t = timer / (meleeParam as BattleParam.Bout).RushTime;
			bout.Host.Group.rootNode.transform.position = Vector3.Lerp(bout.Host.groupPos, bout.FirstTarget.rushPos, t);
		}
	}
}
