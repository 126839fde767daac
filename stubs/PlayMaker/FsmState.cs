// Stand-in for PlayMaker (HutongGames.PlayMaker): FsmState, a named state with its actions and transitions.
namespace HutongGames.PlayMaker
{
	public class FsmState
	{
		private FsmStateAction[] actions = new FsmStateAction[0];
		private Fsm fsm;

		public string Name { get; set; }
		public FsmTransition[] Transitions { get; set; }

		public FsmState()
		{
			Transitions = new FsmTransition[0];
		}

		public FsmState(string name) : this()
		{
			Name = name;
		}

		public FsmStateAction[] Actions
		{
			get { return actions; }
			set
			{
				actions = value ?? new FsmStateAction[0];
				BindActions();
			}
		}

		public Fsm Fsm
		{
			get { return fsm; }
			set
			{
				fsm = value;
				BindActions();
			}
		}

		/// <summary>The transition taken by eventName, or null if this state has none.</summary>
		public FsmTransition GetTransition(string eventName)
		{
			for (int i = 0; i < Transitions.Length; i++)
			{
				if (Transitions[i].EventName == eventName)
				{
					return Transitions[i];
				}
			}
			return null;
		}

		internal bool AllActionsFinished()
		{
			for (int i = 0; i < actions.Length; i++)
			{
				if (!actions[i].Finished)
				{
					return false;
				}
			}
			return true;
		}

		private void BindActions()
		{
			for (int i = 0; i < actions.Length; i++)
			{
				actions[i].State = this;
				actions[i].Fsm = fsm;
			}
		}
	}
}
