// Stand-in for the Unity engine (UnityEngine): Collision, what OnCollisionEnter receives; the host or a test fills it.
namespace UnityEngine
{
	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
		public Collider thisCollider;
		public Collider otherCollider;

		public ContactPoint(Vector3 point, Vector3 normal, Collider thisCollider, Collider otherCollider)
		{
			this.point = point;
			this.normal = normal;
			this.thisCollider = thisCollider;
			this.otherCollider = otherCollider;
		}
	}

	public class Collision
	{
		// The other collider and its body.
		public Collider collider;
		public Rigidbody rigidbody;
		public ContactPoint[] contacts = new ContactPoint[0];
		public Vector3 impactForceSum;

		public Collision(Collider other)
		{
			collider = other;
			rigidbody = other != null ? other.attachedRigidbody : null;
		}

		// The body's object when there is a body, else the collider's, as in Unity.
		public GameObject gameObject
		{
			get
			{
				if (rigidbody != null)
				{
					return rigidbody.gameObject;
				}
				return collider != null ? collider.gameObject : null;
			}
		}

		public Transform transform
		{
			get
			{
				GameObject go = gameObject;
				return go != null ? go.transform : null;
			}
		}
	}
}
