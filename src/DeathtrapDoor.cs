using System.Collections;
using UnityEngine;

/// <summary>
/// Pushed along -z every fixed step. A layer 12 collision sends it back along +z for
/// movingBackwardsTime, with Cyvitra's physics off.
/// </summary>
public class DeathtrapDoor : MonoBehaviour
{
	private enum DeathTrapDoorState
	{
		movingForward,
		MovingBackward,
		Stopped
	}

	public BallController Cyvitra;

	public BallController Momo;

	private DeathTrapDoorState state;

	private float movingSpeed = 6f;

	private float movingSpeedBackwards = 2.5f;

	private float movingBackwardsTime = 7f;

	private void OnCollisionEnter(Collision other)
	{
		if (other.collider.gameObject.layer == 12)
		{
			// A new hit restarts the way back, so an earlier one cannot end it early.
			StopAllCoroutines();
			StartCoroutine(MoveBackwards());
		}
	}

	private void Update()
	{
	}

	public void OnDoorOpenend()
	{
		// Cancels a pending MoveBackwards, so its delayed ActivatePhysics and state change cannot
		// land afterwards.
		StopAllCoroutines();
		Cyvitra.ActivatePhysics(0f);
		state = DeathTrapDoorState.movingForward;
	}

	private IEnumerator MoveBackwards()
	{
		Cyvitra.DeactivatePhysics();
		state = DeathTrapDoorState.MovingBackward;
		yield return new WaitForSeconds(movingBackwardsTime);
		Cyvitra.ActivatePhysics(0f);
		state = DeathTrapDoorState.movingForward;
	}

	private void FixedUpdate()
	{
		if (state == DeathTrapDoorState.movingForward)
		{
			// Speeds are per second: 6 forward, 2.5 back. Seven seconds backwards therefore covers
			// 17.5 units.
			rigidbody.MovePosition(rigidbody.position + new Vector3(0f, 0f, -1f) * Time.fixedDeltaTime * movingSpeed);
		}
		else if (state == DeathTrapDoorState.MovingBackward)
		{
			rigidbody.MovePosition(rigidbody.position + new Vector3(0f, 0f, 1f) * Time.fixedDeltaTime * movingSpeedBackwards);
		}
	}
}
