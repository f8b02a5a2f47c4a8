using cslib;
using elnovik.excel;
using elnovik.xml;

namespace belratia.client
{
	public class CsMana : ChallengeStep
	{
		protected override void OnEnter ()
		{
			base.OnEnter ();

			// Steps without a skill show only wait out ManaTime.
			if (this.Bout.Host.SkillShow == null)
				return;

			string aniName = this.Bout.Host.SkillShow.animation;
			if (aniName != null) {
				this.Bout.Host.Group.PlayAni (aniName);
				// "run" is queued so the hero goes back to running after the cast clip.
				this.Bout.Host.Group.PlayAniQueued ("run");
			}
		}

		protected override void OnUpdate (float deltaTime)
		{
			base.OnUpdate (deltaTime);
			if (this.timer >= ((BattleParam.Bout)this.Challenge.Param).ManaTime)
				this.finished = true;
		}
	}
}
