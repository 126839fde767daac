using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// An owl guard. It stands guard, faces Momo and knocks the ball back when touched. While it is
/// confused (Fry attacks it, BeginConfusion) it is vulnerable: Momo touching it then defeats it,
/// as a bomb's GetHit does at any time. A defeat fires Triggered, counts for the warrior
/// achievement, drops the loot and hides the guard after DefeatedHideDelay. Loot stars picked up
/// raise LootStarCollected; stars that time out raise LootStarTimeOut.
/// </summary>
public class Guard : GameTrigger
{
	public event LootStarCollectedEvent LootStarCollected;
	public event TimeOutEventHandler LootStarTimeOut;

	public LootType LootType = LootType.Stars;
	public GameObject LootPrefab;
	public int MaxLoot = 3;
	public float StarLifetime = 3;
	public float UpForce = 50;
	public float DownForce = 30;
	public float LocalHeight = 0;
	/// <summary>
	/// Sideways speed range of the dropped stars, so they do not land on one spot.
	/// </summary>
	public float LootSpread = 10;

	/// <summary>
	/// How long a confusion lasts unless StopConfusion ends it first.
	/// </summary>
	public float ConfusedTime = 5f;
	/// <summary>
	/// A guard that starts in the air (a spawn drops it later) does not count as landed.
	/// </summary>
	public bool StartInAir = false;
	/// <summary>
	/// Whether a touch of the guard, while it is not vulnerable, costs Momo a life.
	/// </summary>
	public bool TouchCostsLife = false;
	public float DefeatedHideDelay = 1.5f;

	public string Idle = "idle";
	public string ConfusedAnimation = "confused";
	public string DefeatedAnimation = "defeated";
	public AudioClip DefeatedSound;

	protected Animation anim;
	protected GameObject momo;
	protected Vector3 lastKnownPositionOfMomo;

	private GuardState state = GuardState.Idle;
	private float confusionTimer;
	private int numberOfStarsPickedUp;
	private bool started;

	public bool Defeated
	{
		get { return state == GuardState.Defeated; }
	}

	public bool Landed
	{
		get { return state != GuardState.Flying; }
	}

	public bool IsVulnerable
	{
		get { return state == GuardState.Vulnerable; }
	}

	public int NumberOfStarsPickedUp
	{
		get { return numberOfStarsPickedUp; }
	}

	protected virtual void Awake()
	{
		if (StartInAir)
		{
			state = GuardState.Flying;
		}
	}

	protected virtual void Start()
	{
		anim = animation;
		if (anim == null)
		{
			anim = GetComponentInChildren<Animation>();
		}
		findMomo();
		if (momo)
		{
			lastKnownPositionOfMomo = momo.transform.position;
		}
		if (anim != null && !Defeated)
		{
			anim.CrossFade(Idle, .2f);
		}
		started = true;
	}

	protected virtual void Update()
	{
		if (!started)
		{
			return;
		}
		if (state == GuardState.Vulnerable)
		{
			confusionTimer += Time.deltaTime;
			if (confusionTimer >= ConfusedTime)
			{
				StopConfusion();
			}
			return;
		}
		if (state == GuardState.Idle || state == GuardState.Walking)
		{
			findMomo();
			if (momo)
			{
				UpdateGuard();
			}
		}
	}

	/// <summary>
	/// Runs each frame while the guard stands on the ground, unconfused and undefeated, with a
	/// Momo in the scene. Subclasses attack here and call the base at the end.
	/// </summary>
	protected virtual void UpdateGuard()
	{
		if (anim != null && !anim.isPlaying)
		{
			anim.CrossFade(Idle, .2f);
		}
	}

	/// <summary>
	/// Fry's attack: the guard stops attacking and is vulnerable for ConfusedTime.
	/// </summary>
	public void BeginConfusion()
	{
		if (Defeated)
		{
			return;
		}
		stopAttacksAndCoroutines();
		state = GuardState.Vulnerable;
		confusionTimer = 0;
		if (anim != null)
		{
			anim.CrossFade(ConfusedAnimation, .2f);
		}
	}

	public void StopConfusion()
	{
		if (state != GuardState.Vulnerable)
		{
			return;
		}
		state = GuardState.Idle;
		if (anim != null)
		{
			anim.CrossFade(Idle, .2f);
		}
	}

