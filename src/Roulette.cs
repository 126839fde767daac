/*
 * Spins the object about its local Y axis at rotationSpeed degrees per second. StartSpin picks a
 * randomized speed and duration and runs spin, which slows the wheel linearly to a stop. Spin then
 * waits until the child collider reports a collision and moves the touching rigidbody to
 * resetPosition.
 */
using UnityEngine;
using System.Collections;

public class Roulette : MonoBehaviour {
	
	public float startRotationSpeed = 500.0f;
	public float spinDuration = 10f;
	public Transform resetPosition;
	public Collider childCollider;
	private ChildCollision childCol;
	
	private float rotationSpeed = 0;
	
	// Use this for initialization
	void Start () {
		// Adds a ChildCollision component to the child collider's object so spin can see what
		// touches it.
		childCol = childCollider.gameObject.AddComponent<ChildCollision>();
	}
	
	// Update is called once per frame
	void Update () {
		transform.localEulerAngles += new Vector3 (0, rotationSpeed * Time.deltaTime, 0);
	}
	
	public void StartSpin() {
		// Ends any spin in progress, so only one spin coroutine sets the speed.
		StopAllCoroutines();
		
		// vary the force with 20%:
		float variedSpeed = startRotationSpeed + Random.Range(-0.2f * startRotationSpeed, 0.2f * startRotationSpeed);
		// With the defaults, speed lands between 400 and 600, and duration between 8 and 12
		// seconds.
		float variedDuration = spinDuration + Random.Range(-0.2f * spinDuration, 0.2f * spinDuration);
		StartCoroutine(spin(variedSpeed, variedDuration));
	}
	
	private IEnumerator spin(float speed, float duration){
		float time = 0;

		while(time < duration) {
			rotationSpeed = Mathf.Lerp(speed, 0f, time / duration);
			
			time += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}

		rotationSpeed = 0;
		while(!childCol.HasCollision) {
			yield return new WaitForEndOfFrame();
		}
		childCol.CollidedRigidbody.transform.position = resetPosition.position;
	}
}
