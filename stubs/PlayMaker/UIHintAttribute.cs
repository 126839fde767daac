// Stand-in for PlayMaker (HutongGames.PlayMaker): UIHintAttribute, how the editor shows an action field, with the hints used.
using System;

namespace HutongGames.PlayMaker
{
	public enum UIHint
	{
		Animation,
		TextArea
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class UIHintAttribute : Attribute
	{
		public UIHint Hint { get; private set; }

		public UIHintAttribute(UIHint hint)
		{
			Hint = hint;
		}
	}
}
