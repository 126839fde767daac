// Stand-in for the Unity engine (UnityEngine): Rigidbody, keeps a body's velocity and flags; forces change velocity, nothing is simulated.
namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5
	}

	public class Rigidbody : Component
	{
		// Serialized state (Resources JSON fills these).
		public float mass = 1f;
		public bool useGravity = true;
		public bool isKinematic;

		public Vector3 velocity;
		public Vector3 angularVelocity;

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public void AddForce(Vector3 force)
		{
			AddForce(force, ForceMode.Force);
		}

		// A kinematic body ignores forces. Force and Acceleration act over one physics step.
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic)
			{
				return;
			}
			float m = mass > 0f ? mass : 1f;
			switch (mode)
			{
				case ForceMode.Force:
					velocity += force * Time.fixedDeltaTime / m;
					break;
				case ForceMode.Acceleration:
					velocity += force * Time.fixedDeltaTime;
					break;
				case ForceMode.Impulse:
					velocity += force / m;
					break;
				case ForceMode.VelocityChange:
					velocity += force;
					break;
			}
		}

		public void MovePosition(Vector3 position)
		{
			transform.position = position;
		}
	}
}
