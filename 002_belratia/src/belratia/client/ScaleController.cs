namespace belratia.client {
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;

	/// <summary>
	/// Multiplies all requested factors into one Value; each factor moves linearly to its target.
	/// </summary>
	public class ScaleController {
		public class Factor {
			private float _timer;
			private float _duration;
			private float _init = 1;
			private float _target = 1;

			public float Value {
				get {
					// For example init 1, target 1.5, duration 0.2: after 0.1 s the value is 1.25.
					// A zero duration returns the target at once and never divides.
					return _timer >= _duration ? _target : (_init + (_target - _init) * (_timer / _duration));
				}
			}

			public void Reset(float target, float duration) {
				// Starting from the current value lets a retarget mid-way continue without a jump.
				_init = Value;
				_target = target;
				_duration = duration;
				_timer = 0;
			}
			public bool Update() {
				_timer += Time.deltaTime;
				return _timer >= _duration;
			}
		}
		private class FactorItem {
			public bool removing;
			public Factor factor = new Factor();
		}

		private List<FactorItem> factors = new List<FactorItem>();
		private float _scale = 1;

		public ScaleController() {
		}

		public float Value {
			get { return _scale; }
		}

		/// <summary>
		/// 请求，默认1
		/// </summary>
		public Factor Request() {
			FactorItem item = new FactorItem();
			factors.Add(item);
			return item.factor;
		}
		/// <summary>
		/// 释放
		/// </summary>
		public void Release(Factor factor, float timer) {
			FactorItem item = (from i in factors
							   where i.factor == factor
							   select i).FirstOrDefault();
			if (item == null) {
				return;
			}

			item.removing = true;
			// A released factor eases back to 1 over timer seconds and is removed only after
			// reaching it.
			item.factor.Reset(1, timer);
		}
		/// <summary>
		/// 清除所有Factors
		/// </summary>
		public void Clear() {
			factors.Clear();
			_scale = 1;
		}
		public void Update() {
			_scale = 1;
			// Walks backwards so RemoveAt does not skip the next item.
			for (int i = factors.Count - 1; i >= 0; i--) {
				FactorItem item = factors[i];
				bool finished = item.factor.Update();
				if (finished && item.removing) {
					factors.RemoveAt(i);
				}
				_scale *= item.factor.Value;
			}
		}
	}
}
