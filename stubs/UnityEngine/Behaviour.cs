// Stand-in for the Unity engine (UnityEngine): Behaviour, a component that can be enabled and disabled.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		// Enabling or disabling a behaviour on an active object sends OnEnable / OnDisable.
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
				{
					return;
				}
				m_Enabled = value;
				if (destroyed || ReferenceEquals(m_GameObject, null) || !awoken || !m_GameObject.activeInHierarchy)
				{
					return;
				}
				Engine.SendMessageTo(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}
}
