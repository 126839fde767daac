// Stand-in for PlayMaker (HutongGames.PlayMaker): FsmTransition, an event name leading to a state.
namespace HutongGames.PlayMaker
{
	public class FsmTransition
	{
		public string EventName { get; set; }
		public string ToState { get; set; }

		public FsmTransition(string eventName, string toState)
		{
			EventName = eventName;
			ToState = toState;
		}
	}
}
