// Stand-in for PlayMaker (HutongGames.PlayMaker): CheckForComponentAttribute, the component a GameObject field's target must carry.
using System;

namespace HutongGames.PlayMaker
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class CheckForComponentAttribute : Attribute
	{
		public Type ComponentType { get; private set; }

		public CheckForComponentAttribute(Type componentType)
		{
			ComponentType = componentType;
		}
	}
}
