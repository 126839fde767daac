/*
 * Makes its collider a trigger, and on any entry plays CrashSound if set and calls Crash on a
 * BallController found by a scene-wide search, not on the entering object.
 */
using UnityEngine;

public class CrashObject : MonoBehaviour
{
	public AudioClip CrashSound;

	private void Start()
	{
		if (!base.collider)
		{
			Debug.LogError("CrashObject has no collider so it won't work! Please add a collider to GameObject " + base.name, this);
		}
		else
		{
			base.collider.isTrigger = true;
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if (CrashSound)
		{
			SingletonMonoBehaviour<AudioManager>.Instance.Play(CrashSound);
		}
		BallController ballController = (BallController)Object.FindObjectOfType(typeof(BallController));
		if (ballController)
		{
			ballController.Crash();
		}
	}
}
