/*
 * Moves the object straight up by height over one second, waits delay seconds, moves it back down
 * and repeats forever. Each leg starts the next coroutine when it ends.
 */
using UnityEngine;
using System.Collections;

public class ObjectUpAndDown : MonoBehaviour {

	
	public float delay = 5f;
	public float height = 5f;
	
	private Vector3	position;
	private float	bottomHeight;
	private float	topHeight;
	
	
	// Use this for initialization
	void Start () {
		// x and z are cached here and written back on every step, so only y animates.
		position = transform.position;
		bottomHeight = position.y;
		topHeight = bottomHeight + height;
		
		StartCoroutine(Move(true));
	}
	
	private IEnumerator Move(bool up) {
		
		float time = 0;
		float duration = 1;
		float from = up ? bottomHeight : topHeight;
		float to   = up ? topHeight : bottomHeight;
		
		while(time < duration) {
			position.y = Mathf.Lerp(from, to, time / duration);
			transform.position = position;
				
			time += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		// Snaps to the end height because the last lerp step stops short of 1.
		position.y = to;
		transform.position = position;
		
		yield return new WaitForSeconds(delay);
		StartCoroutine(Move(!up));
	}
}
