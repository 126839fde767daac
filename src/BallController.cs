using UnityEngine;
using System.Collections;

/// <summary>
/// Sits on the ball's parent. The physics ball (PinballRigidBody, tagged Momo, layer 8 for Momo or
/// 12 for Cyvitra) and the character model (VisualObject) hang below it. It switches physics on and
/// off, stands the character idle, lets the player float (glide) the ball, and takes hits.
/// </summary>
public class BallController : MonoBehaviour
{
	/// <summary>
	/// The character model; it follows the physics ball and faces the way the ball travels.
	/// </summary>
	public GameObject VisualObject;
	/// <summary>
	/// The ball-shaped Momo that carries the rigidbody. A child of this object is used as it is;
	/// a prefab is instantiated under this object on Awake.
	/// </summary>
	public GameObject BallMomoPrefab;
	public Rigidbody PinballRigidBody;

	public string IdleAnimation = "idle IK";
	public string RollAnimation = "ballform";
	public string FloatAnimation = "fly";
	public string HitAnimation = "ballform to hitdown";

	/// <summary>
	/// Sideways acceleration at full float axis while floating.
	/// </summary>
	public float FloatSteering = 60f;
	/// <summary>
	/// A floating ball sinks no faster than this.
	/// </summary>
	public float FloatMaxFallSpeed = 8f;
	/// <summary>
	/// Speed per unit of mass given away from the attacker on a hit.
	/// </summary>
	public float HitForce = 40f;
	/// <summary>
	/// Further hits are ignored for this long after one lands.
	/// </summary>
	public float HitRecoverTime = 1f;
	public AudioClip HitSound;

	BallState _state = BallState.Idle;
	bool _idling;
	bool _hit;
	bool _crashed;
	bool _hadContact;
	bool _floatWasPressed;
	int _physicsRequest;
	ChildCollision _contacts;

	public BallState State
	{
		get { return _state; }
	}

	/// <summary>
	/// Set when the floating ball runs into something; cleared when floating starts again.
	/// </summary>
	public bool WallHit
	{
		get { return _wallHit; }
	}
	bool _wallHit;

	void Awake()
	{
		if (PinballRigidBody == null && BallMomoPrefab != null)
		{
			if (!BallMomoPrefab.transform.IsChildOf(transform))
			{
				BallMomoPrefab = (GameObject)Instantiate(BallMomoPrefab, transform.position, transform.rotation);
				BallMomoPrefab.transform.parent = transform;
			}
			PinballRigidBody = BallMomoPrefab.rigidbody;
		}
		if (PinballRigidBody != null)
		{
			_contacts = PinballRigidBody.gameObject.GetComponent<ChildCollision>();
			if (_contacts == null)
			{
				_contacts = PinballRigidBody.gameObject.AddComponent<ChildCollision>();
			}
			_state = PinballRigidBody.isKinematic ? BallState.Idle : BallState.Rolling;
		}
	}

	void Start()
	{
		if (SingletonMonoBehaviour<GameEventManager>.Instance)
		{
			SingletonMonoBehaviour<GameEventManager>.Instance.EnterDrainCannonEvent += onEnterDrain;
			SingletonMonoBehaviour<GameEventManager>.Instance.ExitDrainCannonEvent += onExitDrain;
		}
	}

	void OnDestroy()
	{
		if (SingletonMonoBehaviour<GameEventManager>.Instance)
		{
			SingletonMonoBehaviour<GameEventManager>.Instance.EnterDrainCannonEvent -= onEnterDrain;
			SingletonMonoBehaviour<GameEventManager>.Instance.ExitDrainCannonEvent -= onExitDrain;
		}
	}

	void onEnterDrain(Rigidbody body)
	{
		if (body == PinballRigidBody)
		{
			_state = BallState.BallToDrain;
		}
	}

	void onExitDrain(Rigidbody body)
	{
		if (body == PinballRigidBody && _state == BallState.BallToDrain)
		{
			_state = BallState.Rolling;
		}
	}

