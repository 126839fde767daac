/*
 * With a key, a collision spends it and destroys the cage; otherwise the cage animates and
 * bounces.
 */
using UnityEngine;

public class Cage : Bouncer {
	void OnCollisionEnter (Collision c)
	{
		if (SingletonMonoBehaviour<InventoryManager>.Instance.KeyCount > 0)
		{
			SingletonMonoBehaviour<InventoryManager>.Instance.RemoveKey();
			Destroy(gameObject);
		}
		else
		{
			this.animation.Play();
			base.OnCollisionEnter(c);
		}
	}
}
