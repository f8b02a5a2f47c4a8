using UnityEngine;

namespace AnimationOrTween
{
    /// <summary>
    /// Condition applied before a tween plays; 0 leaves the target unchanged.
    /// </summary>
    public enum EnableCondition
    {
		DoNothing = 0,
        EnableThenPlay = 1,
    }
}
