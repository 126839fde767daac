// Stand-in for PlayMaker (HutongGames.PlayMaker): HasFloatSliderAttribute, the slider range the editor shows for a float field.
using System;

namespace HutongGames.PlayMaker
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HasFloatSliderAttribute : Attribute
	{
		public float MinValue { get; private set; }
		public float MaxValue { get; private set; }

		public HasFloatSliderAttribute(float minValue, float maxValue)
		{
			MinValue = minValue;
			MaxValue = maxValue;
		}
	}
}
