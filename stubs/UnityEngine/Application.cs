// Stand-in for the Unity engine (UnityEngine): Application, level loading, quit, paths, reachability and the log callback.
using System;
using System.IO;

namespace UnityEngine
{
	public enum LogType
	{
		Error = 0,
		Warning = 2,
		Log = 3,
		Exception = 4
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2
	}

	public sealed class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		internal static string m_LoadedLevelName = "";
		internal static LogCallback m_LogCallback;

		// Host-side setter: what the game sees as the device's connection.
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static string loadedLevelName
		{
			get { return m_LoadedLevelName; }
		}

		public static bool isLoadingLevel
		{
			get { return Engine.loads.Count > 0; }
		}

		public static bool isEditor
		{
			get { return false; }
		}

		// The folder for saved data: the ARENA_DATA_DIR environment variable, else "ArenaData" in the temp folder.
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("ARENA_DATA_DIR");
				if (string.IsNullOrEmpty(dir))
				{
					dir = Path.Combine(Path.GetTempPath(), "ArenaData");
				}
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		// The load happens at the end of the current frame (Engine.Step), as Unity does.
		public static void LoadLevel(string name)
		{
			Engine.QueueLoad(name, false, false);
		}

		// The load happens at the end of the next frame; the operation is done from then on.
		public static AsyncOperation LoadLevelAsync(string name)
		{
			return Engine.QueueLoad(name, false, true);
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			return Engine.QueueLoad(name, true, true);
		}

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			Engine.QuitRequested = true;
		}

		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL: " + url);
		}

		public static void RegisterLogCallback(LogCallback handler)
		{
			m_LogCallback = handler;
		}

		internal static void ResetState()
		{
			m_LoadedLevelName = "";
			m_LogCallback = null;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}
	}
}
