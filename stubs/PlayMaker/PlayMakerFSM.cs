// Stand-in for PlayMaker (HutongGames.PlayMaker): PlayMakerFSM, the component that runs an Fsm from its Unity messages.
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
	private Fsm fsm = new Fsm();

	public Fsm Fsm
	{
		get
		{
			fsm.Owner = this;
			return fsm;
		}
	}

	public FsmState[] FsmStates
	{
		get { return Fsm.States; }
	}

	private void Start()
	{
		Fsm.Start();
	}

	private void Update()
	{
		fsm.Update();
	}

	private void FixedUpdate()
	{
		fsm.FixedUpdate();
	}
}
