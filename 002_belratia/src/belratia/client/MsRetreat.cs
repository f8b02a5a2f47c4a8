namespace belratia.client {
	using elnovik.excel;
	using elnovik.xml;
	using UnityEngine;

	/**
	 * 格斗机制：退却状态
	 */
	public class MsRetreat : MeleeState {

		private Vector3 startPos;

		protected override void OnEnter(cslib.State prev) {
			base.OnEnter(prev);
			startPos = bout.Host.Group.rootNode.transform.position;
			bout.Host.Group.PlayAni("run");
		}

		protected override void OnLeave(cslib.State next) {
			base.OnLeave(next);
			bout.Host.Group.PlayAni("idle");
			// Snaps to the home position, so the group ends there even if the last frame's t
			// stayed below 1.
			bout.Host.Group.rootNode.transform.position = bout.Host.groupPos;
		}

		protected override void OnUpdate(float deltaTime) {
			if (timer >= (meleeParam as BattleParam.Bout).RetreatTime) {
				melee.PlayNext();
				return;
			}

			// t runs from 0 to 1 over RetreatTime, moving the group from where it stood on entering
			// back home.
			float t = timer / (meleeParam as BattleParam.Bout).RetreatTime;
			bout.Host.Group.rootNode.transform.position = Vector3.Lerp(startPos, bout.Host.groupPos, t);
		}
	}
}
