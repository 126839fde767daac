// Stand-in for the Unity engine (UnityEngine): AudioClip, a named sound with a length in seconds.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;

		public AudioClip()
		{
		}
	}
}
