// Stand-in for PlayMaker (HutongGames.PlayMaker): CompoundArrayAttribute, shows parallel array fields as one list in the editor.
using System;

namespace HutongGames.PlayMaker
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class CompoundArrayAttribute : Attribute
	{
		public string Name { get; private set; }
		public string FirstArrayName { get; private set; }
		public string SecondArrayName { get; private set; }

		public CompoundArrayAttribute(string name, string firstArrayName, string secondArrayName)
		{
			Name = name;
			FirstArrayName = firstArrayName;
			SecondArrayName = secondArrayName;
		}
	}
}
