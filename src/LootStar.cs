using UnityEngine;

/// <summary>
/// A star that is dropped: it flies up and falls to a given height, then waits there for Momo
/// until its lifetime runs out (TimeOut) and it goes away. Picking it up plays one of Sound, counts for
/// the achievements and fires.
/// </summary>
public class LootStar : Loot
{
	public event TimeOutEventHandler TimeOut;

	public AudioClip[] Sound;

	private bool dropped;
	private bool falling;
	private float timeLeft;
	private Vector3 velocity;
	private Vector3 gravity;
	private float landingHeight;

	/// <summary>
	/// The star starts at its position with velocity upVelocity (plus the velocity of source, the
	/// body that drops it, if one is given), speeds up by gravity every second and stops at the
	/// world height landingHeight. It times out lifetime seconds after it has landed; a lifetime
	/// of 0 or less never times out.
	/// </summary>
	public void Drop(float lifetime, Vector3 upVelocity, Vector3 gravity, Rigidbody source, float landingHeight)
	{
		timeLeft = lifetime;
		velocity = upVelocity;
		if (source)
		{
			velocity += source.velocity;
		}
		this.gravity = gravity;
		this.landingHeight = landingHeight;
		falling = true;
		dropped = true;
		pickedUp = false;
	}

	void Update()
	{
		if (!dropped || IsPaused)
		{
			return;
		}
		float deltaTime = Time.deltaTime;
		if (falling)
		{
			velocity += gravity * deltaTime;
			Vector3 position = transform.position + velocity * deltaTime;
			if (velocity.y <= 0f && position.y <= landingHeight)
			{
				position.y = landingHeight;
				falling = false;
			}
			transform.position = position;
		}
		else if (timeLeft > 0f)
		{
			timeLeft -= deltaTime;
			if (timeLeft <= 0f)
			{
				timeOut();
			}
		}
	}

	private void timeOut()
	{
		dropped = false;
		pickedUp = true;
		if (collider)
		{
			collider.enabled = false;
		}
		gameObject.SetRecursivelyActive(false);
		if (TimeOut != null)
		{
			TimeOut();
		}
	}

	protected override void pickUp()
	{
		dropped = false;
		if (Sound != null && Sound.Length > 0)
		{
			sound(Sound[Random.Range(0, Sound.Length)]);
		}
		if (AchievementManager.Instance)
		{
			AchievementManager.Instance.OnStarPickup();
		}
		base.pickUp();
	}

	protected virtual void sound(AudioClip clip)
	{
		SingletonMonoBehaviour<AudioManager>.Instance.Play(clip);
	}
}
