using System.Collections;
using UnityEngine;

/// <summary>
/// A thrown star. Throw sends it flat across the table, spinning, for Lifetime seconds; if it
/// meets Momo (layer 8) on the way it hits the ball and goes away. The thrower keeps the star
/// and shows it again for the next throw.
/// </summary>
public class NinjaStar : MonoBehaviour
{
	public float Lifetime = 3f;
	public float SpinSpeed = 720f;
	/// <summary>
	/// Whether a hit costs Momo a life.
	/// </summary>
	public bool HitCostsLife = true;
	public AudioClip ThrowSound;

	private bool flying;

	/// <summary>
	/// Flies along the angle rad in the XZ plane (from +x toward +z) at speed units per second.
	/// Run it as a coroutine on the star.
	/// </summary>
	public IEnumerator Throw(float rad, float speed)
	{
		Vector3 direction = new Vector3(Mathf.Cos(rad), 0, Mathf.Sin(rad));
		float timer = 0;
		flying = true;
		if (ThrowSound && SingletonMonoBehaviour<AudioManager>.Instance)
		{
			SingletonMonoBehaviour<AudioManager>.Instance.Play(ThrowSound);
		}
		while (flying && timer < Lifetime)
		{
			transform.position += direction * speed * Time.deltaTime;
			transform.Rotate(Vector3.up, SpinSpeed * Time.deltaTime);
			timer += Time.deltaTime;
			yield return null;
		}
		flying = false;
		gameObject.SetRecursivelyActive(false);
	}

	void OnTriggerEnter(Collider other)
	{
		hit(other);
	}

	void OnCollisionEnter(Collision collision)
	{
		hit(collision.collider);
	}

	private void hit(Collider other)
	{
		if (!flying || other == null || other.gameObject.layer != GameTrigger.MomoLayer)
		{
			return;
		}
		flying = false;
		BallController ball = other.gameObject.GetComponentInParent<BallController>();
		if (ball)
		{
			ball.StartCoroutine(ball.GetHit(gameObject, "NinjaStar", HitCostsLife));
		}
		StopAllCoroutines();
		gameObject.SetRecursivelyActive(false);
	}
}
