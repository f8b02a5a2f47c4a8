using cslib;
using elnovik.xml;

namespace belratia.client
{
	/// <summary>
	/// Lasts bulletTime, the same time given to PlayBullet, so the step ends as the bullet arrives.
	/// </summary>
	public class CsBullet : ChallengeStep
	{
		protected override void OnEnter ()
		{
			base.OnEnter ();
			Battle.SkillEffectPlayer.PlayBullet (this.Bout.Host.SkillShow.bulletTime);
		}

		protected override void OnUpdate (float deltaTime)
		{
			base.OnUpdate (deltaTime);

			if (this.timer >= this.Bout.Host.SkillShow.bulletTime)
				this.finished = true;
		}
	}
}
