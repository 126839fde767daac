// Stand-in for PlayMaker (HutongGames.PlayMaker): FsmString, a named FSM variable holding a string.
namespace HutongGames.PlayMaker
{
	public class FsmString
	{
		public string Name { get; set; }
		public string Value { get; set; }

		public FsmString()
		{
			Name = "";
			Value = "";
		}

		public FsmString(string value) : this()
		{
			Value = value;
		}

		public static implicit operator FsmString(string value)
		{
			return new FsmString(value);
		}
	}
}
