// Stand-in for the Unity engine (UnityEngine): HideInInspector, hides a serialized field in the editor.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}
}
