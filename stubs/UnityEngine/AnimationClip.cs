// Stand-in for the Unity engine (UnityEngine): AnimationClip, a named clip with a length in seconds.
namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode = WrapMode.Default;

		public AnimationClip()
		{
		}
	}
}
