// Stand-in for the Unity engine (UnityEngine): Debug, the log (standard output and the registered log callback).
using System;

namespace UnityEngine
{
	public sealed class Debug
	{
		public static void Log(object message)
		{
			Write(message, LogType.Log, "");
		}

		public static void Log(object message, Object context)
		{
			Write(message, LogType.Log, "");
		}

		public static void LogWarning(object message)
		{
			Write(message, LogType.Warning, "");
		}

		public static void LogWarning(object message, Object context)
		{
			Write(message, LogType.Warning, "");
		}

		public static void LogError(object message)
		{
			Write(message, LogType.Error, "");
		}

		public static void LogError(object message, Object context)
		{
			Write(message, LogType.Error, "");
		}

		public static void LogException(Exception exception, Object context)
		{
			if (exception == null)
			{
				return;
			}
			Write(exception.GetType().Name + ": " + exception.Message, LogType.Exception, exception.StackTrace ?? "");
		}

		// Pauses the editor in Unity; a player has no editor, so it only notes it.
		public static void Break()
		{
			Write("Debug.Break", LogType.Log, "");
		}

		private static void Write(object message, LogType type, string stackTrace)
		{
			string text = message == null ? "Null" : message.ToString();
			string prefix = type == LogType.Log ? "" : type.ToString() + ": ";
			Console.WriteLine(prefix + text);
			if (type == LogType.Exception && stackTrace.Length > 0)
			{
				Console.WriteLine(stackTrace);
			}
			Application.LogCallback callback = Application.m_LogCallback;
			if (callback != null)
			{
				callback(text, stackTrace, type);
			}
		}
	}
}
