// Stand-in for the Unity engine (UnityEngine): HingeJoint, a hinge whose angle follows its motor or spring (kinematic, no forces).
using System;

namespace UnityEngine
{
	[Serializable]
	public struct JointMotor
	{
		public float targetVelocity;
	}

	[Serializable]
	public struct JointSpring
	{
		public float targetPosition;
	}

	[Serializable]
	public struct JointLimits
	{
		public float min;
		public float max;
	}

	public class HingeJoint : Component
	{
		// Serialized state (Resources JSON fills these).
		[SerializeField]
		private JointMotor m_Motor;
		[SerializeField]
		private JointSpring m_Spring;
		[SerializeField]
		private JointLimits m_Limits;
		[SerializeField]
		private bool m_UseMotor;
		[SerializeField]
		private bool m_UseSpring;
		[SerializeField]
		private bool m_UseLimits;

		// The angle moves at the motor's target velocity (degrees per second of game time) while
		// the motor is on; with only the spring on it rests at the spring's target. Limits clamp it.
		[NonSerialized]
		private float _angle;
		[NonSerialized]
		private float _syncedTo = -1f;

		public JointMotor motor
		{
			get { return m_Motor; }
			set
			{
				Sync();
				m_Motor = value;
			}
		}

		public JointSpring spring
		{
			get { return m_Spring; }
			set
			{
				Sync();
				m_Spring = value;
			}
		}

		public JointLimits limits
		{
			get { return m_Limits; }
			set
			{
				Sync();
				m_Limits = value;
			}
		}

		public bool useMotor
		{
			get { return m_UseMotor; }
			set
			{
				Sync();
				m_UseMotor = value;
			}
		}

		public bool useSpring
		{
			get { return m_UseSpring; }
			set
			{
				Sync();
				m_UseSpring = value;
			}
		}

		public float angle
		{
			get
			{
				Sync();
				return _angle;
			}
		}

		private void Sync()
		{
			float now = Time.time;
			if (_syncedTo < 0f)
			{
				_syncedTo = now;
			}
			float dt = now - _syncedTo;
			if (dt < 0f)
			{
				return;
			}
			_syncedTo = now;
			if (m_UseMotor)
			{
				_angle += m_Motor.targetVelocity * dt;
			}
			else if (m_UseSpring)
			{
				_angle = m_Spring.targetPosition;
			}
			if (m_UseLimits)
			{
				_angle = Mathf.Clamp(_angle, m_Limits.min, m_Limits.max);
			}
		}
	}
}
