using UnityEngine;

/// <summary>
/// A star placed in the level. Momo picks it up by passing into it, once: it gives Points with the
/// star multiplier of quick pickups, plays Sound higher with each, counts for the achievements,
/// fires and goes away. PointsManager counts the stars picked up.
/// </summary>
public class Star : GameTrigger
{
	public AudioClip Sound;
	public int Points = 100;

	private bool hasBeenPickedUp;

	public bool HasBeenPickedUp
	{
		get { return hasBeenPickedUp; }
	}

	void OnTriggerEnter(Collider other)
	{
		if (hasBeenPickedUp || !isMomo(other.gameObject))
		{
			return;
		}
		hasBeenPickedUp = true;
		PointsManager points = PointsManager.Instance;
		int pitch = 0;
		if (points)
		{
			points.AddPointsWithMultiplier(Points, transform.position, out pitch);
		}
		if (Sound)
		{
			AudioManager.Instance.Play(Sound, false, this);
			if (points && points.PitchIncrementationCurve != null)
			{
				AudioManager.Instance.SetPitch(Sound, this, points.PitchIncrementationCurve.Evaluate(pitch));
			}
		}
		if (collider)
		{
			collider.enabled = false;
		}
		if (AchievementManager.Instance)
		{
			AchievementManager.Instance.OnStarPickup();
		}
		trigger();
		gameObject.SetRecursivelyActive(false);
	}
}
