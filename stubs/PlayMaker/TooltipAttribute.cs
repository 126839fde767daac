// Stand-in for PlayMaker (HutongGames.PlayMaker): TooltipAttribute, the help text of an action or of one of its fields.
using System;

namespace HutongGames.PlayMaker
{
	[AttributeUsage(AttributeTargets.All)]
	public sealed class TooltipAttribute : Attribute
	{
		public string Text { get; private set; }

		public TooltipAttribute(string text)
		{
			Text = text;
		}
	}
}
