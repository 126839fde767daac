// Stand-in for the Unity engine (UnityEngine): ConstantForce, adds its force to the body every physics step.
namespace UnityEngine
{
	public class ConstantForce : Behaviour
	{
		// Serialized state (Resources JSON fills this).
		public Vector3 force;

		private void FixedUpdate()
		{
			Rigidbody body = GetComponent<Rigidbody>();
			if (body != null)
			{
				body.AddForce(force, ForceMode.Force);
			}
		}
	}
}
