// Stand-in for the Unity engine (UnityEngine): LayerMask, a bit set of layers.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct LayerMask
	{
		public int m_Mask;

		public int value
		{
			get { return m_Mask; }
			set { m_Mask = value; }
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask = new LayerMask();
			mask.m_Mask = intVal;
			return mask;
		}
	}
}
