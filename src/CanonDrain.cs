/*
 * Catches a body that stays in its trigger, parks it above the drain, charges points and a life,
 * then launches it back out. A first contact starts Delay, which holds drainState at
 * DoubleChecking until the next fixed step. A trigger callback in that window starts a drain
 * coroutine, which sets Triggered and returns the state to Idle when it is done. MomoLayer bodies
 * use InventoryManager lives, while layer 12 bodies use Cyvitra lives and a mass-scaled launch.
 * Nothing runs before Activate, which is called from Start when ActiveOnStart is set or on any
 * trigger exit.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof (SphereCollider))]
public class CanonDrain : MonoBehaviour
{
	public AudioClip EnterSound;

	public AudioClip StaySound;

	public AudioClip ShootSound;

	public bool ActiveOnStart;

	/// <summary>
	/// Shared by Delay, the drain coroutines and the abort methods; only Idle lets a new contact
	/// start the check.
	/// </summary>
	[HideInInspector]
	public DrainState drainState;

	private Transform _localTransform;

	public float ReloadTimeInSeconds = 1f;

	public int Force = 100;

	public int ForceUp = 100;

	public int Points = -100;

	private bool _active;

	private GameObject _activeModel;

	private GameObject _killModel;

	private bool isDrainingCyvitra;

	private void Start()
	{
		base.collider.isTrigger = true;
		_localTransform = base.transform;
		_activeModel = base.transform.GetChild(0).GetChild(0).gameObject;
		if (ActiveOnStart)
		{
			Activate();
		}
	}

	private void OnTriggerExit()
	{
		Activate();
	}

	private void OnTriggerEnter(Collider c)
	{
		OnTriggerStay(c);
	}

	private void OnTriggerStay(Collider other)
	{
		if (!_active)
		{
			return;
		}
		// Both layer checks run in turn. A Momo drain started here sets Triggered at once, since a
		// coroutine runs up to its first yield inside StartCoroutine.
		if (other.gameObject.layer == GameTrigger.MomoLayer)
		{
			switch (drainState)
			{
			case DrainState.Idle:
				StartCoroutine(Delay(1));
				break;
			case DrainState.DoubleChecking:
			{
				StartCoroutine(playSounds());
				Rigidbody momoBody = other.gameObject.rigidbody;
				// A kinematic body gets the sounds but no drain, so Delay's final step returns the
				// state to Idle.
				if (!momoBody.isKinematic)
				{
					StartCoroutine(MomoDrain(ReloadTimeInSeconds, momoBody, _localTransform.forward * Force + _localTransform.up * ForceUp));
				}
				break;
			}
			}
		}
		if (other.gameObject.layer != 12)
		{
			return;
		}
		switch (drainState)
		{
		case DrainState.Idle:
			StartCoroutine(Delay(1));
			isDrainingCyvitra = true;
			break;
		case DrainState.DoubleChecking:
		{
			StartCoroutine(playSounds());
			Rigidbody cyvitraBody = other.gameObject.rigidbody;
			// The collider's parent must carry a BallController.
			BallController ball = other.transform.parent.gameObject.GetComponent<BallController>();
			float massFactor = cyvitraBody.mass;
			// VelocityChange ignores mass, so this factor is what makes heavier bodies leave
			// faster: mass 2 gives 5, so Force 100 and ForceUp 100 add 500 forward and 500 up.
			massFactor *= 2.5f;
			if (!cyvitraBody.isKinematic)
			{
				StartCoroutine(AdditionalDrain(ReloadTimeInSeconds, ball, cyvitraBody, _localTransform.forward * Force * massFactor + _localTransform.up * ForceUp * massFactor));
			}
			break;
		}
		}
	}

	private void Activate()
	{
		if (!_active)
		{
			MakeGreen();
			_active = true;
		}
	}

	private void MakeGreen()
	{
		_activeModel.SetRecursivelyActive(true);
	}

	private void MakeRed()
	{
		base.transform.GetChild(0).animation.Play();
	}

	private void MakeInvisible()
	{
		_activeModel.SetRecursivelyActive(false);
	}

	/// <summary>
	/// Each clip must be assigned, since its length sets the wait before the next clip starts.
	/// </summary>
	private IEnumerator playSounds()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.Play(EnterSound);
		yield return new WaitForSeconds(EnterSound.length);
		SingletonMonoBehaviour<AudioManager>.Instance.Play(StaySound);
		yield return new WaitForSeconds(StaySound.length);
		SingletonMonoBehaviour<AudioManager>.Instance.Play(ShootSound);
		yield return new WaitForSeconds(ShootSound.length);
	}

	/// <summary>
	/// Needs the body still in the trigger a frame later: after WaitForEndOfFrame the state is
	/// DoubleChecking, and it falls back to Idle at the next fixed step unless a drain took over.
	/// </summary>
	private IEnumerator Delay(int framesToWait)
	{
		drainState = DrainState.Delayed;
		for (int a = 0; a < framesToWait; a++)
		{
			yield return new WaitForEndOfFrame();
		}
		drainState = DrainState.DoubleChecking;
		yield return new WaitForFixedUpdate();
		if (drainState == DrainState.DoubleChecking)
		{
			drainState = DrainState.Idle;
		}
	}

	private IEnumerator MomoDrain(float loadTime, Rigidbody rbToShoot, Vector3 force)
	{
		drainState = DrainState.Triggered;
		float height = rbToShoot.transform.position.y;
		// A sphere is lifted to its radius plus 4 above the drain; other colliders keep their
		// current height.
		if (rbToShoot.collider is SphereCollider)
		{
			height = _localTransform.position.y + (rbToShoot.collider as SphereCollider).radius + 4f;
		}
		rbToShoot.transform.position = new Vector3(_localTransform.position.x, height, _localTransform.position.z);
		rbToShoot.velocity = Vector3.zero;
		yield return new WaitForFixedUpdate();
		yield return new WaitForEndOfFrame();
		rbToShoot.isKinematic = true;
		// Lives are read before LoseLife, so the enter event still fires for the life being lost;
		// they are read again after the reload wait to choose between launch and shutdown.
		if (SingletonMonoBehaviour<InventoryManager>.Instance.LivesLeft >= 1)
		{
			SingletonMonoBehaviour<GameEventManager>.Instance.TriggerEnterDrainCannon(rbToShoot);
		}
		SingletonMonoBehaviour<PointsManager>.Instance.AddPoints(Points, _localTransform.position);
		SingletonMonoBehaviour<InventoryManager>.Instance.LoseLife(base.gameObject.name);
		yield return new WaitForSeconds(loadTime);
		if (SingletonMonoBehaviour<InventoryManager>.Instance.LivesLeft >= 1)
		{
			rbToShoot.isKinematic = false;
			rbToShoot.AddForce(force, ForceMode.VelocityChange);
			SingletonMonoBehaviour<GameEventManager>.Instance.TriggerExitDrainCannon(rbToShoot);
		}
		else
		{
			base.gameObject.SetRecursivelyActive(false);
			yield return new WaitForSeconds(0.8f);
		}
		yield return new WaitForSeconds(0.4f);
		drainState = DrainState.Idle;
	}

	private IEnumerator AdditionalDrain(float loadTime, BallController ball, Rigidbody rbToShoot, Vector3 force)
	{
		drainState = DrainState.Triggered;
		float height = rbToShoot.transform.position.y;
		if (rbToShoot.collider is SphereCollider)
		{
			height = _localTransform.position.y + (rbToShoot.collider as SphereCollider).radius + 4f;
		}
		rbToShoot.transform.position = new Vector3(_localTransform.position.x, height, _localTransform.position.z);
		rbToShoot.velocity = Vector3.zero;
		yield return new WaitForFixedUpdate();
		yield return new WaitForEndOfFrame();
		rbToShoot.isKinematic = true;
		if (SingletonMonoBehaviour<Cyvitra>.Instance.LivesLeft >= 1)
		{
			SingletonMonoBehaviour<GameEventManager>.Instance.TriggerEnterDrainCannon(rbToShoot);
		}
		SingletonMonoBehaviour<PointsManager>.Instance.AddPoints(Points, _localTransform.position);
		SingletonMonoBehaviour<Cyvitra>.Instance.LoseLife(base.gameObject.name);
		// Counts scaled frame time instead of using WaitForSeconds; the launch check runs on the
		// first frame the total reaches loadTime.
		float timer = 0f;
		while (timer < loadTime)
		{
			timer += Time.deltaTime;
			yield return null;
		}
		// On the Magneto level the body is launched regardless of lives or ball state.
		if ((SingletonMonoBehaviour<Cyvitra>.Instance.LivesLeft >= 1 && ball.State == BallState.BallToDrain) || SingletonMonoBehaviour<GameManager>.Instance.CurrentLevel.UniqueID == LevelName.Magneto)
		{
			rbToShoot.isKinematic = false;
			rbToShoot.AddForce(force, ForceMode.VelocityChange);
			SingletonMonoBehaviour<GameEventManager>.Instance.TriggerExitDrainCannon(rbToShoot);
		}
		else
		{
			yield return new WaitForSeconds(0.8f);
		}
		isDrainingCyvitra = false;
		yield return new WaitForSeconds(0.4f);
		drainState = DrainState.Idle;
	}

	public void StopCoroutines()
	{
		StopAllCoroutines();
		drainState = DrainState.Idle;
	}

	/// <summary>
	/// isDrainingCyvitra is set as soon as a layer 12 body starts the check. This clears every
	/// running coroutine, sounds included.
	/// </summary>
	public void AbortCyvitraDrain()
	{
		// isDrainingCyvitra stays set after an abort, so a later call aborts again, even a Momo
		// drain, until an AdditionalDrain reaches its end.
		if (isDrainingCyvitra)
		{
			StopAllCoroutines();
			drainState = DrainState.Idle;
		}
	}

	public void OnDestroy()
	{
		EnterSound = null;
		StaySound = null;
		ShootSound = null;
	}
}
