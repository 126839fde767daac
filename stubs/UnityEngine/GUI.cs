// Stand-in for the Unity engine (UnityEngine): GUI, the immediate-mode controls; nothing is drawn or clicked.
namespace UnityEngine
{
	public class GUI
	{
		private static string nextControlName = string.Empty;
		private static string focusedControlName = string.Empty;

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
			return text;
		}

		/// <summary>Nobody clicks it, so it is never pressed.</summary>
		public static bool Button(Rect position, string text)
		{
			nextControlName = string.Empty;
			return false;
		}

		/// <summary>Host side: no focus, no pending name.</summary>
		public static void Reset()
		{
			nextControlName = string.Empty;
			focusedControlName = string.Empty;
		}
	}
}
