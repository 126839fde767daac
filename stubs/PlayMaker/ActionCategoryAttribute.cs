// Stand-in for PlayMaker (HutongGames.PlayMaker): ActionCategoryAttribute, the menu group of an action, with the built-in group names used.
using System;

namespace HutongGames.PlayMaker
{
	public enum ActionCategory
	{
		Animation
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActionCategoryAttribute : Attribute
	{
		public string Category { get; private set; }

		public ActionCategoryAttribute(string category)
		{
			Category = category;
		}

		public ActionCategoryAttribute(ActionCategory category)
		{
			Category = category.ToString();
		}
	}
}
