using UnityEngine;

namespace AnimationOrTween
{
    /// <summary>
    /// The sign follows Direction: -1 disables after reverse play, 1 after forward.
    /// </summary>
    public enum DisableCondition
    {
        DisableAfterReverse = -1,
        DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
