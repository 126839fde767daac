using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Kuton boss. The stage actions (KutonStageOne/Two/Three) drive it: whenever State is Idle
/// they pick the next move (walk, slap, aimed or rapid shots of ninja stars, whirlwind, aerial
/// attack), and each move sets State while it runs and Idle when done. Cooldowns run in game
/// time. Momo striking Kuton (KutonCollision calls OnCollisionWithMomo) costs it a life while it
/// is open to hits: State goes Hit, then LostLife for the stage to react to. While it spins or
/// dives the touch hurts Momo instead.
/// </summary>
public class Kuton : SingletonMonoBehaviour<Kuton>
{
	public int initLifeCount = 9;
	public KutonState State = KutonState.Idle;

	public GameObject NinjaStarPrefab;
	/// <summary>
	/// Stars leave this high above Kuton's position.
	/// </summary>
	public float ThrowHeight = 7f;
	/// <summary>
	/// Degrees between the stars of a rapid volley, which fan out around one aim.
	/// </summary>
	public float RapidSpread = 15f;
	/// <summary>
	/// Momo within this distance on the ground can be slapped; Walk stops at this distance.
	/// </summary>
	public float SlapRange = 20f;
	public float SlapHitTime = 0.4f;
	public float SlapDuration = 1f;
	public float HitTime = 1f;
	public float KillTime = 1f;
	/// <summary>
	/// How long Kuton stays dizzy, open to hits, after a whirlwind or a dive.
	/// </summary>
	public float VulnerableTime = 3f;
	public float AirHeight = 40f;
	public float RiseTime = 1f;
	/// <summary>
	/// A dive lands on Momo when the ball is this close to the landing spot.
	/// </summary>
	public float DiveHitRadius = 10f;

	public string IdleAnimation = "idle";
	public string WalkAnimation = "walk";
	public string SlapAnimation = "slap";
	public string ThrowAnimation = "throw";
	public string WhirlwindAnimation = "whirlwind";
	public string JumpAnimation = "jump";
	public string DiveAnimation = "dive";
	public string DizzyAnimation = "dizzy";
	public string HitAnimation = "hit";
	public string TauntAnimation = "taunt";
	public AudioClip HitSound;

	private int livesLeft;
	private float throwReadyTime;
	private float specialReadyTime;
	private bool inAir;
	private bool harmful;
	private float groundY;
	private GameObject momo;
	private Animation anim;
	private List<NinjaStar> stars = new List<NinjaStar>();

	private float walkSpeedScalar = 1;
	private float slapForceScalar = 1;
	private float groundTimeScalar = 1;
	private float airTimeScalar = 1;
	private float whirlwindDurationScalar = 1;
	private float aerialTargetSpeedScalar = 1;
	private float throwPreperationTimeScalar = 1;
	private float numberOfAimedShotsScalar = 1;
	private float numberOfRapidShotsScalar = 1;

	public int LivesLeft
	{
		get { return livesLeft; }
	}

	protected override void Awake()
	{
		livesLeft = initLifeCount;
		groundY = transform.position.y;
		anim = animation;
		if (anim == null)
		{
			anim = GetComponentInChildren<Animation>();
		}
		base.Awake();
	}

	#region cooldowns
	public void SetThrowCooldown(float seconds)
	{
		throwReadyTime = Time.time + seconds;
	}

	public void SetSpecialCooldown(float seconds)
	{
		specialReadyTime = Time.time + seconds * groundTimeScalar;
	}

	public bool ThrowsOffCooldown()
	{
		return Time.time >= throwReadyTime;
	}

	public bool SpecialOffCooldown()
	{
		return Time.time >= specialReadyTime;
	}
	#endregion

	public bool InAir()
	{
		return inAir;
	}

	public bool MomoSlapable()
	{
		if (inAir || !findMomo())
		{
			return false;
		}
		return flatDistanceToMomo() <= SlapRange;
	}

