// Stand-in for the Unity engine (UnityEngine): Time, simulated game and real time advanced by Engine.Step.
namespace UnityEngine
{
	public sealed class Time
	{
		internal static double m_Time;
		internal static float m_DeltaTime;
		internal static float m_FixedDeltaTime = 0.02f;
		internal static double m_FixedTime;
		internal static float m_TimeScale = 1f;
		internal static double m_RealTime;
		internal static int m_FrameCount;
		internal static double m_LevelLoadTime;
		internal static bool m_InFixedStep;

		// Inside FixedUpdate, time and deltaTime are the fixed step's, as in Unity.
		public static float time
		{
			get { return (float)(m_InFixedStep ? m_FixedTime : m_Time); }
		}

		public static float deltaTime
		{
			get { return m_InFixedStep ? m_FixedDeltaTime : m_DeltaTime; }
		}

		public static float fixedDeltaTime
		{
			get { return m_FixedDeltaTime; }
			set { m_FixedDeltaTime = value > 0.0001f ? value : 0.0001f; }
		}

		public static float timeScale
		{
			get { return m_TimeScale; }
			set { m_TimeScale = value < 0f ? 0f : value; }
		}

		/// <summary>
		/// This is simulated time advanced only by Engine.Step, whereas Unity reads the real clock
		/// since startup.
		/// </summary>
		public static float realtimeSinceStartup
		{
			get { return (float)m_RealTime; }
		}

		public static int frameCount
		{
			get { return m_FrameCount; }
		}

		public static float timeSinceLevelLoad
		{
			get { return (float)(m_Time - m_LevelLoadTime); }
		}

		internal static void ResetState()
		{
			m_Time = 0;
			m_DeltaTime = 0f;
			m_FixedDeltaTime = 0.02f;
			m_FixedTime = 0;
			m_TimeScale = 1f;
			m_RealTime = 0;
			m_FrameCount = 0;
			m_LevelLoadTime = 0;
			m_InFixedStep = false;
		}
	}
}
