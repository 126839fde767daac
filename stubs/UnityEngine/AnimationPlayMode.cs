// Stand-in for the Unity engine (UnityEngine): AnimationPlayMode, the old mode of Animation.Play.
namespace UnityEngine
{
	public enum AnimationPlayMode
	{
		Stop = 0,
		Queue = 1,
		Mix = 2
	}
}
