// Stand-in for the Unity engine (UnityEngine): WrapMode, what a clip does at its end (Unity's values).
namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}
}
