using UnityEngine;

/// <summary>
/// A target that plays its animation each time Momo hits it, plays Sound, gives PointsPerHit and
/// fires. Each hit counts for the achievements.
/// </summary>
public class AnimatedTarget : GameTrigger
{
	public int PointsPerHit = 10;
	public AudioClip Sound;

	void OnCollisionEnter(Collision collision)
	{
		if (!isMomo(collision.collider.gameObject))
		{
			return;
		}
		if (animation)
		{
			animation.Play();
		}
		targetHit(Sound, PointsPerHit);
	}
}
