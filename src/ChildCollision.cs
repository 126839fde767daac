using UnityEngine;

/// <summary>
/// Added to a child collider so that its owner can see what touches it: HasCollision stays true
/// while anything is in contact, CollidedRigidbody is the last body that touched it.
/// </summary>
public class ChildCollision : MonoBehaviour
{
	int _contacts;
	Rigidbody _collidedRigidbody;

	public bool HasCollision
	{
		get { return _contacts > 0; }
	}

	public Rigidbody CollidedRigidbody
	{
		get { return _collidedRigidbody; }
	}

	void OnCollisionEnter(Collision collision)
	{
		_contacts++;
		if (collision.rigidbody != null)
		{
			_collidedRigidbody = collision.rigidbody;
		}
	}

	void OnCollisionExit(Collision collision)
	{
		// A contact that began before this component was added may end without having entered.
		_contacts = Mathf.Max(_contacts - 1, 0);
		if (_contacts == 0)
		{
			_collidedRigidbody = null;
		}
	}
}
