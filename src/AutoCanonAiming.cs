using UnityEngine;
using System.Collections;

/// <summary>
/// Works like AutoCanon, but after locking it swings around its start heading until the left mouse
/// button is down, then fires along the aimed direction. There is no layer check and the force is
/// not scaled by mass.
/// </summary>
[RequireComponent(typeof(SphereCollider))]
public class AutoCanonAiming : GameTrigger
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
	/// Rotation speed of the canon during the aiming process
	/// </summary>
	public float RotationSpeed = 1;
	
	/// <summary>
	/// Determines the range from the middle the direction can be changed during the aiming process
	/// </summary>
	public float MaxAngle = 15;
	
	/// <summary>
	/// Curve defining the alpha of the "THROW-ME" animation over time
	/// </summary>
	public AnimationCurve ActiveAnim;
	
	/// <summary>
	/// The aiming direction indicator's GameObject
	/// </summary>
	public GameObject Arrow = null;
	
	/// <summary>
	/// Offset in degrees from heading, kept within plus or minus MaxAngle.
	/// </summary>
	private float angle = 0;
	private float heading;
	
	// Holds the position in the world
	private Transform _localTransform;
	private bool active;
	private float animTime;
	
	
	
	void Start()
	{
		// Trigger must be enabled to detect when the object has fallen into it
		collider.isTrigger = true;
		_localTransform = transform;
		
		// Read once here, so the rotation at Start time is the centre of every aiming swing.
		heading = _localTransform.localEulerAngles.y;
	}
	
	// Called when an object has fallen into the cup
	private void OnTriggerEnter(Collider other)
	{
		// Play the enter sound
		AudioManager.Instance.Play(EnterSound);
		
		// Get the rigidbody of the object to launch it
		Rigidbody rbToShoot = other.gameObject.rigidbody;
		
		// Start the catapulting process
		StartCoroutine(LockAndLoad(ReloadTimeInSeconds, rbToShoot));
	}
	
	// The routine that controls the switching from the state where the object has fallen into the cup to the state where the object is launched
	private IEnumerator LockAndLoad(float loadTime, Rigidbody rbToShoot)
	{
		// Trigger the event
		trigger();
		
		// Get the initial height of the object
		var height = rbToShoot.transform.position.y;
		
		// If the collider of the object is a SphereCollider - for example for EggTheif - add its radius to the cup's height to determine the position on the y-axis
		if(rbToShoot.collider is SphereCollider)
		{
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
		
		var adding = true;
		angle = 0;
		
		// The arrow is shown only while the swing loop runs.
		Arrow.SetRecursivelyActive(true);
		
		// The button is polled once per frame. If it is already held when the lock ends, the loop
		// body never runs and the object fires with the rotation left from the previous aim.
		while (!Input.GetMouseButton(0))
		{
			if(adding)
			{
				angle += RotationSpeed * Time.deltaTime;
				
				// With RotationSpeed 30 and MaxAngle 15, going from 0 to 15 takes 0.5 s. The clamp
				// removes the overshoot of the frame that crosses the limit.
				if(angle > MaxAngle)
				{
					adding = false;
					angle = MaxAngle;
				}
			}
			else
			{
				angle -= RotationSpeed * Time.deltaTime;
				
				if(angle < -MaxAngle)
				{
					adding = true;
					angle = -MaxAngle;
				}
			}
			
			var rot = _localTransform.localEulerAngles;
			rot.y = heading + angle;
			// Only the local y angle changes, so any x or z tilt of the cannon is kept.
			_localTransform.localEulerAngles = rot;
				
			yield return new WaitForEndOfFrame();
		}

		Arrow.SetRecursivelyActive(false);
		
		// Play the object-specific shoot sound
		AudioManager.Instance.Play(ShootSound);
		
		// Computed after the loop, so forward reflects the final aimed angle.
		var force = _localTransform.forward * Force + _localTransform.up * UpForce;
		
		
		// Let the object fall from the canon
		rbToShoot.isKinematic = false;
		// Catapult the object
		rbToShoot.AddForce(force, ForceMode.VelocityChange);
		
		// Play the shoot animation
		ShootAnim.Play();
		
		// Give the player points
		if(Points != 0)
		{
			PointsManager.Instance.AddPoints(Points, _localTransform.position);
		}
		
		if(UseOnce)
		{
			// Disabling the collider stops further catches until MakeActive is called.
			MakeInActive();
		}
	}
	
	/// <summary>
	/// Re-Enables the collider to start the whole process
	/// </summary>
	public void MakeActive ()
	{
		collider.enabled = true;
	}
	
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
	/// Alpha follows ActiveAnim at the elapsed seconds. animTime never wraps, so any repetition
	/// depends on the curve's wrap mode.
	/// </summary>
	private IEnumerator ActiveAnimation()
	{
		animTime = 0f;
			
		while(active)
		{
			animTime += Time.deltaTime;
			
			ActiveColor.a = ActiveAnim.Evaluate(animTime);
			
			ActiveAnimGameObj.renderer.material.color = ActiveColor;
			
			yield return new WaitForEndOfFrame();
		}
	}
}
