// Stand-in for the Unity engine (UnityEngine): ParticleEmitter (legacy particles), keeps whether it emits.
namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}
}
