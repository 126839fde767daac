using System.Collections;
using UnityEngine;

/// <summary>
/// Someone who speaks in a dialogue: the name and colour the dialog panel shows, the talk and
/// idle animations on its model, and the mumble it makes while a line is on screen.
/// </summary>
public class Character : MonoBehaviour
{
	public string Name;
	public Color TextColor = Color.white;
	public AnimationClip talkAnimation;
	public AnimationClip idleAnimation;
	public Mumble mumble;

	public void SetMumble(Mumble newMumble)
	{
		StopMumble();
		mumble = newMumble;
	}

	/// <summary>
	/// Mumbles for duration seconds, clip after clip; a duration of 0 or less mumbles until
	/// StopMumble.
	/// </summary>
	public void PlayMumble(float duration)
	{
		StopMumble();
		if (mumble == null)
		{
			return;
		}
		StartCoroutine(mumbleFor(duration));
	}

	public void StopMumble()
	{
		StopAllCoroutines();
		if (SingletonMonoBehaviour<AudioManager>.Instance)
		{
			SingletonMonoBehaviour<AudioManager>.Instance.Stop(this);
		}
	}

	public void PlayTalkAnimation()
	{
		playAnimation(talkAnimation);
	}

	public void PlayIdleAnimation()
	{
		playAnimation(idleAnimation);
	}

	private void playAnimation(AnimationClip clip)
	{
		if (clip == null)
		{
			return;
		}
		Animation anim = getAnimation();
		if (anim == null)
		{
			return;
		}
		if (anim.GetClip(clip.name) == null)
		{
			anim.AddClip(clip, clip.name);
		}
		anim.CrossFade(clip.name, .2f);
	}

	// The model may carry its Animation on this object or below it, as DialogPanelController
	// looks for it.
	private Animation getAnimation()
	{
		if (animation != null)
		{
			return animation;
		}
		return GetComponentInChildren<Animation>();
	}

	private IEnumerator mumbleFor(float duration)
	{
		float timer = 0;
		while (duration <= 0 || timer < duration)
		{
			AudioClip clip = mumble.GetClip();
			if (clip == null || !SingletonMonoBehaviour<AudioManager>.Instance)
			{
				break;
			}
			AudioPlayer player = SingletonMonoBehaviour<AudioManager>.Instance.Play(clip, false, this, mumble.Volume);
			if (player != null)
			{
				player.SetPitch(mumble.GetPitch());
			}
			// A clip of no length still moves time on by a frame.
			float wait = Mathf.Max(clip.length, Time.deltaTime);
			float clipTimer = 0;
			while (clipTimer < wait && (duration <= 0 || timer < duration))
			{
				yield return null;
				clipTimer += Time.deltaTime;
				timer += Time.deltaTime;
			}
		}
		if (SingletonMonoBehaviour<AudioManager>.Instance)
		{
			SingletonMonoBehaviour<AudioManager>.Instance.Stop(this);
		}
	}
}
