using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// AnimationOrTween.PlayTween uses this enumeration.
	/// </summary>
	public enum Direction
	{
		/// <summary>
		/// The values are the signs -1, 0 and 1, so negating Forward gives Reverse.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
