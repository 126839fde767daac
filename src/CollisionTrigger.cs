using UnityEngine;

/// <summary>
/// Fires each time Momo collides with it.
/// </summary>
public class CollisionTrigger : GameTrigger
{
	void OnCollisionEnter(Collision collision)
	{
		if (isMomo(collision.collider.gameObject))
		{
			trigger();
		}
	}
}
