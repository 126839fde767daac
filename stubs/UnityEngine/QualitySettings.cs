// Stand-in for the Unity engine (UnityEngine): QualitySettings, the chosen quality level and texture limit.
namespace UnityEngine
{
	public sealed class QualitySettings
	{
		private static int currentLevel = 0;

		/// <summary>0 uses full-size textures, 1 halves them, 2 quarters them.</summary>
		public static int masterTextureLimit = 0;

		public static void SetQualityLevel(int index)
		{
			currentLevel = index;
		}

		/// <summary>Host side: back to level 0 and full-size textures.</summary>
		public static void Reset()
		{
			currentLevel = 0;
			masterTextureLimit = 0;
		}
	}
}
