/*
 * Drops the object in from above, bounces it once and, after End, sinks it and deactivates it.
 * Start lifts it DropSpeed * DropTime = 400 * 1.2 = 480 units above its resting point, or hides it
 * at once when OnlyDropOnLessThen3Hearts is set and three or more lives remain. Update runs the
 * drop on one timer: a linear fall for 1.2 s, an eased 12-unit rise for 0.35 s, then an eased
 * return for 0.35 s.
 */
using UnityEngine;

public class SpawnObjectWithAnim : MonoBehaviour {
	
	Vector3 origPosition;
	float DropSpeed = 400f;
	float DropTime = 1.2f;
	float BounceTime = .35f;
	float BounceHeight = 12f;
	
	float RemoveDropSpeed = 40f;
	float RemoveDropTime = 2.5f;
	
	float timer;
	
	bool dropped = false;
	bool RemoveAnim = false;
	
	public bool OnlyDropOnLessThen3Hearts;
	
	void Start() {
		origPosition = transform.position;
		
		transform.position = origPosition + Vector3.up * DropSpeed * DropTime;
		
		if (OnlyDropOnLessThen3Hearts && InventoryManager.Instance.LivesLeft >= 3) {
			gameObject.SetRecursivelyActive(false);
		}
	}
	
	void Update() {
		if (!dropped) {
			if (timer <= DropTime) {
				// The first phase runs from timer 0 to 1.2 s, the rise phase from 1.2 to 1.55 s,
				// and the return phase from 1.55 to 1.9 s.
				transform.position = Vector3.Lerp(origPosition + Vector3.up * DropSpeed * DropTime, origPosition, timer / DropTime);
			}
			else if (timer <= DropTime + BounceTime) {
				transform.position = Vector3.Lerp(origPosition, origPosition + Vector3.up * BounceHeight, AnimationCurves.Instance.EaseOut.Evaluate((timer - DropTime) / BounceTime));
			}
			else if (timer <= DropTime + BounceTime + BounceTime) {
				transform.position = Vector3.Lerp(origPosition + Vector3.up * BounceHeight, origPosition, AnimationCurves.Instance.EaseIn.Evaluate((timer - DropTime - BounceTime) / BounceTime));
			}
			else {
				dropped = true;
			}
			
			timer += Time.deltaTime;
		}
		
		// End finishes the drop, so the removal sinks from wherever End found the object.
		if (dropped && RemoveAnim) {
			// Sinks RemoveDropSpeed * RemoveDropTime = 40 * 2.5 = 100 units below the position End
			// recorded, eased over 2.5 s, then deactivates the object.
			if (timer <= RemoveDropTime) {
				transform.position = Vector3.Lerp(origPosition, origPosition + Vector3.down * RemoveDropSpeed * RemoveDropTime, AnimationCurves.Instance.EaseIn.Evaluate(timer / RemoveDropTime));
				
				timer += Time.deltaTime;
			}
			else {
				gameObject.SetRecursivelyActive(false);
			}
		}
	}
	
	/// <summary>
	/// Resets the shared timer for the sink phase and disables colliders, so the object stops
	/// colliding while it sinks.
	/// </summary>
	public void End() {
		RemoveAnim = true;
		dropped = true;
		
		origPosition = transform.position;
		
		timer = 0;
		
		foreach(Collider collider in GetComponentsInChildren<Collider>()) {
			collider.enabled = false;
		}
	}
}
