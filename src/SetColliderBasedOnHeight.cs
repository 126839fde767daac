/*
 * Turns all child colliders off while the object's y is above height and back on once it falls
 * below.
 */
using UnityEngine;

public class SetColliderBasedOnHeight : MonoBehaviour {
	public float height;
	
	/// <summary>
	/// Tracks the current side, so colliders are toggled only when height is crossed; a y exactly
	/// equal to height changes nothing.
	/// </summary>
	bool aboveHeight = false;
	
	Object[] Colliders;
	
	void Start() {
		Colliders = GetComponentsInChildren<Collider>();
	}
	
	void Update() {
		if (aboveHeight) {
			if (transform.position.y < height) {
				aboveHeight = false;
				
				foreach(Collider collider in Colliders) {
					collider.enabled = true;
				}
			}
		}
		else {
			if (transform.position.y > height) {
				aboveHeight = true;		
				
				foreach(Collider collider in Colliders) {
					collider.enabled = false;
				}
			}
		}
	}
}
