/*
 * Drives a HingeJoint flipper from both flipper inputs. While a key is held, the joint motor spins
 * at +_speed or -_speed, and swapDirection exchanges which key gives which sign. When no key is
 * held, or the Plunger found at Start is controlled, the motor gives way to the joint's spring.
 * Press sounds play on key down.
 */
using UnityEngine;

public class DoubleSidedFlipper : MonoBehaviour
{
	private Plunger plunger;

	private HingeJoint _localHinge;

	public bool swapDirection;

	public float minAngle;

	public float maxAngle;

	public int _speed = 9999999;

	public AudioClip FlipperMoveSoundRight;

	public AudioClip FlipperMoveSoundleft;

	private void Start()
	{
		_localHinge = GetComponent<HingeJoint>();
		// A Plunger must exist in the scene; Update reads it every frame.
		plunger = (Plunger)Object.FindObjectOfType(typeof(Plunger));
		SetMinAngle(minAngle);
		SetMaxAngle(maxAngle);
	}

	private void Update()
	{
		if (!plunger.IsControlled)
		{
			bool flipperKeyHeld = false;
			if (GameInput.Instance.FlipperRightDown)
			{
				SingletonMonoBehaviour<AudioManager>.Instance.Play(FlipperMoveSoundRight);
			}
			if (GameInput.Instance.FlipperLeftDown)
			{
				SingletonMonoBehaviour<AudioManager>.Instance.Play(FlipperMoveSoundleft);
			}
			// If both keys are held the later check wins, so the motor ends at -_speed in either
			// mapping.
			if (swapDirection && GameInput.Instance.FlipperRight)
			{
				flipperKeyHeld = true;
				SetFlipperSpeed(_speed);
			}
			if (swapDirection && GameInput.Instance.FlipperLeft)
			{
				flipperKeyHeld = true;
				SetFlipperSpeed(-_speed);
			}
			if (!swapDirection && GameInput.Instance.FlipperLeft)
			{
				flipperKeyHeld = true;
				SetFlipperSpeed(_speed);
			}
			if (!swapDirection && GameInput.Instance.FlipperRight)
			{
				flipperKeyHeld = true;
				SetFlipperSpeed(-_speed);
			}
			if (!flipperKeyHeld && _localHinge.useMotor)
			{
				RemoveFlipperSpeed();
			}
		}
		else if (_localHinge.useMotor)
		{
			RemoveFlipperSpeed();
		}
	}

	private void RemoveFlipperSpeed()
	{
		_localHinge.useSpring = true;
		_localHinge.useMotor = false;
		JointSpring spring = _localHinge.spring;
		_localHinge.spring = spring;
	}

	public void SetFlipperSpeed(float speed)
	{
		_localHinge.useSpring = false;
		_localHinge.useMotor = true;
		// JointMotor and JointLimits are structs, so each is edited as a copy and assigned back to
		// take effect.
		JointMotor motor = _localHinge.motor;
		motor.targetVelocity = speed;
		_localHinge.motor = motor;
	}

	public void SetMaxAngle(float angle)
	{
		JointLimits limits = _localHinge.limits;
		if (limits.max != angle)
		{
			limits.max = angle;
			_localHinge.limits = limits;
		}
	}

	public void SetMinAngle(float angle)
	{
		JointLimits limits = _localHinge.limits;
		if (limits.min != angle)
		{
			limits.min = angle;
			_localHinge.limits = limits;
		}
	}
}
