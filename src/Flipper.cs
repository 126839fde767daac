using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Drives the HingeJoint motor. Input is latched into flags in Update and FixedUpdate, and only
/// FixedUpdate applies them to the motor.
/// </summary>
public class Flipper : MonoBehaviour {

	//we use this to determine whether or not we're touching another class in updateswitches
	public static Flipper RightFlipperInUse;
	
	public FlipperDirection Direction;//our direction is dependent on how we're on the board.
	bool _freezeFlipper;
	
	HingeJoint _localHinge;
	JointMotor _localMotor;
	
	bool _active;
	public int _speed = 9999999;
	
	float _minAngle;
	float _angle;
	float _maxAngle;
	
	bool flipper_left_down;
	bool flipper_left_up;
	bool flipper_right_down;
	bool flipper_right_up;
	
	bool fixedfunction_flipper_left_down;
	bool fixedfunction_flipper_left_up;
	bool fixedfunction_flipper_right_down;
	bool fixedfunction_flipper_right_up;
	
	public bool Test;
	public AnimationCurve RecordCurve;

	public AudioClip SoundFXFlipperUp;
	public AudioClip SoundFXFlipperDown;
	public AudioClip SoundFXFlipperHit;
	private float distanceFromCamera;
	float updateRange = 175f;
	
	public Renderer rendererForIsVisibleCheck;
	public bool AutomateFlipper;
	public float flipperTime = 0.5f;
	bool automatedFlipperUp;
	
	public static Flipper LeftFlipperInUse = null;
	
	

	
	
	// Use this for initialization
	void Start () {
		_localHinge = GetComponent<HingeJoint>();

		// if this flipper is on the right we need to flip min and max values
		if (Direction == FlipperDirection.Right)
		{
			// The limits are taken as absolute values and widened or narrowed by one degree. For
			// example, right limits -10/40 give min 11 and max 39, so flipperActive accepts angles
			// strictly between 11 and 39.
			_minAngle = Mathf.Abs(_localHinge.limits.min)+1;
			_maxAngle = Mathf.Abs(_localHinge.limits.max)-1;
		}
		else
		{
			_minAngle = Mathf.Abs(_localHinge.limits.min)-1;
			_maxAngle = Mathf.Abs(_localHinge.limits.max)+1;
		}
		//we want to start off with our flippers down
		FlipperDown();
		
		if(AutomateFlipper)
		{
			InvokeRepeating ("toggleBoolean", flipperTime, flipperTime );
		}
		// Distance is refreshed every 0.3 s, not every frame. It starts at 0, so the flipper
		// counts as in range until the first refresh.
		InvokeRepeating("UpdateDistanceFromCamera", 0.3f, 0.3f);
	}

	// Called every flipperTime seconds on an automated flipper: flips it up, then down.
	void toggleBoolean()
	{
		automatedFlipperUp = !automatedFlipperUp;
	}
	
