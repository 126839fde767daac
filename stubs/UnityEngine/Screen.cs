// Stand-in for the Unity engine (UnityEngine): Screen, the display's size, orientation and sleep rule, and ScreenOrientation.
namespace UnityEngine
{
	public enum ScreenOrientation
	{
		Portrait,
		PortraitUpsideDown,
		LandscapeLeft,
		LandscapeRight,
		AutoRotation
	}

	public static class Screen
	{
		private const int DefaultWidth = 1280;
		private const int DefaultHeight = 720;

		private static int currentWidth = DefaultWidth;
		private static int currentHeight = DefaultHeight;
		private static ScreenOrientation currentOrientation = ScreenOrientation.LandscapeLeft;

		public static int sleepTimeout = SleepTimeout.SystemSetting;
		public static bool autorotateToPortrait = true;
		public static bool autorotateToPortraitUpsideDown = true;
		public static bool autorotateToLandscapeLeft = true;
		public static bool autorotateToLandscapeRight = true;

		public static int width
		{
			get { return currentWidth; }
		}

		public static int height
		{
			get { return currentHeight; }
		}

		/// <summary>
		/// Turning between a portrait and a landscape orientation swaps width and height, as a
		/// turned device does. AutoRotation keeps the current size.
		/// </summary>
		public static ScreenOrientation orientation
		{
			get { return currentOrientation; }
			set
			{
				bool wantPortrait = value == ScreenOrientation.Portrait || value == ScreenOrientation.PortraitUpsideDown;
				bool wantLandscape = value == ScreenOrientation.LandscapeLeft || value == ScreenOrientation.LandscapeRight;
				if ((wantPortrait && currentWidth > currentHeight) || (wantLandscape && currentHeight > currentWidth))
				{
					int w = currentWidth;
					currentWidth = currentHeight;
					currentHeight = w;
				}
				currentOrientation = value;
			}
		}

		/// <summary>Host side: back to a full 1280x720 landscape screen with the system's sleep rule.</summary>
		public static void Reset()
		{
			currentWidth = DefaultWidth;
			currentHeight = DefaultHeight;
			currentOrientation = ScreenOrientation.LandscapeLeft;
			sleepTimeout = SleepTimeout.SystemSetting;
			autorotateToPortrait = true;
			autorotateToPortraitUpsideDown = true;
			autorotateToLandscapeLeft = true;
			autorotateToLandscapeRight = true;
		}
	}
}
