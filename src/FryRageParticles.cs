/*
 * This is a coroutine and must be started with StartCoroutine; sparks and shockwave emit for a
 * single frame, while the ball keeps emitting for waitTime more seconds.
 */
using UnityEngine;
using System.Collections;

public class FryRageParticles : MonoBehaviour {

public ParticleEmitter sparks;
public ParticleEmitter ball;
public ParticleEmitter shockwave;
public float waitTime = 1.0f;

	public IEnumerator explode() {
		
		sparks.emit = true;
		ball.emit = true;
		shockwave.emit = true;
		
		yield return new WaitForEndOfFrame();
		
		sparks.emit = false;
		shockwave.emit = false;

		yield return new WaitForSeconds(waitTime);
		
		ball.emit = false;
		
	}
}
