// Stand-in for the Unity engine (UnityEngine): KeyCode, the keys the game reads (Unity's values).
namespace UnityEngine
{
	public enum KeyCode
	{
		Tab = 9,
		Escape = 27,
		Space = 32,
		Minus = 45,
		A = 97,
		B = 98,
		C = 99,
		D = 100,
		R = 114,
		S = 115,
		T = 116,
		V = 118,
		W = 119,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		LeftShift = 304,
		Joystick1Button1 = 351,
		Joystick1Button4 = 354,
		Joystick1Button5 = 355,
		Joystick1Button7 = 357,
	}
}
