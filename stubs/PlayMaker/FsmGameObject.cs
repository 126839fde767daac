// Stand-in for PlayMaker (HutongGames.PlayMaker): FsmGameObject, a named FSM variable holding a GameObject.
using UnityEngine;

namespace HutongGames.PlayMaker
{
	public class FsmGameObject
	{
		public string Name { get; set; }
		public GameObject Value { get; set; }

		public FsmGameObject()
		{
			Name = "";
			Value = null;
		}
	}
}
