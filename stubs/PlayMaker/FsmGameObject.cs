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

		public FsmGameObject(GameObject value) : this()
		{
			Value = value;
		}

		public static implicit operator FsmGameObject(GameObject value)
		{
			return new FsmGameObject(value);
		}
	}
}
