using UnityEngine;

/// <summary>
/// A board of targets: each child is one target. When Momo strikes the board, the strike hits if
/// it lands on a standing target (the collider touched is that child's, or without contact points
/// the ball is within TargetRadius of it), which then goes down; anything else is a miss. Each
/// strike raises OnHitTarget and Triggered with PrecisionStrikeTargetEventArgs, whose origin is
/// this board and origin.hit the outcome. Once every target is down, or after DisableTargets,
/// strikes are ignored.
/// </summary>
public class PrecisionStrikeTrigger : GameTrigger
{
	public event TargetEvent OnHitTarget;

	public float TargetRadius = 4f;
	public AudioClip HitSound;
	public AudioClip MissSound;

	/// <summary>
	/// Whether the last strike hit a target.
	/// </summary>
	public bool hit;

	private bool disabled;

	void OnEnable()
	{
		disabled = false;
	}

	void OnCollisionEnter(Collision collision)
	{
		if (disabled || collision.collider == null || !isMomo(collision.collider.gameObject))
		{
			return;
		}
		Transform target = null;
		if (collision.contacts.Length > 0 && collision.contacts[0].thisCollider != null)
		{
			Transform struck = collision.contacts[0].thisCollider.transform;
			if (struck != transform && struck.IsChildOf(transform))
			{
				target = standingTargetAbove(struck);
			}
		}
		else
		{
			target = nearestStandingTarget(collision.collider.transform.position);
		}
		if (!anyStanding())
		{
			return;
		}
		strike(target);
	}

	private void strike(Transform target)
	{
		hit = target != null;
		if (hit)
		{
			target.gameObject.SetRecursivelyActive(false);
		}
		AudioClip clip = hit ? HitSound : MissSound;
		if (clip && SingletonMonoBehaviour<AudioManager>.Instance)
		{
			SingletonMonoBehaviour<AudioManager>.Instance.Play(clip);
		}
		PrecisionStrikeTargetEventArgs args = new PrecisionStrikeTargetEventArgs(this);
		if (OnHitTarget != null)
		{
			OnHitTarget(args);
		}
		trigger(args);
	}

	/// <summary>
	/// Takes every target down and ignores strikes from now on.
	/// </summary>
	public void DisableTargets()
	{
		disabled = true;
		for (int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).gameObject.SetRecursivelyActive(false);
		}
	}

	// The direct child of this board that holds the struck collider, if it still stands.
	private Transform standingTargetAbove(Transform struck)
	{
		while (struck.parent != transform)
		{
			struck = struck.parent;
		}
		return struck.gameObject.activeSelf ? struck : null;
	}

	private Transform nearestStandingTarget(Vector3 position)
	{
		Transform nearest = null;
		float nearestDistance = TargetRadius;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (!child.gameObject.activeSelf)
			{
				continue;
			}
			float distance = Vector3.Distance(child.position, position);
			if (distance <= nearestDistance)
			{
				nearest = child;
				nearestDistance = distance;
			}
		}
		return nearest;
	}

	private bool anyStanding()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			if (transform.GetChild(i).gameObject.activeSelf)
			{
				return true;
			}
		}
		return false;
	}
}
