using UnityEngine;
using System.Collections;

/// <summary>
/// Catches objects on the masked layers, holds them centred in the cup and launches them after
/// ReloadTimeInSeconds. ForceMode.VelocityChange ignores mass, so scaling the force by mass times
/// 2.5 makes heavier objects leave faster: mass 2 gives a forward speed of Force times 5.
/// </summary>
[RequireComponent(typeof(SphereCollider))]
public class AutoCanon : GameTrigger
{
	/// <summary>
	/// The force with which the object should be launched after the reload time
	/// </summary>
	public int Force = 0;
	/// <summary>
	/// The time in seconds the object should be catapulted after it has fallen into the trigger
	/// </summary>
	public float ReloadTimeInSeconds = 1;
	/// <summary>
	/// Determines the height the object should reach
	/// </summary>
	public int UpForce = 50;
	/// <summary>
	/// The amount of points the catapult gives when the object is launched
	/// </summary>
	public int Points = 10;
	
	/// <summary>
	/// Sound played when an object falls into the cup
	/// </summary>
	public AudioClip EnterSound = null;
	/// <summary>
	/// Sound played when the objects gets catapulted
	/// </summary>
	public AudioClip ShootSound = null;
	/// <summary>
	/// Applied to this component's instance of ShootSound right after it starts playing.
	/// </summary>
	public float ShootSoundPitch = 1;
	
	/// <summary>
	/// Animation played when the object is shot
	/// </summary>
	public Animation ShootAnim = null;
	/// <summary>
	/// Color of the "THROW-ME" animation when the cup is occupied
	/// </summary>
	public Color ActiveColor = Color.white;
	/// <summary>
	/// Color of the "THROW-ME" animation when the cup is not occupied
	/// </summary>
	public Color InactiveColor = Color.white;
	
	/// <summary>
	/// GameObject that displays the "THROW-ME" animation
	/// </summary>
	public GameObject ActiveAnimGameObj = null;
	
	/// <summary>
	/// Determines whether the cup should only work once
	/// </summary>
	public bool UseOnce = false;
	/// <summary>
	/// A LayerMask setting for objects to trigger the cup
	/// </summary>
	public LayerMask LayerMask = new LayerMask();
	
	// Holds the position in the world
	private Transform _localTransform;
	/// <summary>
	/// True while the pulse loop should keep running. Only MakeInActive clears it.
	/// </summary>
	private bool active;
	private float animTime;
	
	
	
	/// <summary>
	/// Subclasses that override this must still cache _localTransform, because catching and firing
	/// read it.
	/// </summary>
	protected virtual void Start()
	{
		// Trigger must be enabled to detect when the object has fallen into it
		collider.isTrigger = true;
		_localTransform = transform;
	}
	
	// Determines whether a object has fallen into the cup based on a different checks - cf. "PhysicsP.CheckWithLayerMask(Collider, LayerMask)"
	private void OnTriggerEnter(Collider other)
	{
		// First check whether the object has the correct layer
		if(PhysicsP.CheckWithLayerMask(other, LayerMask))
		{
			// Play the enter sound
			AudioManager.Instance.Play(EnterSound);
			
			// Get the rigidbody of the object to launch it
			Rigidbody rbToShoot = other.gameObject.rigidbody;
			
			// Get the weight of the object
			var weight = rbToShoot.mass;
			// Modify the weight factor
			weight *= 2.5f;
			
			// Start the catapulting process
			StartCanonRoutine(ReloadTimeInSeconds, rbToShoot, _localTransform.forward * Force * weight + _localTransform.up * UpForce * weight);
		}
	}
	
	// Starts the canon routine - seperated so that it can be overridden by subclasses
	protected virtual void StartCanonRoutine(float loadTime, Rigidbody rbToShoot, Vector3 force)
	{
		// Start the coroutine for the canon
		StartCoroutine(CanonCoroutine(loadTime, rbToShoot, force));
	}
	
	// The routine that controls the switching from the state where the object has fallen into the cup to the state where the object is launched
	private IEnumerator CanonCoroutine(float loadTime, Rigidbody rbToShoot, Vector3 force)
	{
		// Wait while the AutoCanon "locks" the object
		yield return StartCoroutine(Lock(rbToShoot));
		
		// Wait for the specified time
		yield return new WaitForSeconds (loadTime);
		
		// Shoot the object
		Fire(rbToShoot, force);
	}
	
