// Stand-in for PlayMaker (HutongGames.PlayMaker): RequiredFieldAttribute, marks an action field that must be set.
using System;

namespace HutongGames.PlayMaker
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RequiredFieldAttribute : Attribute
	{
	}
}
