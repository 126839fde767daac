using UnityEngine;

/// <summary>
/// A gem that Momo picks up by passing into it, once: it plays Sound, fires and goes away.
/// GemChallenge shows it and enables its collider when the gem guard is beaten.
/// </summary>
public class HiddenGem : GameTrigger
{
	public AudioClip Sound;

	void OnTriggerEnter(Collider other)
	{
		if (isTriggered || !isMomo(other.gameObject))
		{
			return;
		}
		if (Sound)
		{
			AudioManager.Instance.Play(Sound);
		}
		if (collider)
		{
			collider.enabled = false;
		}
		trigger();
		gameObject.SetRecursivelyActive(false);
	}
}