	void Update()
	{
		if(SingletonMonoBehaviour<PointsManager>.Instance != null && SingletonMonoBehaviour<HUDController>.Instance != null)
		{
			if(SingletonMonoBehaviour<PointsManager>.Instance.IsTimerPaused == false)
			{
				// && binds tighter than ||, so a flipper that is not Up is processed even when out
				// of range or while the plunger is active.
				if(FlipperIsInUpdateRange() && !SingletonMonoBehaviour<HUDController>.Instance.PlungerActive || State != FlipperState.Up)
				{
					// An automated flipper sets both the left and right flags. Direction decides
					// which pair FixedUpdate consumes. Flags are set even when hidden; only the
					// sound depends on visibility.
					if(GameInput.Instance.FlipperLeftDown || (automatedFlipperUp && AutomateFlipper))
					{
						flipper_left_down = true;
						if(rendererForIsVisibleCheck.isVisible || !rendererForIsVisibleCheck.enabled)
						{
							if(Direction == FlipperDirection.Left)
							{
								// The static owner lets only one left flipper play the up sound
								// until that same flipper releases it.
								if(LeftFlipperInUse == null || LeftFlipperInUse == this)
								{
									SingletonMonoBehaviour<AudioManager>.Instance.Play(TouchingMomo ? SoundFXFlipperHit : SoundFXFlipperUp);
									LeftFlipperInUse = this;
								}
							}
						}
					}
		
					if(GameInput.Instance.FlipperLeftUp || (!automatedFlipperUp && AutomateFlipper))
					{
						flipper_left_up = true;
						if(rendererForIsVisibleCheck.isVisible || !rendererForIsVisibleCheck.enabled)
						{
							if(Direction == FlipperDirection.Left && (LeftFlipperInUse == this))
							{
								SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundFXFlipperDown);
								LeftFlipperInUse = null;
							}
						}
					}
		
		
					if(GameInput.Instance.FlipperRightDown || (automatedFlipperUp && AutomateFlipper))
					{
						flipper_right_down = true;
						if(rendererForIsVisibleCheck.isVisible || !rendererForIsVisibleCheck.enabled)
						{
							if(Direction == FlipperDirection.Right){
								if(RightFlipperInUse == null || RightFlipperInUse == this)
								{
									SingletonMonoBehaviour<AudioManager>.Instance.Play(TouchingMomo ? SoundFXFlipperHit : SoundFXFlipperUp);
									RightFlipperInUse = this;
								}
							}
						}
					}
		
					if(GameInput.Instance.FlipperRightUp || (!automatedFlipperUp && AutomateFlipper))
					{
						flipper_right_up = true;
						if(rendererForIsVisibleCheck.isVisible || !rendererForIsVisibleCheck.enabled)
						{
							if(Direction == FlipperDirection.Right && (RightFlipperInUse == this)){
								SingletonMonoBehaviour<AudioManager>.Instance.Play(SoundFXFlipperDown);
								RightFlipperInUse = null;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Distance is measured on the XZ plane to the camera target, not to the camera.
	/// </summary>
	void UpdateDistanceFromCamera()
	{
		Vector3 flipperPos = transform.position;
		Vector3 momoPos = SingletonMonoBehaviour<MomoCam>.Instance.GetTarget();
		flipperPos.y = 0;
		momoPos.y = 0;
		
		distanceFromCamera = Vector3.Distance(flipperPos, momoPos);
	}

	public bool FlipperIsInUpdateRange()
	{
		return (distanceFromCamera < updateRange);
	}

	/// <summary>
	/// Presses seen here go into separate flags. Either set of flags triggers the move, and both
	/// are cleared together, so one press moves the flipper once.
	/// </summary>
	void FixedUpdate(){		

		if(SingletonMonoBehaviour<PointsManager>.Instance != null && SingletonMonoBehaviour<HUDController>.Instance != null)
		{
			if(SingletonMonoBehaviour<PointsManager>.Instance.IsTimerPaused == false)
			{
				if(FlipperIsInUpdateRange() && !SingletonMonoBehaviour<HUDController>.Instance.PlungerActive || State != FlipperState.Up)
				{
					if(GameInput.Instance.FlipperLeftUp)
					{
						fixedfunction_flipper_left_up = true;
					}
					
					if(GameInput.Instance.FlipperRightUp)
					{
						fixedfunction_flipper_right_up = true;
					}
					
					if(GameInput.Instance.FlipperLeftDown)
					{
						fixedfunction_flipper_left_down = true;
					}
					
					if(GameInput.Instance.FlipperRightDown)
					{
						fixedfunction_flipper_right_down = true;
					}
				}
			}
		}
		
		// If these conditions fail, latched flags persist and are applied once the conditions hold
		// again.
		if(!Test && SingletonMonoBehaviour<HUDController>.Instance && !SingletonMonoBehaviour<HUDController>.Instance.PlungerActive && distanceFromCamera < updateRange)
		{
			if(!_freezeFlipper)
			{

				if(Direction == FlipperDirection.Left){
					// Down input is applied before up input, so when both are latched in one step
					// the flipper ends GoingDown.
					if(flipper_left_down || fixedfunction_flipper_left_down)
					{
						flipper_left_down = fixedfunction_flipper_left_down = false;
						FlipperUp();
					}
				
					if(flipper_left_up || fixedfunction_flipper_left_up)
					{
						flipper_left_up = fixedfunction_flipper_left_up = false;
						FlipperDown();
					}
				}
				
				else{
					if(flipper_right_down || fixedfunction_flipper_right_down)
					{
						flipper_right_down = fixedfunction_flipper_right_down = false;
						FlipperUp();
					}
					
					if(flipper_right_up || fixedfunction_flipper_right_up)
					{
						flipper_right_up = fixedfunction_flipper_right_up = false;
						FlipperDown();
					}
				}
			}

		}
	}

	
	#region helper functions
	// forces the flipper to go down
	public void FlipperDown()
	{
		// JointMotor is a struct, so it must be copied, edited and assigned back, or the change is
		// lost.
		JointMotor tempMotor = _localHinge.motor;
		//Left flipper's base speed is positive, right flipper's base speed is negative.
		//These speeds are either positive or negative depending on which side they're on, so by negating them, they'll move down.
		if(Direction == FlipperDirection.Left){
			// For left flippers positive velocity means down; for right flippers it is the
			// reverse.
			tempMotor.targetVelocity = _speed;
		}
		else {
			tempMotor.targetVelocity = -_speed;
		}
		_localHinge.motor = tempMotor;
		
		State = FlipperState.GoingDown;
	}
	
	// forces the flipper to go up
	public void FlipperUp()
	{
		JointMotor tempMotor = _localHinge.motor;
		//Left flipper's base speed is positive, right flipper's base speed is negative.
		//These speeds are either positive or negative depending on which side they're on, so by multiplying by 1 and -1, they'll move up.
		if(Direction == FlipperDirection.Left){
			tempMotor.targetVelocity = -_speed;
		}
		else {
			tempMotor.targetVelocity = _speed;
		}
		_localHinge.motor = tempMotor;
		
		State = FlipperState.GoingUp;
	}

	float timer;
	float targetTime;
	FlipperState targetState;
	
	/// <summary>
	/// Only one timing loop runs. A call while timer is non-zero just restarts the clock and
	/// retargets the running loop. For example, going up reaches Up after 0.12 s unless reversed
	/// first.
	/// </summary>
	IEnumerator waitForFlipperToReachLimit(float time, FlipperState endstate) {
		if(timer == 0){
			targetTime = time;
			targetState = endstate;
			while (timer < targetTime) {
				timer += Time.deltaTime;
				yield return new WaitForEndOfFrame();
			}
			// Writes the field directly so the setter does not start another coroutine.
			_state = targetState;
			timer = 0;
		}
		else {
			timer = 0;
			targetTime = time;
			targetState = endstate;
		}
	}

	FlipperState _state;
	public FlipperState State {
		get { return _state; }
		set {
			// Timing starts only on entering GoingUp or GoingDown, so repeated FlipperUp calls do
			// not stack coroutines.
			if (_state != FlipperState.GoingUp && value == FlipperState.GoingUp)
				StartCoroutine(waitForFlipperToReachLimit(0.12f, FlipperState.Up));
			else if (_state != FlipperState.GoingDown && value == FlipperState.GoingDown)
				StartCoroutine(waitForFlipperToReachLimit(0.2f, FlipperState.Down));
			_state = value;
		}
	}
	

	
	// forces the flipper to move at a certain speed, in this game, both types are relatively the same so we only need to worry about one.
	// this function can be used to move the flipper in single instances rather than continous.
	public void FlipperSpeed(float speed)
	{
		JointMotor tempMotor = _localHinge.motor;
		tempMotor.targetVelocity = speed;
		_localHinge.motor = tempMotor;
	}
	
	// checks to see if our flippers are on (used for collision detection)
	public bool flipperActive()
	{
		// True only while the motor drives upward (negative velocity on the left, positive on the
		// right) and the angle lies strictly between the bounds.
		_active = false;
		_angle = Mathf.Abs(_localHinge.angle);
		
		if(Direction == FlipperDirection.Left)
		{
			if ( _localHinge.motor.targetVelocity < 0)
			{
				// check to see if our current angle falls between our max and
				// min angle
				if (_angle > _maxAngle && _angle < _minAngle )
				{
					_active = true;
				}
				else
				{
					_active = false;
				}
			}
			else
			{
				_active = false;
			}
		}
		else
		{
			if ( _localHinge.motor.targetVelocity > 0)
			{
				// check to see if our current angle falls between our max and
				// min angle
				if ( _angle < _maxAngle && _angle > _minAngle )
				{
					_active = true;
				}
				else
				{
					_active = false;
				}
			}
			else
			{
				_active = false;
			}
		}
		
		return _active;
	}

	public bool TouchingMomo = false;
	public bool UseDontGoThroughFlipper = true;
	/// <summary>
	/// Any collision counts, and it records this flipper and the time on GameManager.
	/// </summary>
	void OnCollisionEnter(){
		TouchingMomo = true;
		SingletonMonoBehaviour<GameManager>.Instance.LastContactedFlipper = this;
		SingletonMonoBehaviour<GameManager>.Instance.LastContactedFlipperTime = Time.timeSinceLevelLoad;
	}
	
	void OnCollisionExit(){
		TouchingMomo = false;
	}
	
	/// <summary>
	/// Clears both static owners, whichever flipper held them.
	/// </summary>
	void OnDestroy ()
	{
		LeftFlipperInUse = null;
		RightFlipperInUse = null;
	}
	#endregion
}
