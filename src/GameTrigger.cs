using System;
using UnityEngine;

/// <summary>
/// Something in a level that tells challenges and scripts when it is set off. Triggered is raised
/// on every trigger() call; IsTriggered turns true at the first one and stays true.
/// </summary>
public class GameTrigger : MonoBehaviour
{
	/// <summary>
	/// Momo, the player's ball, is on layer 8, as Bouncer, CanonDrain and KutonCollision read it.
	/// Only Momo sets off the triggers, targets and pickups.
	/// </summary>
	public const int MomoLayer = 8;

	public event TriggerEvent Triggered;

	protected bool isTriggered;

	public bool IsTriggered
	{
		get { return isTriggered; }
	}

	protected virtual void trigger()
	{
		trigger(EventArgs.Empty);
	}

	/// <summary>
	/// Subclasses that have more to tell pass their own EventArgs here.
	/// </summary>
	protected virtual void trigger(EventArgs args)
	{
		isTriggered = true;
		if (Triggered != null)
		{
			Triggered(this, args);
		}
	}

	/// <summary>
	/// A target hit by Momo: plays sound, gives points where it stands, counts for the
	/// achievements and fires.
	/// </summary>
	protected void targetHit(AudioClip sound, int points)
	{
		if (sound)
		{
			AudioManager.Instance.Play(sound);
		}
		if (points > 0 && PointsManager.Instance)
		{
			PointsManager.Instance.AddPoints(points, transform.position);
		}
		if (AchievementManager.Instance)
		{
			AchievementManager.Instance.OnTargetHit();
		}
		trigger();
	}

	protected static bool isMomo(GameObject other)
	{
		return other != null && other.layer == MomoLayer;
	}
}