	// "Locks" the object - forces the object in the cup by setting its velocity to zero and making it kinematic
	protected virtual IEnumerator Lock(Rigidbody rbToShoot)
	{
		// Trigger the event
		trigger();
		
		// Get the initial height of the object
		var height = rbToShoot.transform.position.y;
		
		// If the collider of the object is a SphereCollider - for example for EggTheif - add its radius to the cup's height to determine the position on the y-axis
		if(rbToShoot.collider is SphereCollider)
		{
			// For a cup at y 2 and a sphere radius of 0.5, the centre is placed at y 2.5 so the
			// sphere rests on the cup.
			height = _localTransform.position.y + (rbToShoot.collider as SphereCollider).radius;
		}
		
		// "Lock" the object by disabling all physics actions
		rbToShoot.position = new Vector3(_localTransform.position.x, height, _localTransform.position.z);
		rbToShoot.velocity = Vector3.zero;
		
		// Needed to prevent the rigidbody from moving to the position set before in the physics engine
		yield return new WaitForFixedUpdate();
		yield return new WaitForEndOfFrame();
		
		// Disable the object's rigidbody to prevent physics actions while it is "locked" into the cup
		rbToShoot.isKinematic = true;
	}
	
	// The "shooting" process, sets the force and plays the shoot animation
	protected virtual void Fire(Rigidbody rbToShoot, Vector3 force)
	{
		// Play the object-specific shoot sound
		AudioManager.Instance.Play(ShootSound, false, this);
		AudioManager.Instance.SetPitch(ShootSound, this, ShootSoundPitch);
		
		// Let the object fall from the canon
		rbToShoot.isKinematic = false;
		// Catapult the object
		rbToShoot.AddForce(force, ForceMode.VelocityChange);
		
		// Play the shoot animation
		ShootAnim.Play();
		
		// Give the player points
		if(Points != 0)
		{
			// The points appear at the cup, not at the launched object.
			PointsManager.Instance.AddPoints(Points, _localTransform.position);
		}
		
		if(UseOnce)
		{
			// Disabling the collider stops further catches until MakeActive is called. It also
			// ends the pulse loop.
			MakeInActive();
		}
	}
	
	/// <summary>
	/// Re-Enables the collider to start the whole process
	/// </summary>
	public void MakeActive ()
	{
		// This does not restart the pulse. Enable does that.
		collider.enabled = true;
	}
	
	/// <summary>
	/// Shows ActiveColor and starts the pulse loop, which runs until MakeInActive clears active.
	/// </summary>
	public void Enable()
	{
		active = true;

		ActiveAnimGameObj.renderer.material.color = ActiveColor;
		
		StartCoroutine(this.ActiveAnimation());			
	}
	
	public void MakeInActive()
	{
		active = false;
		
		collider.enabled = false;
		
		ActiveAnimGameObj.renderer.material.color = InactiveColor;
	}
	
	/// <summary>
	/// One pulse lasts 0.75 s. Alpha rises from 0 to 1 over the first 0.1 s, then fades back to 0
	/// over the remaining 0.65 s. At animTime 0.05 and at 0.425 the alpha is 0.5.
	/// </summary>
	private IEnumerator ActiveAnimation()
	{
		animTime = 0;
			
		while(active)
		{
			animTime += Time.deltaTime;
			
			if(animTime > .75f)
			{
				// Subtracting keeps the overshoot, so 0.8 becomes 0.05 instead of restarting at 0.
				animTime -= .75f; 
			}
			
			if(animTime < .1)
			{
				ActiveColor.a = Mathf.Lerp(0, 1, animTime*10);
			}
			else
			{
				float lerpVal = (animTime-.1f)/.65f;
				
				ActiveColor.a = Mathf.Lerp(1, 0, lerpVal);
			}
			
			ActiveAnimGameObj.renderer.material.color = ActiveColor;
			
			yield return new WaitForEndOfFrame();
		}
	}
	
	/// <summary>
	/// Stop any running coroutines
	/// </summary>
	public void StopCoroutines ()
	{
		// This stops the launch routine as well as the pulse, so an object caught at that moment
		// stays kinematic in the cup.
		StopAllCoroutines();
	}
}
