// Stand-in for the Unity engine (UnityEngine): Input, the keyboard, mouse, touch and tilt state, fed by the host.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum DeviceOrientation
	{
		LandscapeRight
	}

	public static class Input
	{
		private const int MouseButtonCount = 7;

		private static HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		private static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		private static HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		private static bool[] mouseHeld = new bool[MouseButtonCount];
		private static bool[] mouseDown = new bool[MouseButtonCount];
		private static bool[] mouseUp = new bool[MouseButtonCount];
		private static Dictionary<string, float> axes = new Dictionary<string, float>();
		private static Touch[] currentTouches = new Touch[0];
		private static Vector3 currentMousePosition = Vector3.zero;
		private static Vector3 currentAcceleration = Vector3.zero;
		private static string currentInputString = string.Empty;

		// ---- Unity's API ----

		public static bool GetKey(KeyCode key)
		{
			return keysHeld.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keysDown.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return keysUp.Contains(key);
		}

		public static bool GetMouseButton(int button)
		{
			return button >= 0 && button < MouseButtonCount && mouseHeld[button];
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button >= 0 && button < MouseButtonCount && mouseDown[button];
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button >= 0 && button < MouseButtonCount && mouseUp[button];
		}

		/// <summary>
		/// The value the host set for the axis (a joystick), or the one the axis keys give
		/// (Vertical: up/W and down/S, Horizontal: right/D and left/A), whichever is larger.
		/// No smoothing: the key part jumps to -1, 0 or 1.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			float stick = 0f;
			axes.TryGetValue(axisName, out stick);
			float keys = 0f;
			if (axisName == "Vertical")
			{
				keys = KeyAxis(KeyCode.UpArrow, KeyCode.W, KeyCode.DownArrow, KeyCode.S);
			}
			else if (axisName == "Horizontal")
			{
				keys = KeyAxis(KeyCode.RightArrow, KeyCode.D, KeyCode.LeftArrow, KeyCode.A);
			}
			return Mathf.Abs(keys) > Mathf.Abs(stick) ? keys : stick;
		}

		public static Vector3 mousePosition
		{
			get { return currentMousePosition; }
		}

		public static int touchCount
		{
			get { return currentTouches.Length; }
		}

		public static Touch GetTouch(int index)
		{
			return currentTouches[index];
		}

		public static Vector3 acceleration
		{
			get { return currentAcceleration; }
		}

		/// <summary>The characters typed during this frame.</summary>
		public static string inputString
		{
			get { return currentInputString; }
		}

		// ---- Host side (not Unity's API) ----

		/// <summary>Presses or releases a key; a change shows as Down or Up for the current frame.</summary>
		public static void SetKey(KeyCode key, bool held)
		{
			if (held && keysHeld.Add(key))
			{
				keysDown.Add(key);
			}
			else if (!held && keysHeld.Remove(key))
			{
				keysUp.Add(key);
			}
		}

		/// <summary>Presses or releases a mouse button (0 left, 1 right, 2 middle).</summary>
		public static void SetMouseButton(int button, bool held)
		{
			if (held && !mouseHeld[button])
			{
				mouseDown[button] = true;
			}
			else if (!held && mouseHeld[button])
			{
				mouseUp[button] = true;
			}
			mouseHeld[button] = held;
		}

		public static void SetMousePosition(Vector3 position)
		{
			currentMousePosition = position;
		}

		/// <summary>The fingers on the screen this frame; the array is copied.</summary>
		public static void SetTouches(Touch[] newTouches)
		{
			currentTouches = newTouches == null ? new Touch[0] : (Touch[])newTouches.Clone();
		}

		/// <summary>
		/// Called by the frame loop at the end of each frame: Down and Up flags and typed text
		/// last one frame; touches that began or moved become stationary, ended ones are lifted.
		/// </summary>
		public static void NextFrame()
		{
			keysDown.Clear();
			keysUp.Clear();
			for (int i = 0; i < MouseButtonCount; i++)
			{
				mouseDown[i] = false;
				mouseUp[i] = false;
			}
			currentInputString = string.Empty;

			List<Touch> kept = new List<Touch>();
			for (int i = 0; i < currentTouches.Length; i++)
			{
				Touch t = currentTouches[i];
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
				{
					continue;
				}
				t.phase = TouchPhase.Stationary;
				t.deltaPosition = Vector2.zero;
				kept.Add(t);
			}
			currentTouches = kept.ToArray();
		}

		/// <summary>Back to no keys, buttons, touches, axes or tilt.</summary>
		public static void Reset()
		{
			keysHeld.Clear();
			keysDown.Clear();
			keysUp.Clear();
			for (int i = 0; i < MouseButtonCount; i++)
			{
				mouseHeld[i] = false;
				mouseDown[i] = false;
				mouseUp[i] = false;
			}
			axes.Clear();
			currentTouches = new Touch[0];
			currentMousePosition = Vector3.zero;
			currentAcceleration = Vector3.zero;
			currentInputString = string.Empty;
		}

		private static float KeyAxis(KeyCode positive, KeyCode altPositive, KeyCode negative, KeyCode altNegative)
		{
			float value = 0f;
			if (GetKey(positive) || GetKey(altPositive))
			{
				value += 1f;
			}
			if (GetKey(negative) || GetKey(altNegative))
			{
				value -= 1f;
			}
			return value;
		}
	}
}
