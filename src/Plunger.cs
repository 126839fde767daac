using System.Collections;
using UnityEngine;

/// <summary>
/// The launch lane. A ball that enters its trigger is held for the player, who pulls the
/// PlungerSlider back; letting go shoots the ball along the plunger's forward axis. The first
/// launch of a level, once the challenge dialog is gone, is where play begins.
/// </summary>
public class Plunger : MonoBehaviour
{
	/// <summary>
	/// Impulse per unit of mass at a compression of 1.
	/// </summary>
	public float ShootForce = 405f;
	/// <summary>
	/// Compression when the slider is not pulled at all (OutputValue 0).
	/// </summary>
	public float MinCompression = 0.25f;
	/// <summary>
	/// Compression at a full pull (OutputValue 1).
	/// </summary>
	public float MaxCompression = 1f;

	public AudioClip ShootSound;

	private PlungerSlider slider;
	private Rigidbody ball;
	private bool isControlled;
	private float compression;

	/// <summary>
	/// True while a ball waits in the lane and the player holds the launch.
	/// </summary>
	public bool IsControlled
	{
		get { return isControlled; }
	}

	private void Start()
	{
		compression = MinCompression;
	}

	private void Update()
	{
		if (isControlled)
		{
			if (slider == null)
			{
				slider = (PlungerSlider)FindObjectOfType(typeof(PlungerSlider));
			}
			// Read while held: on the let-go the slider starts sliding back before it calls
			// Release, so the pull is taken from the frames before.
			if (slider != null)
			{
				compression = Mathf.Lerp(MinCompression, MaxCompression, slider.OutputValue);
			}
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		Rigidbody body = other.attachedRigidbody;
		if (body == null || isControlled)
		{
			return;
		}
		ball = body;
		isControlled = true;
		compression = MinCompression;
		if (SingletonMonoBehaviour<HUDController>.Instance)
		{
			SingletonMonoBehaviour<HUDController>.Instance.ShowSlider();
		}
	}

	private void OnTriggerExit(Collider other)
	{
		// A ball rolling back out of the lane without a launch gives the control back.
		if (isControlled && other.attachedRigidbody == ball)
		{
			letGo();
		}
	}

	/// <summary>
	/// Shoots the held ball with ShootForce × compression × its mass. Does nothing with no ball in
	/// the lane, or while the challenge dialog is still up before the level has started.
	/// </summary>
	public void Release()
	{
		if (!isControlled || ball == null)
		{
			return;
		}
		GameManager gameManager = SingletonMonoBehaviour<GameManager>.Instance;
		if (!GameManager.LevelStarted && gameManager)
		{
			if (!gameManager.ReadyToStartLevel)
			{
				return;
			}
			gameManager.OnLevelStart();
			SingletonMonoBehaviour<PointsManager>.Instance.StartPointsCounter();
		}
		Rigidbody launched = ball;
		float impulse = ShootForce * compression * launched.mass;
		letGo();
		launched.AddForce(transform.forward * impulse, ForceMode.Impulse);
		if (ShootSound && SingletonMonoBehaviour<AudioManager>.Instance)
		{
			SingletonMonoBehaviour<AudioManager>.Instance.Play(ShootSound);
		}
	}

	private void letGo()
	{
		isControlled = false;
		ball = null;
		compression = MinCompression;
		StartCoroutine(hideSliderAtRest());
	}

	/// <summary>
	/// Hiding the slider stops its slide-back, so it is hidden only once the handle is back at
	/// rest, unless another ball is held in the lane by then.
	/// </summary>
	private IEnumerator hideSliderAtRest()
	{
		while (slider != null && slider.OutputValue != 0f)
		{
			yield return null;
		}
		if (!isControlled && SingletonMonoBehaviour<HUDController>.Instance)
		{
			SingletonMonoBehaviour<HUDController>.Instance.HideSlider();
		}
	}
}
