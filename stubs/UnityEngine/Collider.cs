// Stand-in for the Unity engine (UnityEngine): Collider, a shape that touches others; contacts are sent by the host or a test.
namespace UnityEngine
{
	public class Collider : Component
	{
		// Serialized state (Resources JSON fills these).
		public bool enabled = true;
		public bool isTrigger;

		// The Rigidbody on this object or the nearest one above it.
		public Rigidbody attachedRigidbody
		{
			get { return gameObject.GetComponentInParent<Rigidbody>(); }
		}

		// World-space box of the shape; a plain collider has no size of its own.
		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}
	}
}
