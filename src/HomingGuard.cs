using UnityEngine;

/// <summary>
/// Makes the guard on the same object stalk Momo: while enabled, and while the guard stands on
/// the ground unconfused and undefeated, it walks toward the ball at Speed, facing it, and stops
/// StopDistance short of it.
/// </summary>
public class HomingGuard : MonoBehaviour
{
	public float Speed = 20f;
	public float StopDistance = 5f;
	public string WalkAnimation = "walk";

	private Guard guard;
	private GameObject momo;

	void Start()
	{
		guard = GetComponent<Guard>();
	}

	void Update()
	{
		if (guard == null)
		{
			guard = GetComponent<Guard>();
		}
		if (guard == null || guard.Defeated || !guard.Landed || guard.IsVulnerable)
		{
			return;
		}
		if (!momo)
		{
			momo = GameObject.FindGameObjectWithTag("Momo");
			if (!momo)
			{
				return;
			}
		}
		Vector3 toMomo = momo.transform.position - transform.position;
		toMomo.y = 0;
		float distance = toMomo.magnitude;
		if (distance <= StopDistance)
		{
			return;
		}
		float step = Mathf.Min(Speed * Time.deltaTime, distance - StopDistance);
		transform.position += toMomo / distance * step;
		transform.rotation = Quaternion.LookRotation(toMomo);
		Animation anim = animation != null ? animation : GetComponentInChildren<Animation>();
		if (anim != null && !anim.IsPlaying(WalkAnimation))
		{
			anim.CrossFade(WalkAnimation, .2f);
		}
	}
}
