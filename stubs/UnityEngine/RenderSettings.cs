// Stand-in for the Unity engine (UnityEngine): RenderSettings, the scene's fog, ambient light and skybox, and FogMode.
namespace UnityEngine
{
	public enum FogMode
	{
		ExponentialSquared = 3
	}

	public sealed class RenderSettings
	{
		public static bool fog;
		public static Color fogColor;
		public static FogMode fogMode;
		public static float fogDensity;
		public static float fogStartDistance;
		public static float fogEndDistance;
		public static Color ambientLight;
		public static Material skybox;
		public static float haloStrength;
		public static float flareStrength;

		static RenderSettings()
		{
			Reset();
		}

		/// <summary>Host side: back to a scene with no fog, dim grey ambient light and no skybox.</summary>
		public static void Reset()
		{
			fog = false;
			fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
			fogMode = FogMode.ExponentialSquared;
			fogDensity = 0.01f;
			fogStartDistance = 0f;
			fogEndDistance = 300f;
			ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
			skybox = null;
			haloStrength = 0.5f;
			flareStrength = 1f;
		}
	}
}