	/// <summary>
	/// The boss challenge makes every move stronger: each scalar multiplies what the stage
	/// actions pass in.
	/// </summary>
	public void EnableSuperKuton(float walkSpeed, float slapForce, float groundTime, float airTime, float whirlwindDuration, float aerialTargetSpeed, float throwPreperationTime, float numberOfAimedShots, float numberOfRapidShots)
	{
		walkSpeedScalar = walkSpeed;
		slapForceScalar = slapForce;
		groundTimeScalar = groundTime;
		airTimeScalar = airTime;
		whirlwindDurationScalar = whirlwindDuration;
		aerialTargetSpeedScalar = aerialTargetSpeed;
		throwPreperationTimeScalar = throwPreperationTime;
		numberOfAimedShotsScalar = numberOfAimedShots;
		numberOfRapidShotsScalar = numberOfRapidShots;
	}

	#region moves
	/// <summary>
	/// One frame's step toward Momo on the ground, stopping at slap range. State stays Idle.
	/// </summary>
	public void Walk(float speed)
	{
		if (inAir || !findMomo())
		{
			return;
		}
		Vector3 toMomo = flatToMomo();
		float distance = toMomo.magnitude;
		faceMomo();
		if (distance <= SlapRange)
		{
			return;
		}
		float step = Mathf.Min(speed * walkSpeedScalar * Time.deltaTime, distance - SlapRange);
		transform.position += toMomo / distance * step;
		playAnimation(WalkAnimation, false);
	}

	public void Slap(float force)
	{
		startMove(slap(force * slapForceScalar));
	}

	public void AimedShots(float cooldown, float preparationTime, int numberOfShots, float timeBetweenShots, float speed)
	{
		startMove(shots(cooldown, preparationTime, scaledCount(numberOfShots, numberOfAimedShotsScalar), timeBetweenShots, speed, false));
	}

	public void RapidShots(float cooldown, float preparationTime, int numberOfShots, float timeBetweenShots, float speed)
	{
		startMove(shots(cooldown, preparationTime, scaledCount(numberOfShots, numberOfRapidShotsScalar), timeBetweenShots, speed, true));
	}

	public void Whirlwind(float groundTime, float duration, float movementSpeed)
	{
		startMove(whirlwind(groundTime, duration * whirlwindDurationScalar, movementSpeed));
	}

	/// <summary>
	/// Leaps up (unless already in the air) and hovers AirHeight above a spot that chases Momo at
	/// targetSpeed for airTime; with dive it then drops onto the spot in diveDuration, hitting
	/// Momo if the ball is there, and stays dizzy for VulnerableTime. Without dive it stays in the
	/// air and turns Idle.
	/// </summary>
	public void AerialAttack(float airTime, float targetSpeed, float diveDuration, bool dive)
	{
		startMove(aerialAttack(airTime * airTimeScalar, targetSpeed * aerialTargetSpeedScalar, diveDuration, dive));
	}
	#endregion

	/// <summary>
	/// Momo touched the part of Kuton. Open to hits it loses a life; spinning or diving it hurts
	/// Momo.
	/// </summary>
	public void OnCollisionWithMomo(GameObject part)
	{
		if (harmful)
		{
			startMove(kill());
			return;
		}
		switch (State)
		{
		case KutonState.Idle:
		case KutonState.Slapping:
		case KutonState.Attacking:
		case KutonState.Vulnerable:
			if (!inAir && livesLeft > 0)
			{
				startMove(getHit(part));
			}
			break;
		}
	}

	#region coroutines
	private void startMove(IEnumerator move)
	{
		StopAllCoroutines();
		harmful = false;
		StartCoroutine(move);
	}

	private IEnumerator getHit(GameObject part)
	{
		State = KutonState.Hit;
		livesLeft--;
		playAnimation(HitAnimation, true);
		if (HitSound && SingletonMonoBehaviour<AudioManager>.Instance)
		{
			SingletonMonoBehaviour<AudioManager>.Instance.Play(HitSound);
		}
		if (SingletonMonoBehaviour<MomoCam>.Instance)
		{
			SingletonMonoBehaviour<MomoCam>.Instance.CameraShake();
		}
		// The ball bounces off the struck part without losing a life.
		BallController ball = momoBall();
		if (ball)
		{
			ball.StartCoroutine(ball.GetHit(part, "Kuton", false));
		}
		yield return new WaitForSeconds(HitTime);
		State = KutonState.LostLife;
	}

