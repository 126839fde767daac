/*
 * Enabling the bomb starts Shoot, which waits delay seconds, shows the parts and launches the
 * rigidbody forward, then starts DetonationSequence. That sequence waits 3 seconds, plays the
 * color animation, waits 3 more, then hides the parts, freezes physics and shows the explosion.
 * During a short window it polls every 0.1 seconds, hurting the Momo-tagged object and any
 * current-wave guard within explosionRange. Afterwards the bomb returns to the pose captured in
 * Start. OnDisable restores the same pose. The exploding and harmless flags let DisableBomb avoid
 * cutting a detonation short.
 */
using UnityEngine;
using System.Collections;

public class Bomb : MonoBehaviour
{
	public GameObject Explosion;
	/// <summary>
	/// Multiplies transform.forward for the launch velocity, so 80 gives a speed of 80 units per
	/// second.
	/// </summary>
	public int ShootStrength = 80;
	public int delay = 12;
	public float explosionRange = 30f;
	
	private Vector3 originalPos;
	private Vector3 originalRot;
	public GameObject[] bombParts;
	
	public Animation BombColorAnim;
	public AudioClip BombExplosionSound;
	
	private bool landed;
	private bool exploding;
	private bool harmless;

	// Use this for initialization
	void Start ()
	{
		// The pose is captured once, so every reset returns to where the bomb sat at first start.
		originalPos = transform.position;
		originalRot = transform.rotation.eulerAngles;
		Explosion.SetRecursivelyActive(false);
	}
	
	void OnEnable()
	{
		// Cleared on each enable so a DisableBomb call during an earlier explosion does not
		// protect later ones.
		harmless = false;
		StartCoroutine(Shoot());
	}
	
	void OnDisable()
	{
		if (Explosion)
		{
			Explosion.SetRecursivelyActive(false);
		}
		transform.position = originalPos;
		transform.rotation = Quaternion.Euler(originalRot);
		// Kinematic with no gravity keeps the bomb parked until the next Shoot releases it.
		rigidbody.useGravity = false;
		rigidbody.isKinematic = true;
	}
	
	IEnumerator Shoot()
	{
		yield return new WaitForSeconds(delay);
		// show bomb
		foreach (var go in bombParts)
		{
			go.SetRecursivelyActive(true);	
		}
		rigidbody.useGravity = true;
		rigidbody.isKinematic = false;
		rigidbody.velocity = transform.forward * ShootStrength;
		StartCoroutine(DetonationSequence());
	}
	
	void OnCollisionEnter()
	{
		if (!landed)
		{
			AddZGravity();
		}
	}
	
	/// <summary>
	/// Only the z component is replaced with -40; x and y of the existing constant force are kept.
	/// </summary>
	void AddZGravity()
	{
		var f = constantForce.force;
		f.z = -40f;
		constantForce.force = f;
	}
	
	IEnumerator DetonationSequence()
	{
		yield return new WaitForSeconds(3f);
		// play bomb animation
		BombColorAnim.Play();
		yield return new WaitForSeconds(3f);
		
		// freeze physics and explode
		transform.rotation = Quaternion.identity;
		SingletonMonoBehaviour<AudioManager>.Instance.Play(BombExplosionSound);
		BombColorAnim.Stop();
		BombColorAnim.gameObject.SampleAnimation(BombColorAnim.clip, 0);
		foreach (var go in bombParts)
		{
			go.SetRecursivelyActive(false);
		}
		rigidbody.useGravity = false;
		rigidbody.isKinematic = true;
		
		// activate explosion
		Explosion.SetRecursivelyActive(true);
		// Raised 2.5 units for this detonation and lowered again once it is over.
		Explosion.transform.position += Vector3.up * 2.5f;
		exploding = true;
		
		// check for close by stuff
		var momo = GameObject.FindGameObjectWithTag("Momo");
		float timer = 0f;
		float duration = 0.65f;
		// cache guards
		var guards = SingletonMonoBehaviour<ArenaWaveGenerator>.Instance
			.CurrentWave.gameObject.transform.GetComponentsInChildren
			(typeof(Guard), false);
		// Ticks run at timer 0, 0.1 … 0.6, so at most seven checks.
		while (timer < duration)
		{
			if (!harmless && Vector3.Distance(momo.transform.position,
				transform.position) < explosionRange)
			{
				var momoController = momo.transform.parent.GetComponent<BallController>();
				momoController.StartCoroutine(momoController.GetHit(null, "Bomb", false));
				// With exactly one life left, LoseLife is delayed one second; otherwise it is
				// called at once.
				if (SingletonMonoBehaviour<InventoryManager>.Instance.LivesLeft == 1)
				{
					yield return new WaitForSeconds(1f);
					SingletonMonoBehaviour<InventoryManager>.Instance.LoseLife(gameObject.name);
				}
				else
				{
					SingletonMonoBehaviour<InventoryManager>.Instance.LoseLife(gameObject.name);
				}
				// Ends the loop after this tick, so the ball is hit at most once per detonation.
				timer = duration;
			}
			// check for guards that could be in range
			foreach (Guard guard in guards)
			{
				if (Vector3.Distance(guard.transform.position, transform.position)
					< explosionRange)
				{
					guard.GetHit();
				}
			}
			
			yield return new WaitForSeconds(0.1f);
			timer += 0.1f;
		}
		// deactivate explosion
		yield return new WaitForSeconds(1f);
		Explosion.SetRecursivelyActive(false);
		Explosion.transform.position -= Vector3.up * 2.5f;
		exploding = false;
		
		// reset the bomb
		transform.position = originalPos;
		transform.rotation = Quaternion.Euler(originalRot);
		rigidbody.useGravity = false;
		rigidbody.isKinematic = true;
	}
	
	public void DisableBomb()
	{
		// Mid-explosion the coroutine keeps running so the bomb still resets; it only stops
		// hurting the ball until it is enabled again.
		if (exploding)
		{
			harmless = true;
		}
		else
		{
			// Before detonation, stopping the coroutines cancels a pending launch or countdown.
			StopAllCoroutines();
			gameObject.SetRecursivelyActive(false);
		}
	}
}