	void FixedUpdate()
	{
		if (PinballRigidBody == null)
		{
			return;
		}
		bool contact = _contacts != null && _contacts.HasCollision;
		if (_state == BallState.Floating)
		{
			// Only a contact that begins while floating counts, not the ground it took off from.
			if (contact && !_hadContact)
			{
				_wallHit = true;
			}
		}
		_hadContact = contact;

		if (SingletonMonoBehaviour<GameManager>.Instance == null || PinballRigidBody.isKinematic)
		{
			return;
		}
		if (SingletonMonoBehaviour<PointsManager>.Instance && SingletonMonoBehaviour<PointsManager>.Instance.IsTimerPaused)
		{
			return;
		}
		// On touch screens the float input stays on while both sides are held, so only the press
		// that turns it on counts.
		bool floatPressed = GameInput.Instance.ActivateFloat;
		bool floatDown = floatPressed && !_floatWasPressed;
		_floatWasPressed = floatPressed;
		if (floatDown)
		{
			if (_state == BallState.Rolling)
			{
				startFloating();
			}
			else if (_state == BallState.Floating)
			{
				stopFloating();
			}
		}
		if (_state == BallState.Floating)
		{
			Vector3 velocity = PinballRigidBody.velocity;
			velocity += Vector3.right * GameInput.Instance.FloatAxis.x * FloatSteering * Time.fixedDeltaTime;
			velocity.y = Mathf.Max(velocity.y, -FloatMaxFallSpeed);
			PinballRigidBody.velocity = velocity;
		}
	}

	void LateUpdate()
	{
		if (VisualObject == null || PinballRigidBody == null)
		{
			return;
		}
		Transform visual = VisualObject.transform;
		if (!visual.IsChildOf(PinballRigidBody.transform))
		{
			visual.position = PinballRigidBody.transform.position;
		}
		if (!_idling && !PinballRigidBody.isKinematic)
		{
			Vector3 heading = PinballRigidBody.velocity;
			heading.y = 0;
			if (heading.magnitude > 0.5f)
			{
				visual.rotation = Quaternion.LookRotation(heading);
			}
		}
	}

	void startFloating()
	{
		_state = BallState.Floating;
		_wallHit = false;
		GameInput.Instance.ResetFloatAxis();
		playVisualAnimation(FloatAnimation);
	}

	void stopFloating()
	{
		_state = BallState.Rolling;
		playVisualAnimation(RollAnimation);
	}

	/// <summary>
	/// Turns the ball's physics back on, at once or after delay seconds. A later call to
	/// DeactivatePhysics cancels a pending one.
	/// </summary>
	public void ActivatePhysics(float delay = 0f)
	{
		_physicsRequest++;
		if (delay <= 0f)
		{
			applyPhysics();
		}
		else
		{
			StartCoroutine(activatePhysicsAfter(delay, _physicsRequest));
		}
	}

	IEnumerator activatePhysicsAfter(float delay, int request)
	{
		yield return new WaitForSeconds(delay);
		if (request == _physicsRequest)
		{
			applyPhysics();
		}
	}

	void applyPhysics()
	{
		if (_idling)
		{
			DeactivateIdling();
		}
		PinballRigidBody.isKinematic = false;
		_state = BallState.Rolling;
	}

	/// <summary>
	/// Stops the ball where it is and holds it there.
	/// </summary>
	public void DeactivatePhysics()
	{
		_physicsRequest++;
		if (!PinballRigidBody.isKinematic)
		{
			PinballRigidBody.velocity = Vector3.zero;
			PinballRigidBody.angularVelocity = Vector3.zero;
		}
		PinballRigidBody.isKinematic = true;
		_state = BallState.Idle;
	}

