// Stand-in for PlayMaker (HutongGames.PlayMaker): Fsm, the state machine that enters states, runs their actions and takes transitions.
using UnityEngine;

namespace HutongGames.PlayMaker
{
	public class Fsm
	{
		// Transitions taken in one go (FINISHED chains through states with no waiting actions);
		// more than this is taken as an endless loop and stopped.
		private const int MaxLoopCount = 1000;

		private FsmState[] states = new FsmState[0];
		// True while actions of this FSM are being called; an Event sent then is only noted in
		// pendingState and taken once the current action returns.
		private bool busy;
		private FsmState pendingState;
		// How many of the active state's actions got OnEnter (fewer when an event left early).
		private int enteredActions;

		public string Name { get; set; }
		public string StartState { get; set; }
		public MonoBehaviour Owner { get; set; }
		public FsmState ActiveState { get; private set; }

		public FsmState[] States
		{
			get { return states; }
			set
			{
				states = value ?? new FsmState[0];
				for (int i = 0; i < states.Length; i++)
				{
					states[i].Fsm = this;
				}
			}
		}

		public string ActiveStateName
		{
			get { return ActiveState != null ? ActiveState.Name : ""; }
		}

		public GameObject GameObject
		{
			get { return Owner != null ? Owner.gameObject : null; }
		}

		public FsmState GetState(string stateName)
		{
			for (int i = 0; i < states.Length; i++)
			{
				if (states[i].Name == stateName)
				{
					return states[i];
				}
			}
			return null;
		}

		/// <summary>The owner's GameObject, or the one the field names; null for a null field.</summary>
		public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault)
		{
			if (ownerDefault == null)
			{
				return null;
			}
			if (ownerDefault.OwnerOption == OwnerDefaultOption.UseOwner)
			{
				return GameObject;
			}
			return ownerDefault.GameObject != null ? ownerDefault.GameObject.Value : null;
		}

		/// <summary>Enters the state named by StartState (the first state if none is named).</summary>
		public void Start()
		{
			States = states;
			FsmState start = GetState(StartState);
			if (start == null && string.IsNullOrEmpty(StartState) && states.Length > 0)
			{
				start = states[0];
			}
			if (start == null)
			{
				Debug.LogError("Fsm " + Name + ": no start state " + StartState);
				return;
			}
			SwitchTo(start);
		}

		/// <summary>
		/// Takes the active state's transition for eventName. Sent while an action of this FSM is
		/// running, the switch happens once that action returns and the rest of the state's
		/// actions are not called.
		/// </summary>
		public void Event(string eventName)
		{
			if (ActiveState == null)
			{
				return;
			}
			FsmTransition transition = ActiveState.GetTransition(eventName);
			if (transition == null)
			{
				return;
			}
			FsmState target = GetState(transition.ToState);
			if (target == null)
			{
				Debug.LogError("Fsm " + Name + ": missing state " + transition.ToState);
				return;
			}
			if (busy)
			{
				if (pendingState == null)
				{
					pendingState = target;
				}
				return;
			}
			SwitchTo(target);
		}

		/// <summary>One Update pass: OnUpdate on each unfinished action of the active state.</summary>
		public void Update()
		{
			RunPass(false);
		}

		/// <summary>One FixedUpdate pass: OnFixedUpdate on each unfinished action of the active state.</summary>
		public void FixedUpdate()
		{
			RunPass(true);
		}

		private void RunPass(bool fixedStep)
		{
			if (ActiveState == null || busy)
			{
				return;
			}
			busy = true;
			pendingState = null;
			FsmStateAction[] actions = ActiveState.Actions;
			for (int i = 0; i < actions.Length && pendingState == null; i++)
			{
				if (!actions[i].Finished)
				{
					if (fixedStep)
					{
						actions[i].OnFixedUpdate();
					}
					else
					{
						actions[i].OnUpdate();
					}
				}
			}
			busy = false;
			TakeNextTransition();
		}

		private void TakeNextTransition()
		{
			FsmState next = pendingState != null ? pendingState : FinishedTarget();
			if (next != null)
			{
				SwitchTo(next);
			}
		}

		/// <summary>The FINISHED transition's state once every action of the active state is done.</summary>
		private FsmState FinishedTarget()
		{
			if (ActiveState == null || !ActiveState.AllActionsFinished())
			{
				return null;
			}
			FsmTransition transition = ActiveState.GetTransition("FINISHED");
			return transition != null ? GetState(transition.ToState) : null;
		}

		/// <summary>
		/// Exits the active state and enters target, then follows any event sent from OnEnter or a
		/// FINISHED reached at once, until a state waits for later frames.
		/// </summary>
		private void SwitchTo(FsmState target)
		{
			busy = true;
			int loops = 0;
			FsmState next = target;
			while (next != null)
			{
				if (++loops > MaxLoopCount)
				{
					Debug.LogError("Fsm " + Name + ": loop count exceeded in state " + next.Name);
					break;
				}
				if (ActiveState != null)
				{
					FsmStateAction[] exiting = ActiveState.Actions;
					for (int i = 0; i < enteredActions && i < exiting.Length; i++)
					{
						exiting[i].OnExit();
					}
				}
				pendingState = null;
				ActiveState = next;
				next.Fsm = this;
				FsmStateAction[] actions = next.Actions;
				for (int i = 0; i < actions.Length; i++)
				{
					actions[i].Finished = false;
				}
				enteredActions = 0;
				for (int i = 0; i < actions.Length && pendingState == null; i++)
				{
					enteredActions++;
					actions[i].OnEnter();
				}
				next = pendingState != null ? pendingState : FinishedTarget();
			}
			pendingState = null;
			busy = false;
		}
	}
}
