/*
 * Any collision removes the key object and adds one key to the inventory.
 */
using UnityEngine;

internal class Key : MonoBehaviour {
	void OnCollisionEnter ()
	{
		Destroy(gameObject);
		SingletonMonoBehaviour<InventoryManager>.Instance.AddKey();
	}
}
