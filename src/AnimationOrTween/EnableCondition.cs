using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// AnimationOrTween.PlayTween uses this enumeration.
	/// </summary>
	public enum EnableCondition
	{
		/// <summary>
		/// Only 0 and 1 are defined, with DoNothing as the default.
		/// </summary>
		DoNothing = 0,
		EnableThenPlay = 1,
	}
}
