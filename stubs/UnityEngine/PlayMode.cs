// Stand-in for the Unity engine (UnityEngine): PlayMode and QueueMode of Animation.Play and CrossFadeQueued.
namespace UnityEngine
{
	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	public enum QueueMode
	{
		CompleteOthers = 0,
		PlayNow = 2
	}
}
