using UnityEngine;

/// <summary>
/// A target for a challenge: each time Momo hits it, it plays Sound, gives PointsPerHit and fires.
/// Each hit counts for the achievements.
/// </summary>
public class ChallengeTarget : GameTrigger
{
	public int PointsPerHit = 10;
	public AudioClip Sound;

	void OnCollisionEnter(Collision collision)
	{
		if (!isMomo(collision.collider.gameObject))
		{
			return;
		}
		targetHit(Sound, PointsPerHit);
	}
}
