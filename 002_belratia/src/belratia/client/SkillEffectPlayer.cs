namespace belratia.client {
	using elnovik.excel;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;

	/// <summary>
	/// 技能效果播放器
	/// </summary>
	public class SkillEffectPlayer {
		#region 子类型

		/// <summary>
		/// Start and end transforms of one bullet path, before the end is reduced to a position.
		/// </summary>
		public class PathTransfrom {
			/// <summary>
			/// 来源位置
			/// </summary>
			public Transform From { get; set; }
			/// <summary>
			/// 目标位置
			/// </summary>
			public Transform To { get; set; }
			/// <summary>
			/// 是否有效（From和To都存在时才有效）
			/// </summary>
			public bool Valid { get { return From != null && To != null; } }

			/// <summary>
			/// 修正路径（当仅有From或只有To时，直接补齐）
			/// </summary>
			public void Revise() {
				if (From == null) {
					From = To;
				} else if (To == null) {
					To = From;
				}
			}
		}

		/// <summary>
		/// A live start transform and a fixed end point taken when the paths were filled.
		/// </summary>
		public class PathPos {
			/// <summary>
			/// 来源位置
			/// </summary>
			public Transform From { get; set; }
			/// <summary>
			/// 目标位置
			/// </summary>
			public Vector3 To { get; set; }
		}

		#endregion

		private ClientBattle.Bout _bout;
		private SpiritSet _spiritSet = new SpiritSet();
		/// <summary>
		/// Filled by the first bullet or hit and kept until Reset, so the bullet and its hit share
		/// the same end points.
		/// </summary>
		private List<PathPos> _pathItems = new List<PathPos>();

		/// <summary>
		/// Scale factors requested in PlayStart, keyed by unit, released in PlayEnd.
		/// </summary>
		private Dictionary<System.Object, ScaleController.Factor> scaleFactors
			= new Dictionary<object, ScaleController.Factor>();

		private ClientBattle Battle { get { return _bout.Battle; } }

		// Public

		public void Reset(ClientBattle.Bout bout) {
			_bout = bout;
			_pathItems.Clear();
		}

		public void PlayStart() {
			PlayStart(_bout.Host);
			foreach (ClientBattle.Bout.Unit target in _bout.Targets) {
				PlayStart(target);
			}
		}
		private void PlayStart(ClientBattle.Bout.Unit unit) {
			if (unit.SkillShow == null) {
				return;
			}

			// 头部
			if (unit.SkillShow.headEffect != null) {
				CreateStartEffect(unit, SkillShow.EffectPos.Type.head, unit.SkillShow.headEffect);
			}
			// 身体
			if (unit.SkillShow.bodyEffect != null) {
				CreateStartEffect(unit, SkillShow.EffectPos.Type.body, unit.SkillShow.bodyEffect);
			}
			// 脚部
			if (unit.SkillShow.footEffect != null) {
				CreateStartEffect(unit, SkillShow.EffectPos.Type.foot, unit.SkillShow.footEffect);
			}
			// 手部
			if (unit.SkillShow.handEffect != null) {
				CreateStartEffect(unit, SkillShow.EffectPos.Type.hand, unit.SkillShow.handEffect);
			}
			// 武器部
			if (unit.SkillShow.weaponEffect != null) {
				CreateStartEffect(unit, SkillShow.EffectPos.Type.weapon, unit.SkillShow.weaponEffect);
			}
			// 武器托尾 特效
			if (unit.Hero.weaponTrail != null) {
				// The trail is hidden while the skill plays when hideWeaponTrail is set, and shown
				// otherwise.
				unit.Hero.weaponTrail.enabled = !unit.SkillShow.hideWeaponTrail;
			}
			// 身体变大
			float HeroBodyScale = unit.SkillShow.selfBodyScale;
			// Every unit with a SkillShow gets a factor easing to selfBodyScale over 0.2 s;
			// PlayEnd finds it by unit to ease it back.
			ScaleController.Factor factor = unit.Group.ScaleController.Request();
			factor.Reset(HeroBodyScale, 0.2f);
			scaleFactors[unit] = factor;
		}

		public void PlayBullet(float timer) {
			if (_bout.Host.SkillShow == null) {
				return;
			}
			if (_bout.Host.SkillShow.bulletEffect == null) {
				return;
			}
			if (_pathItems.Count == 0) {
				FillPathItems();
			}

			// Only the repeat pathway launches bullets; any other pathway shows none.
			switch (_bout.Host.SkillShow.bulletPathway) {
			case SkillShow.EffectPathway.repeat:
				float throwHeight = 0f;
				// bulletPathwayParam holds the arc height; an unparsable value leaves it 0.
				float.TryParse(_bout.Host.SkillShow.bulletPathwayParam, out throwHeight);
				// Foreach Path
				GameObject prefab = PrefabManager.instance.Query("SkillEffect/" + _bout.Host.SkillShow.bulletEffect);
				foreach (SkillEffectPlayer.PathPos item in _pathItems) {
					ThrowSpirit tss = new ThrowSpirit(
						item.From.position, item.To, throwHeight, timer, prefab, float.MaxValue);
					_spiritSet.Add(tss);
				}
				break;
			}
		}

		public void PlayBulletHit() {
			if (_bout.Host.SkillShow == null) {
				return;
			}
			if (_bout.Host.SkillShow.bulletHitEffect == null) {
				return;
			}
			if (_pathItems.Count == 0) {
				FillPathItems();
			}

			// Foreach Path
			foreach (SkillEffectPlayer.PathPos item in _pathItems) {
				// Hit effects appear at each stored end point, fixed when the paths were filled.
				GameObject prefab = PrefabManager.instance.Query("SkillEffect/" + _bout.Host.SkillShow.bulletHitEffect);
				Spirit spirit = new Spirit(prefab, float.MaxValue);
				spirit.gameObject.transform.position = item.To;
				_spiritSet.Add(spirit);
			}
		}

		public void PlayDamage() {
			PlayDamageByHost();
			PlayDamageByTarget();
		}
		private void PlayDamageByHost() {
			if (_bout.Host.SkillShow == null) {
				return;
			}

			if (_bout.Host.SkillShow.damageEffect == null) {
				return;
			}

			GameObject prefab = PrefabManager.instance.Query("SkillEffect/" + _bout.Host.SkillShow.damageEffect);
			// Foreach TargetHost
			foreach (ClientBattle.Bout.Unit target in _bout.Targets) {
				// The host's damage effect shows on every target at the host's damageEffectPos;
				// with several hand or weapon nodes only the first gets it.
				Transform trans = ParseTransform(target, _bout.Host.SkillShow.damageEffectPos).First();
				// 添加effect
				AttachSpirit attachEffect = new AttachSpirit(trans, prefab, float.MaxValue);
				_spiritSet.Add(attachEffect);
			}
		}
		private void PlayDamageByTarget() {
			// Foreach TargetHost
			foreach (ClientBattle.Bout.Unit target in _bout.Targets) {
				if (target.SkillShow == null) {
					continue;
				}

				if (target.SkillShow.damageEffect == null) {
					continue;
				}

				// The target's own damage effect, placed by its own damageEffectPos.
				Transform trans = ParseTransform(target, target.SkillShow.damageEffectPos).First();
				GameObject prefab = PrefabManager.instance.Query("SkillEffect/" + target.SkillShow.damageEffect);
				// 添加effect
				AttachSpirit attachEffect = new AttachSpirit(trans, prefab, float.MaxValue);
				_spiritSet.Add(attachEffect);
			}
		}

		public void PlayEnd() {
			if (_bout.Host.SkillShow != null) {
				// PlayStart must have run for this bout, since the dictionary lookup throws for a
				// unit that was never added.
				_bout.Host.Group.ScaleController.Release(scaleFactors[_bout.Host], 0.2f);
			}
			foreach (ClientBattle.Bout.Unit target in _bout.Targets) {
				if (target.SkillShow != null) {
					target.Group.ScaleController.Release(scaleFactors[target], 0.2f);
				}
			}
		}

		private void CreateStartEffect(ClientBattle.Bout.Unit unit, SkillShow.EffectPos.Type pos, string prefab) {
			GameObject go = PrefabManager.instance.Query("SkillEffect/" + prefab);
			// One effect per transform, so hand and weapon effects appear on every node.
			foreach (Transform trans in ParseTransform(unit, pos)) {
				// 添加effect
				AttachSpirit attachEffect = new AttachSpirit(trans, go, float.MaxValue);
				_spiritSet.Add(attachEffect);
			}
		}

		public void Update() {
			// 子弹精灵
			_spiritSet.Update();
		}

		public void FillPathItems() {
			_pathItems.Clear();
			if (_bout.Host.SkillShow == null) {
				return;
			}

			List<PathTransfrom> pt = new List<PathTransfrom>();
			foreach (ClientBattle.Bout.Unit target in _bout.Targets) {
				PathTransfrom t = GetPathItem(_bout.Host, target);
				// Stops at the first target without a usable path; later targets get no path even
				// if theirs would be valid.
				if (t == null || !t.Valid) {
					break;
				}
				pt.Add(t);
			}
			// Also guards the division by count below.
			if (pt.Count == 0) {
				return;
			}

			// combine: one path from the last start to the average of all end points, e.g. ends
			// (0,0,0) and (2,0,4) give (1,0,2). divide: one path per target.
			switch (_bout.Host.SkillShow.bulletInstanceType) {
			case SkillShow.EffectInstanceType.combine:
				Transform from = null;
				Vector3 to = Vector3.zero;
				int count = 0;
				foreach (PathTransfrom item in pt) {
					from = item.From;
					to += item.To.position;
					count++;
				}
				to /= count;
				_pathItems.Add(new PathPos() { From = from, To = to });
				break;
			case SkillShow.EffectInstanceType.divide:
				foreach (PathTransfrom item in pt) {
					_pathItems.Add(new PathPos() { From = item.From, To = item.To.position });
				}
				break;
			}
		}

		private PathTransfrom GetPathItem(ClientBattle.Bout.Unit host, ClientBattle.Bout.Unit target) {
			if (host.SkillShow == null) {
				return null;
			}

			PathTransfrom t = new PathTransfrom();
			t.From = ParseTransform(host.SkillShow.bulletStartPos, host, target);
			t.To = ParseTransform(host.SkillShow.bulletEndPos, host, target);
			t.Revise();
			return t;
		}

		/// <summary>
		/// An unknown target type yields null, which Revise fills from the other end.
		/// </summary>
		private Transform ParseTransform(SkillShow.EffectPos ep, ClientBattle.Bout.Unit host, ClientBattle.Bout.Unit target) {
			ClientBattle.Bout.Unit unit;
			switch (ep.target) {
			case SkillShow.TargetType.host:
				unit = host;
				break;
			case SkillShow.TargetType.target:
				unit = target;
				break;
			default:
				return null;
			}
			return ParseTransform(unit, ep.type).First();
		}

		public IEnumerable<Transform> ParseTransform(ClientBattle.Bout.Unit unit, SkillShow.EffectPos.Type posType) {
			// In melee mode the hero's nodes are used, otherwise the group's; foot always uses the
			// group root.
			HeroNode battleNode = (Battle.mode == elnovik.Battle.Mode.melee) ?
				unit.Hero.BattleNodes : unit.Group.BattleNodes;
			switch (posType) {
			case SkillShow.EffectPos.Type.head:
				yield return battleNode.head;
				break;
			case SkillShow.EffectPos.Type.foot:
				yield return unit.Group.rootNode.transform;
				break;
			case SkillShow.EffectPos.Type.hand:
				foreach (Transform trans in battleNode.hand) {
					yield return trans;
				}
				break;
			case SkillShow.EffectPos.Type.weapon:
				foreach (Transform trans in battleNode.weapon) {
					yield return trans;
				}
				break;
			// body and any unlisted type use the body node.
			default:
				yield return battleNode.body;
				break;
			}
		}
	}
}
