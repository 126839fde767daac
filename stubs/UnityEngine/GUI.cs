// Stand-in for the Unity engine (UnityEngine): GUI, the immediate-mode controls; nothing is drawn or clicked; what they show is recorded.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUI
	{
		private static string nextControlName = string.Empty;
		private static string focusedControlName = string.Empty;

		/// <summary>Host side: the texts the controls showed in this frame's OnGUI.</summary>
		public static readonly List<string> Shown = new List<string>();

		public static void SetNextControlName(string name)
		{
			nextControlName = name;
		}

		/// <summary>Gives the keyboard focus to the control of that name (the host's way to focus one).</summary>
		public static void FocusControl(string name)
		{
			focusedControlName = name == null ? string.Empty : name;
		}

		public static string GetNameOfFocusedControl()
		{
			return focusedControlName;
		}

		/// <summary>Nobody types into it, so the text comes back unchanged.</summary>
		public static string TextArea(Rect position, string text)
		{
			nextControlName = string.Empty;
			Shown.Add(text);
			return text;
		}

		/// <summary>Nobody clicks it, so it is never pressed.</summary>
		public static bool Button(Rect position, string text)
		{
			nextControlName = string.Empty;
			Shown.Add(text);
			return false;
		}

		internal static void BeginFrame()
		{
			Shown.Clear();
		}

		/// <summary>Host side: no focus, no pending name, nothing shown.</summary>
		public static void Reset()
		{
			Shown.Clear();
			nextControlName = string.Empty;
			focusedControlName = string.Empty;
		}
	}
}
