// Stand-in for PlayMaker (HutongGames.PlayMaker): FsmBool, a named FSM variable holding a bool.
namespace HutongGames.PlayMaker
{
	public class FsmBool
	{
		public string Name { get; set; }
		public bool Value { get; set; }

		public FsmBool()
		{
			Name = "";
			Value = false;
		}

		public FsmBool(bool value) : this()
		{
			Value = value;
		}

		public static implicit operator FsmBool(bool value)
		{
			return new FsmBool(value);
		}
	}
}
