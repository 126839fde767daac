/*
 * Sets the playback speed of the Animation component's default clip to speed, which is triple
 * speed by default.
 */
using UnityEngine;

public class SpeedyAnim : MonoBehaviour {
	public float speed = 3f;
	
	void Start() {
		animation[animation.clip.name].speed = speed;
	}
}
