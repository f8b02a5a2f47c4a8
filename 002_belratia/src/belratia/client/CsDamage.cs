using System;
using System.Collections.Generic;
using cslib;
using elnovik;
using elnovik.excel;
using elnovik.xml;

namespace belratia.client
{
	public class CsDamage : ChallengeStep
	{
		/// <summary>
		/// In rush bouts the hurt animation starts at 0 and life and effects wait AniActionTime.
		/// Otherwise the animation skips AniActionTime in, with no delay. The two values always add
		/// up to AniActionTime.
		/// </summary>
		private float AniJumpTime {
			get {
				return this.Bout.IsRush ? 0f : Battle.AniActionTime;
			}
		}

		private float LifeDelayTime {
			get {
				return this.Bout.IsRush ? Battle.AniActionTime : 0f;
			}
		}
		protected override void OnEnter ()
		{
			base.OnEnter ();

			// Drops the target troop to Common when the host is the defending side (not the player's) or hits the other side.
			if (this.Bout.Host.Group.owner != this.Battle.selfTroop ||
			    this.Bout.Host.Group.owner.stake != Bout.FirstTarget.Group.owner.stake) {
				Bout.FirstTarget.Group.owner.operateGrade = OperateGrade.normal;
			}

			UIMessage.instance.StartDelayCall (this.LifeDelayTime, () => {
				Battle.SkillEffectPlayer.PlayBulletHit ();
				Battle.SkillEffectPlayer.PlayDamage ();
			});

			// 攻击者动画
			if ((this.Bout.Host.SkillShow == null) ||
			    (this.Bout.Host.SkillShow.aniPos == SkillShow.AniPos.Self))
				this.ShowAnimation (this.Bout.Host, this.LifeDelayTime, this.AniJumpTime);

			// 防守者动画
			if (Bout.FirstTarget.Group != this.Bout.Host.Group) {
				this.ShowAnimation (this.Bout.FirstTarget, this.LifeDelayTime, this.AniJumpTime);
			}

			foreach (KeyValuePair<int, float> pair in this.Lives)
				this.ShowLife (this.Battle.GetGroup (pair.Key) as ClientTroop.Group, pair.Value, this.LifeDelayTime);

			this.Battle.ApplyLives (this.Lives);
		}

		protected override void OnUpdate (float deltaTime)
		{
			base.OnUpdate (deltaTime);

			if (timer >= ((BattleParam.Bout)Challenge.Param).RetreatTime)
				finished = true;
		}
	}
}