	private IEnumerator kill()
	{
		State = KutonState.Killing;
		harmful = false;
		BallController ball = momoBall();
		if (ball)
		{
			ball.StartCoroutine(ball.GetHit(gameObject, "Kuton", true));
		}
		if (inAir)
		{
			land(transform.position);
		}
		playAnimation(TauntAnimation, true);
		yield return new WaitForSeconds(KillTime);
		State = KutonState.Idle;
	}

	private IEnumerator slap(float force)
	{
		State = KutonState.Slapping;
		faceMomo();
		playAnimation(SlapAnimation, true);
		yield return new WaitForSeconds(SlapHitTime);
		if (MomoSlapable())
		{
			BallController ball = momoBall();
			Rigidbody body = momo.rigidbody;
			if (body != null && !body.isKinematic)
			{
				Vector3 away = flatToMomo().normalized;
				body.AddForce(away * force * body.mass, ForceMode.Impulse);
			}
			if (ball)
			{
				ball.StartCoroutine(ball.GetHit(null, "KutonSlap", false));
			}
		}
		yield return new WaitForSeconds(Mathf.Max(0, SlapDuration - SlapHitTime));
		State = KutonState.Idle;
	}

	private IEnumerator shots(float cooldown, float preparationTime, int numberOfShots, float timeBetweenShots, float speed, bool rapid)
	{
		State = KutonState.Attacking;
		faceMomo();
		playAnimation(ThrowAnimation, true);
		yield return new WaitForSeconds(preparationTime * throwPreperationTimeScalar);
		// A rapid volley aims once and fans out around that aim; aimed shots aim at Momo each time.
		float aim = angleToMomo();
		for (int i = 0; i < numberOfShots; i++)
		{
			float angle;
			if (rapid)
			{
				angle = aim + (i - (numberOfShots - 1) * 0.5f) * RapidSpread * Mathf.Deg2Rad;
			}
			else
			{
				faceMomo();
				angle = angleToMomo();
			}
			throwStar(angle, speed);
			if (i < numberOfShots - 1)
			{
				yield return new WaitForSeconds(timeBetweenShots);
			}
		}
		SetThrowCooldown(cooldown);
		State = KutonState.Idle;
	}

	private IEnumerator whirlwind(float groundTime, float duration, float movementSpeed)
	{
		State = KutonState.Attacking;
		harmful = true;
		// Set at the start too, so a whirlwind cut short by catching Momo is not repeated at once.
		SetSpecialCooldown(groundTime);
		playAnimation(WhirlwindAnimation, true);
		float timer = 0;
		while (timer < duration)
		{
			if (findMomo())
			{
				Vector3 toMomo = flatToMomo();
				float distance = toMomo.magnitude;
				if (distance > 0.01f)
				{
					transform.position += toMomo / distance * Mathf.Min(movementSpeed * Time.deltaTime, distance);
				}
			}
			timer += Time.deltaTime;
			yield return null;
		}
		harmful = false;
		SetSpecialCooldown(groundTime);
		yield return StartCoroutine(dizzy());
	}

