/*
 * Plays a door as a chain of animation clips with matching sounds, spread over OpeningTime or
 * ClosingTime, and tracks it through DoorState. Each open or close command stops the running
 * sequence first. currentClip survives that stop, so closing, or a reopen from
 * ResetOpenDoorDuring, resumes from the mirrored clip. OpenDoorDuring opens, waits, then closes.
 */
using System.Collections;
using UnityEngine;

public class Door : SingletonMonoBehaviour<Door>
{
	public AnimationClip[] OpeningAnimations;

	public AudioClip[] OpeningSounds;

	public float OpeningTime;

	public AnimationClip[] ClosingAnimations;

	public AudioClip[] ClosingSounds;

	public float ClosingTime;

	public bool NeverClose;

	private int currentClip;

	private float waitingTime;

	private DoorState doorState = DoorState.Closed;

	private Animation anim;

	private Collider coll;

	public void Start()
	{
		if (base.animation)
		{
			anim = base.animation;
		}
		else
		{
			anim = GetComponentInChildren<Animation>();
		}
		if (base.collider)
		{
			coll = base.collider;
		}
		else
		{
			coll = GetComponentInChildren<Collider>();
		}
	}

	public void OpenDoor()
	{
		currentClip = OpeningAnimations.Length - 1;
		StopAllCoroutines();
		StartCoroutine(openingDoorSequence());
	}

	public void OpenDoorInstant()
	{
		currentClip = OpeningAnimations.Length - 1;
		StopAllCoroutines();
		AnimationClip animationClip = OpeningAnimations[currentClip];
		GameObject animatedObject = GetComponentInChildren<Animation>().gameObject;
		// Jumps the animated child to the final frame of the last opening clip, without sounds and
		// without touching the collider.
		animatedObject.SampleAnimation(animationClip, animationClip.length);
		doorState = DoorState.Open;
	}

	public void OpenDoorDuring(float time)
	{
		currentClip = OpeningAnimations.Length - 1;
		setWaitingTime(time);
		StopAllCoroutines();
		StartCoroutine(openAndCloseDoorSequence());
	}

	public void ResetOpenDoorDuring(float OpenTime)
	{
		// While closing, the door reopens from where it got and then closes after the previous
		// waitingTime; while open, only the wait restarts with OpenTime.
		if (doorState == DoorState.Closing)
		{
			StopAllCoroutines();
			StartCoroutine(openAndCloseDoorSequence());
		}
		else if (doorState == DoorState.Open)
		{
			StopAllCoroutines();
			setWaitingTime(OpenTime);
			StartCoroutine(closingDoorSequence());
		}
	}

	public void CloseDoor(bool silent)
	{
		StopAllCoroutines();
		StartCoroutine(instantClosingDoorSequence(silent));
	}

	public DoorState CurrentDoorState()
	{
		return doorState;
	}

	private IEnumerator openAndCloseDoorSequence()
	{
		yield return StartCoroutine(openingDoorSequence());
		yield return StartCoroutine(closingDoorSequence());
	}

	private IEnumerator openingDoorSequence()
	{
		doorState = DoorState.Opening;
		yield return StartCoroutine(doorSequence(OpeningAnimations, OpeningSounds, OpeningTime, false));
		doorState = DoorState.Open;
	}

	private IEnumerator closingDoorSequence()
	{
		if (!NeverClose)
		{
			yield return new WaitForSeconds(waitingTime);
			doorState = DoorState.Closing;
			yield return StartCoroutine(doorSequence(ClosingAnimations, ClosingSounds, ClosingTime, false, true));
			doorState = DoorState.Closed;
		}
	}

	private IEnumerator instantClosingDoorSequence(bool silent)
	{
		if (!NeverClose)
		{
			doorState = DoorState.Closing;
			// Uses one second as the total, so there are no gaps between clips once they add up to
			// more than that.
			yield return StartCoroutine(doorSequence(ClosingAnimations, ClosingSounds, 1f, silent));
			doorState = DoorState.Closed;
		}
	}

	private IEnumerator doorSequence(AnimationClip[] animationClips, AudioClip[] audioClips, float totalTime, bool silent, bool CamShake = false)
	{
		float timeBetweenClips = timeBetweenAnimations(animationClips, totalTime);
		float animationSpeedScalar = animationScalar();
		// Mirrors the index left by the last sequence: after a full opening of 4 clips currentClip
		// is 3, so an equal-length closing starts at 0; stopped while opening at clip 1, closing
		// starts at 2 and plays only clips 2 and 3.
		currentClip = animationClips.Length - 1 - currentClip;
		while (currentClip < animationClips.Length)
		{
			if (doorState == DoorState.Opening && (currentClip >= 1 || animationClips.Length < 1))
			{
				coll.enabled = false;
			}
			if (doorState == DoorState.Closing && (currentClip == animationClips.Length - 1 || animationClips.Length < 1))
			{
				coll.enabled = true;
			}
			// Clips that are longer than the opening time play faster, so each ends within its wait.
			anim[animationClips[currentClip].name].speed = 1f / animationSpeedScalar;
			anim.Play(animationClips[currentClip].name);
			if (currentClip < audioClips.Length && !silent)
			{
				SingletonMonoBehaviour<AudioManager>.Instance.Play(audioClips[currentClip]);
			}
			if (CamShake && animationClips.Length != 1 && currentClip == animationClips.Length - 1)
			{
				SingletonMonoBehaviour<MomoCam>.Instance.CameraShake();
			}
			yield return new WaitForSeconds(animationClips[currentClip].length * animationSpeedScalar + timeBetweenClips);
			currentClip++;
		}
		currentClip--;
	}

	private void setWaitingTime(float time)
	{
		// Subtracts both transitions so the whole cycle takes about time: 10 with OpeningTime 2
		// and ClosingTime 3 waits 5, and anything under 5 waits 0.
		waitingTime = Mathf.Max(0f, time - ClosingTime - OpeningTime);
	}

	private float animationScalar()
	{
		// Derived from the opening clips even when closing: OpeningTime 1 over 2 seconds of clips
		// gives 0.5, so clips play at double speed and each wait is halved.
		return Mathf.Clamp(OpeningTime / totalAnimationTime(OpeningAnimations), 0.001f, 1f);
	}

	private float totalAnimationTime(AnimationClip[] animationClips)
	{
		float totalLength = 0f;
		foreach (AnimationClip animationClip in animationClips)
		{
			totalLength += animationClip.length;
		}
		return totalLength;
	}

	private float timeBetweenAnimations(AnimationClip[] animationClips, float totalTime)
	{
		float totalLength = 0f;
		foreach (AnimationClip animationClip in animationClips)
		{
			totalLength += animationClip.length;
		}
		// Spreads spare time evenly after each clip: 3 seconds over clips of 1 and 1 adds 0.5
		// after each; if the clips exceed the total, there is no gap.
		if (totalLength > totalTime)
		{
			return 0f;
		}
		return (totalTime - totalLength) / animationClips.Length;
	}

	public void StopCoroutines()
	{
		StopAllCoroutines();
	}
}