	/// <summary>
	/// Stands the character up in its idle pose, facing along +z (Forward), -z (Backward) or as it
	/// is (DontChange).
	/// </summary>
	public void ActivateIdling(IdleFacing facing = IdleFacing.Forward)
	{
		_idling = true;
		_state = BallState.Idle;
		if (VisualObject != null)
		{
			if (facing == IdleFacing.Forward)
			{
				VisualObject.transform.rotation = Quaternion.identity;
			}
			else if (facing == IdleFacing.Backward)
			{
				VisualObject.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
			}
		}
		playVisualAnimation(IdleAnimation);
	}

	/// <summary>
	/// Rolls the character back up into a ball; the state follows the physics.
	/// </summary>
	public void DeactivateIdling()
	{
		_idling = false;
		_state = PinballRigidBody != null && !PinballRigidBody.isKinematic ? BallState.Rolling : BallState.Idle;
		playVisualAnimation(RollAnimation);
	}

	/// <summary>
	/// The ball crashed into something it cannot fly through: it stops, and the run ends with the
	/// level completed, so the distance and points so far are scored.
	/// </summary>
	public void Crash()
	{
		if (_crashed)
		{
			return;
		}
		_crashed = true;
		DeactivatePhysics();
		playVisualAnimation(HitAnimation);
		if (SingletonMonoBehaviour<GameManager>.Instance)
		{
			SingletonMonoBehaviour<GameManager>.Instance.CompletedLevel();
		}
	}

	/// <summary>
	/// A hit from attacker (may be null): knocks the ball away from it, ends floating, raises the
	/// MomoHit event and, with loseLife, costs a life named after cause. Hits during the
	/// HitRecoverTime after one are ignored. Run it as a coroutine.
	/// </summary>
	public IEnumerator GetHit(GameObject attacker, string cause, bool loseLife)
	{
		if (_hit)
		{
			yield break;
		}
		_hit = true;
		if (_state == BallState.Floating)
		{
			stopFloating();
		}
		if (SingletonMonoBehaviour<GameEventManager>.Instance)
		{
			SingletonMonoBehaviour<GameEventManager>.Instance.TriggerMomoHit();
		}
		if (HitSound && SingletonMonoBehaviour<AudioManager>.Instance)
		{
			SingletonMonoBehaviour<AudioManager>.Instance.Play(HitSound);
		}
		playVisualAnimation(HitAnimation);
		if (attacker != null && PinballRigidBody != null && !PinballRigidBody.isKinematic)
		{
			Vector3 away = PinballRigidBody.transform.position - attacker.transform.position;
			away.y = 0;
			PinballRigidBody.AddForce(away.normalized * HitForce * PinballRigidBody.mass, ForceMode.Impulse);
		}
		if (loseLife)
		{
			// Cyvitra's ball (layer 12) loses Cyvitra's lives, any other ball the player's.
			if (PinballRigidBody != null && PinballRigidBody.gameObject.layer == 12 && SingletonMonoBehaviour<Cyvitra>.Instance)
			{
				SingletonMonoBehaviour<Cyvitra>.Instance.LoseLife(cause);
			}
			else if (SingletonMonoBehaviour<InventoryManager>.Instance)
			{
				SingletonMonoBehaviour<InventoryManager>.Instance.LoseLife(cause);
			}
		}
		yield return new WaitForSeconds(HitRecoverTime);
		_hit = false;
		if (!_idling && _state != BallState.Idle)
		{
			playVisualAnimation(RollAnimation);
		}
	}

	/// <summary>
	/// Removes the ball with its physics body and model.
	/// </summary>
	public void DestroyBall()
	{
		if (VisualObject != null && !VisualObject.transform.IsChildOf(transform))
		{
			Destroy(VisualObject);
		}
		Destroy(gameObject);
	}

	void playVisualAnimation(string clipName)
	{
		if (VisualObject == null || string.IsNullOrEmpty(clipName))
		{
			return;
		}
		Animation anim = VisualObject.GetComponentInChildren<Animation>();
		if (anim != null && anim[clipName] != null)
		{
			anim.CrossFade(clipName, 0.2f);
		}
	}
}