	/// <summary>
	/// A blow that always defeats (a bomb, or Momo while the guard is vulnerable); a defeated
	/// guard ignores it.
	/// </summary>
	public void GetHit()
	{
		if (Defeated)
		{
			return;
		}
		stopAttacksAndCoroutines();
		state = GuardState.Defeated;
		if (anim != null)
		{
			anim.CrossFade(DefeatedAnimation, .2f);
		}
		if (DefeatedSound && SingletonMonoBehaviour<AudioManager>.Instance)
		{
			SingletonMonoBehaviour<AudioManager>.Instance.Play(DefeatedSound);
		}
		if (AchievementManager.Instance)
		{
			AchievementManager.Instance.OnOwlSlain();
		}
		dropLoot();
		trigger();
		if (gameObject.activeInHierarchy && DefeatedHideDelay > 0)
		{
			StartCoroutine(hideAfter(DefeatedHideDelay));
		}
		else
		{
			gameObject.SetRecursivelyActive(false);
		}
	}

	/// <summary>
	/// Called by a spawn that drops the guard in: flying guards are not landed and do not attack.
	/// </summary>
	public void SetLanded(bool landed)
	{
		if (Defeated)
		{
			return;
		}
		if (!landed)
		{
			stopAttacksAndCoroutines();
			state = GuardState.Flying;
		}
		else if (state == GuardState.Flying)
		{
			state = GuardState.Idle;
		}
	}

	/// <summary>
	/// Ends what the guard is doing; subclasses stop their own attacks and call the base.
	/// </summary>
	protected virtual void stopAttacksAndCoroutines()
	{
		StopAllCoroutines();
	}

	/// <summary>
	/// Momo touched the guard (after the touch may have defeated it): an undefeated guard knocks
	/// the ball back.
	/// </summary>
	protected virtual void OnMomoHit()
	{
		if (Defeated || !momo)
		{
			return;
		}
		BallController ball = momo.GetComponentInParent<BallController>();
		if (ball)
		{
			ball.StartCoroutine(ball.GetHit(gameObject, "Guard", TouchCostsLife));
		}
	}

	void OnCollisionEnter(Collision collision)
	{
		if (Defeated || collision.collider == null || !isMomo(collision.collider.gameObject))
		{
			return;
		}
		momo = collision.collider.gameObject;
		if (IsVulnerable)
		{
			GetHit();
		}
		OnMomoHit();
	}

	protected void lookAt(GameObject target)
	{
		if (target)
		{
			lookAt(target.transform.position);
		}
	}

	/// <summary>
	/// Turns the guard about the vertical axis to face the point.
	/// </summary>
	protected void lookAt(Vector3 position)
	{
		Vector3 direction = position - transform.position;
		direction.y = 0;
		if (direction.sqrMagnitude > 0.0001f)
		{
			transform.rotation = Quaternion.LookRotation(direction);
		}
	}

	private void findMomo()
	{
		if (!momo)
		{
			momo = GameObject.FindGameObjectWithTag("Momo");
		}
	}

	private void dropLoot()
	{
		if (!LootPrefab)
		{
			return;
		}
		int count = LootType == LootType.Stars ? MaxLoot : 1;
		for (int i = 0; i < count; i++)
		{
			GameObject go = (GameObject)Instantiate(LootPrefab, transform.position, Quaternion.identity);
			go.SetRecursivelyActive(true);
			if (go.collider)
			{
				go.collider.enabled = true;
			}
			LootStar star = go.GetComponent<LootStar>();
			if (star)
			{
				star.Triggered += onLootStarCollected;
				star.TimeOut += onLootStarTimeOut;
				Vector3 up = new Vector3(UnityEngine.Random.Range(-LootSpread, LootSpread), UpForce, UnityEngine.Random.Range(-LootSpread, LootSpread));
				star.Drop(StarLifetime, up, new Vector3(0, -DownForce, 0), null, transform.position.y + LocalHeight);
			}
		}
	}

	private void onLootStarCollected(GameTrigger trigger, EventArgs args)
	{
		numberOfStarsPickedUp++;
		if (LootStarCollected != null)
		{
			LootStarCollected((LootStar)trigger);
		}
	}

	private void onLootStarTimeOut()
	{
		if (LootStarTimeOut != null)
		{
			LootStarTimeOut();
		}
	}

	private IEnumerator hideAfter(float delay)
	{
		yield return new WaitForSeconds(delay);
		gameObject.SetRecursivelyActive(false);
	}
}
