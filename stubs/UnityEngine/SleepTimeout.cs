// Stand-in for the Unity engine (UnityEngine): SleepTimeout, the special values of Screen.sleepTimeout.
namespace UnityEngine
{
	public sealed class SleepTimeout
	{
		// The game's ApplyiPhoneSettings sets a timeout of 0 and calls it NeverSleep.
		public const int NeverSleep = 0;
		public const int SystemSetting = -2;
	}
}
