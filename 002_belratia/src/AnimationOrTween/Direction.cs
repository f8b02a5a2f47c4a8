using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Used by Animation and TweenAnimation to decide the direction.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// The sign picks the play direction; 0 toggles.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
