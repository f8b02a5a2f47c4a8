using cslib;
using elnovik;
using elnovik.xml;

namespace belratia.client
{
	public class CsRetreat : ChallengeStep
	{
		protected override void OnEnter ()
		{
			base.OnEnter ();

			WobbleCommander com = BattleState.bc_wobble.GetComponent<WobbleCommander>();
			// The wobble move and this step both use RetreatTime, so the step ends when the move
			// does.
			com.Back(((BattleParam.Bout)Challenge.Param).RetreatTime);

			Bout.Host.Group.PlayAniQueued ("run");
		}

		protected override void OnUpdate (float deltaTime)
		{
			base.OnUpdate (deltaTime);
			if (this.timer >= ((BattleParam.Bout)Challenge.Param).RetreatTime)
				this.finished = true;
		}
	}
}
