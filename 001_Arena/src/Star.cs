using UnityEngine;

/// <summary>
/// A star placed in the level. Momo picks it up by passing into it, once: it plays Sound, counts
/// for the achievements, fires and goes away. PointsManager counts the stars picked up.
/// </summary>
public class Star : GameTrigger
{
	public AudioClip Sound;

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
		if (Sound)
		{
			AudioManager.Instance.Play(Sound);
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
