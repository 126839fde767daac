using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// AnimationOrTween.PlayTween uses this enumeration.
	/// </summary>
	public enum DisableCondition
	{
		/// <summary>
		/// Signs match Direction: -1 is tied to reverse, 1 to forward, and 0 to neither.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
