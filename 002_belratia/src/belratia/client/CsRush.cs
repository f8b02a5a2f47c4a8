using cslib;
using elnovik;
using elnovik.xml;

namespace belratia.client
{
	public class CsRush : ChallengeStep
	{
		protected override void OnEnter ()
		{
			base.OnEnter ();

			WobbleCommander com = BattleState.bc_wobble.GetComponent<WobbleCommander>();
			// Moves the wobblers over RushTime. "run" is queued behind the current clip.
			com.Rush(((BattleParam.Bout)Challenge.Param).RushTime);

			Bout.Host.Group.PlayAniQueued ("run");
		}

		protected override void OnUpdate (float deltaTime)
		{
			base.OnUpdate (deltaTime);
			if (this.timer >= ((BattleParam.Bout)Challenge.Param).RushTime)
				this.finished = true;
		}
	}
}
