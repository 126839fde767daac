// Stand-in for PlayMaker (HutongGames.PlayMaker): FsmFloat, a named FSM variable holding a float.
namespace HutongGames.PlayMaker
{
	public class FsmFloat
	{
		public string Name { get; set; }
		public float Value { get; set; }

		public FsmFloat()
		{
			Name = "";
			Value = 0f;
		}

		public FsmFloat(float value) : this()
		{
			Value = value;
		}

		public static implicit operator FsmFloat(float value)
		{
			return new FsmFloat(value);
		}
	}
}