	private IEnumerator aerialAttack(float airTime, float targetSpeed, float diveDuration, bool dive)
	{
		State = KutonState.Invulnerable;
		Vector3 target = new Vector3(transform.position.x, groundY, transform.position.z);
		if (!inAir)
		{
			playAnimation(JumpAnimation, true);
			inAir = true;
			float rise = 0;
			while (rise < RiseTime)
			{
				rise += Time.deltaTime;
				transform.position = target + Vector3.up * AirHeight * Mathf.Clamp01(rise / RiseTime);
				yield return null;
			}
		}
		float timer = 0;
		while (timer < airTime)
		{
			if (findMomo())
			{
				Vector3 momoSpot = new Vector3(momo.transform.position.x, groundY, momo.transform.position.z);
				target = Vector3.MoveTowards(target, momoSpot, targetSpeed * Time.deltaTime);
			}
			transform.position = target + Vector3.up * AirHeight;
			timer += Time.deltaTime;
			yield return null;
		}
		if (!dive)
		{
			State = KutonState.Idle;
			yield break;
		}
		State = KutonState.Attacking;
		harmful = true;
		playAnimation(DiveAnimation, true);
		Vector3 from = transform.position;
		float diveTimer = 0;
		while (diveTimer < diveDuration)
		{
			diveTimer += Time.deltaTime;
			transform.position = Vector3.Lerp(from, target, Mathf.Clamp01(diveTimer / diveDuration));
			yield return null;
		}
		land(target);
		if (findMomo() && flatDistanceToMomo() <= DiveHitRadius)
		{
			yield return StartCoroutine(kill());
			yield break;
		}
		harmful = false;
		yield return StartCoroutine(dizzy());
	}

	private IEnumerator dizzy()
	{
		State = KutonState.Vulnerable;
		playAnimation(DizzyAnimation, true);
		yield return new WaitForSeconds(VulnerableTime);
		State = KutonState.Idle;
		playAnimation(IdleAnimation, true);
	}
	#endregion

	private void land(Vector3 spot)
	{
		spot.y = groundY;
		transform.position = spot;
		inAir = false;
		if (SingletonMonoBehaviour<MomoCam>.Instance)
		{
			SingletonMonoBehaviour<MomoCam>.Instance.CameraShake();
		}
	}

	private void throwStar(float rad, float speed)
	{
		NinjaStar star = null;
		foreach (NinjaStar pooled in stars)
		{
			if (pooled && !pooled.gameObject.activeSelf)
			{
				star = pooled;
				break;
			}
		}
		if (star == null)
		{
			if (!NinjaStarPrefab)
			{
				return;
			}
			GameObject go = (GameObject)Instantiate(NinjaStarPrefab, transform.position, Quaternion.identity);
			star = go.GetComponentInChildren<NinjaStar>();
			if (star == null)
			{
				return;
			}
			stars.Add(star);
		}
		star.gameObject.SetRecursivelyActive(true);
		star.transform.position = transform.position + Vector3.up * ThrowHeight;
		star.StartCoroutine(star.Throw(rad, speed));
	}

	private static int scaledCount(int count, float scalar)
	{
		return Mathf.Max(1, Mathf.RoundToInt(count * scalar));
	}

	private bool findMomo()
	{
		if (!momo)
		{
			momo = GameObject.FindGameObjectWithTag("Momo");
		}
		return momo;
	}

	private BallController momoBall()
	{
		if (!findMomo())
		{
			return null;
		}
		return momo.GetComponentInParent<BallController>();
	}

	private Vector3 flatToMomo()
	{
		Vector3 toMomo = momo.transform.position - transform.position;
		toMomo.y = 0;
		return toMomo;
	}

	private float flatDistanceToMomo()
	{
		return flatToMomo().magnitude;
	}

	// Angle in the XZ plane from Kuton to Momo, from +x toward +z, as NinjaStar.Throw takes it.
	private float angleToMomo()
	{
		if (!findMomo())
		{
			return Mathf.Atan2(transform.forward.z, transform.forward.x);
		}
		Vector3 toMomo = flatToMomo();
		return Mathf.Atan2(toMomo.z, toMomo.x);
	}

	private void faceMomo()
	{
		if (!findMomo())
		{
			return;
		}
		Vector3 toMomo = flatToMomo();
		if (toMomo.sqrMagnitude > 0.0001f)
		{
			transform.rotation = Quaternion.LookRotation(toMomo);
		}
	}

	private void playAnimation(string clipName, bool restart)
	{
		if (anim == null || string.IsNullOrEmpty(clipName))
		{
			return;
		}
		if (restart || !anim.IsPlaying(clipName))
		{
			anim.CrossFade(clipName, .2f);
		}
	}
}
