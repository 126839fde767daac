/*
 * Drives a companion that each frame moves its root and turns its hip child according to State: it
 * eases toward Momo while following, toward the target's collider object while attacking, or to a
 * fixed angle and distance around Momo while talking. An attack starts with enrage, which sets
 * Enraged and leaves the body still for one second, and proceeds only if nothing changed State
 * meanwhile. The timer field is shared by waitForTimer, AttackGuard and StopFryAttack, so calls
 * from outside can lengthen or end a running guard attack.
 */
using UnityEngine;
using System.Collections;

public class Fry : SingletonMonoBehaviour<Fry> {

	Animation anim;
	GameObject hip;
	
	public BallController BallToFollow;
	public GameObject ObjectToFollow;
	
	public GameObject ParticlePrefab;
	
	GameObject targetEnemy;
	GameObject momo;
	GameObject commander;
	
	public GameTrigger FreeMeTrigger;
	
	Vector3 prevHipPosition;
	float dampedHeading = 0f;

	GameObject areaCenter;

	float timer = 0;
	
	GameObject RageParticles;
	Vector3 lerpedRot;
	
	public FryState State = FryState.Following;
	
	public AudioClip EnterRageMode;
	public AudioClip[] OwlFight;
	public AudioClip[] KutonFight;
	
	//properties
	public bool IsAttacking {
		get { return State == FryState.AttackingBoss || State == FryState.AttackingGuard; }
	}
	
	// initialization
	void Awake() {
		// Awake expects an Animation on the parent and the hip as first child; FollowMomo runs
		// before momo is assigned, which is fine because it only sets State and plays an
		// animation.
		anim = transform.parent.animation;
		hip = transform.GetChild(0).gameObject;
		prevHipPosition = hip.transform.position;
		RageParticles = (GameObject) Instantiate(ParticlePrefab);
		FollowMomo();
		
		if(BallToFollow != null)
		{
			momo = BallToFollow.VisualObject;
		}
		else
		{
			momo = ObjectToFollow;
		}
		base.Awake();
	}
	
	void Update() {
		
		// Enraged has no case action, so Fry holds position and rotation during the wind-up
		// second.
		switch (State) {	
		case FryState.AttackingGuard:
		case FryState.AttackingBoss:
			SetPosition(AttackPosition());
			SetRotation(NextRotation());
			break;
		case FryState.Following:
			SetPosition(FollowPosition());
			SetRotation(NextRotation());
			break;
		case FryState.Talking:
			SetPosition(TalkPosition());
			

			if(talkLookAtMomo)
			{
				SetRotation(RotationTowardsMomo());
			}
			else
			{
				SetRotation(RotationSameAsMomo());
			}
			break;
		case FryState.Enraged:
			break;
		}
	}	
	
	#region follow
	// method to force Fry to follow momo, this is the normal state.
	public void FollowMomo()
	{
		State = FryState.Following;
		if(anim == null)
		{
			anim = transform.parent.animation;
		}
		anim.Play("flycircle");
	}
	#endregion
	
	#region combat
	// method to specifically make Fry attack an enemy.
	public void AttackGuard(Guard enemy) 
	{
		if(State == FryState.Following){
			if (enemy)
				StartCoroutine(attackGuard(enemy));
		}
		else {
			// When Fry is not following, no new attack starts; zeroing timer instead restarts a
			// running waitForTimer, so a current guard attack lasts a full ConfusedTime again.
			timer = 0;
		}
	}
	
	// special case method that makes Fry attack an area, usually with the purpose of finding Momo.
	public void AttackCommander()
	{
		StartCoroutine(attackCommander());
	}
	
	public void StopFryAttack() {
		// An infinite timer ends waitForTimer on its next check, and leaving the attacking states
		// ends PlayAttackSounds; a stop during the wind-up ends the attack before it begins.
		timer = float.PositiveInfinity;
		State = FryState.Following;
	}
	
	IEnumerator attackGuard(Guard enemy) {
		
		enrage();
		yield return new WaitForSeconds(1);
		// If StopFryAttack or a dialog changed State during the wind-up, the attack is abandoned
		// here.
		if (State != FryState.Enraged)
			yield break;
		
		State = FryState.AttackingGuard;
		attack(OwlFight);
		targetEnemy = enemy.GetComponentInChildren<Collider>().gameObject;
		enemy.BeginConfusion( );
		// Waits ConfusedTime seconds unless StopFryAttack's infinite timer ends the wait early;
		// either way Fry then returns to following.
		yield return StartCoroutine(waitForTimer(enemy.ConfusedTime));
		FollowMomo();
	}
	
	IEnumerator attackCommander() {
		enrage();
		yield return new WaitForSeconds(1);
		if (State != FryState.Enraged)
			yield break;
		
		State = FryState.AttackingBoss;
		attack(KutonFight);

		// The commander is found once and cached; this attack has no timer, so it lasts until
		// State is changed from outside.
		if(commander == null)
		{
			commander = ((Kuton)FindObjectOfType(typeof(Kuton))).gameObject;
		}
		
		targetEnemy = commander.gameObject;
	}
	
	void enrage() {
		State = FryState.Enraged;
		anim.Play("frenzy");
		SingletonMonoBehaviour<AudioManager>.Instance.Play(EnterRageMode);
		// The single particle object made in Awake is moved to Fry and reused on every enrage.
		RageParticles.transform.position = transform.position;
		StartCoroutine(RageParticles.GetComponent<FryRageParticles>().explode());
	}

	void attack(AudioClip[] sounds) {
		anim.Play("distract");
		StartCoroutine(PlayAttackSounds(sounds));
	}

	IEnumerator waitForTimer(float time) {
		timer = 0;
		while (timer < time) {
			timer += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
	}
	
	IEnumerator PlayAttackSounds(AudioClip[] sounds) {
		float audioTimer = 0;
		float audioWait = audioTimer;
		int sample = 0;
		// Holds every index except the last one played, so the same clip never plays twice in a
		// row; e.g. with three clips and sample 0 it becomes {1,2}, and Random.Range(0,2) picks
		// slot 0 or 1 because the int upper bound is excluded.
		int[] possibilities = new int[sounds.Length - 1];
		
		while (IsAttacking) {
			if (audioTimer > audioWait) {
				// find clip possibilities to avoid repeat
				int j = 0;
				for (int i = 0; i < sounds.Length; i++) {
					if (i != sample) {
						possibilities[j] = i;
						j++;
					}
				}
				
				sample = possibilities[Random.Range(0, sounds.Length - 1)];
				// The next clip starts only after this clip's length has passed.
				audioWait = sounds[sample].length;
				audioTimer = 0;
				SingletonMonoBehaviour<AudioManager>.Instance.Play(sounds[sample]);
			}
			
			audioTimer += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
	}
	#endregion
	
	#region dialog
	private float talkAngle;
	private float talkDistance;
	
	private bool talkLookAtMomo;
	
	public void StartFryDialogMode(float angle, float distance, bool lookAtMomo)
	{
		talkAngle = angle;
		talkDistance = distance;
		talkLookAtMomo = lookAtMomo;
		State = FryState.Talking;
		anim.Stop();
		anim.CrossFade("idle IK");
		// Resetting the hip offset lets TalkPosition place the body exactly.
		hip.transform.localPosition = Vector3.zero;
	}
	
	public void EndFryDialogMode()
	{
		FollowMomo();
	}
	#endregion
	
	
	#region transformation
	public void SetPosition(Vector3 position) {
		if (transform.position != position)
			transform.position = position;
	}
	
	public void SetRotation(Vector3 rotation) {
		// Turns a share of 10*deltaTime of the remaining angle per frame, about a sixth at 60 fps.
		hip.transform.rotation = Quaternion.Lerp(hip.transform.rotation, Quaternion.Euler(rotation.x, rotation.y, rotation.z), 10f * Time.deltaTime);
	}
	
	private Vector3 TalkPosition() {
		//Convert Momo's forward vector to an angle.
		Vector3 rotatedMomoForward = MathP.RemoveYAxis(momo.transform.forward);
		float momoForwardAngle = MathP.FullAngle(Vector3.back, rotatedMomoForward);
		
		// The offset below maps newAngle 0 to +z and newAngle 90 to -x, at talkDistance from Momo
		// and at Fry's own height.
		float newAngle = (talkAngle + momoForwardAngle + 180) % 360;
		
		Vector3 retVec = momo.transform.position + talkDistance*(new Vector3(-Mathf.Sin(newAngle*Mathf.Deg2Rad), 0, Mathf.Cos(newAngle*Mathf.Deg2Rad)));
		retVec.y = transform.position.y;
		return retVec;
	}
	#endregion
	
	#region position
	Vector3 FollowPosition() {
		// Closes about 6% of the gap per frame at 60 fps, so Fry slows as it nears the target.
		return Vector3.Lerp(transform.position, momo.transform.position, 3.6f * Time.deltaTime);	
	}
	
	Vector3 AttackPosition() {
		return Vector3.Lerp(transform.position, targetEnemy.transform.position, 3.6f * Time.deltaTime);
	}
	#endregion
	
	#region rotation
	Vector3 NextRotation() {
		// find prev and current positions to determine speed
		Vector3 curHipPosition = hip.transform.position;
		Vector3 vec = curHipPosition - prevHipPosition;
		prevHipPosition = curHipPosition;
		
		// rotates head in direction motion
		if (Time.timeScale > 0.1f) {
			// Heading comes from the hip's movement since last frame, e.g. movement along +x gives
			// 90; when time is nearly stopped the current angles are kept instead.
			float heading = Mathf.Atan2(vec.x, vec.z) * Mathf.Rad2Deg;
			return new Vector3(hip.transform.eulerAngles.x, heading, hip.transform.eulerAngles.z);
		}
		else
			return hip.transform.eulerAngles;
	}
	
	//Make Fry rotated away from momo slightly.
	Vector3 RotationTowardsMomo() {
		// Hip offset is scaled by the root's x scale to find the hip's world position; the heading
		// then gets 30 degrees added.
		Vector3 wingPosition = transform.position + hip.transform.localPosition*transform.localScale.x;
		Vector3 vec = momo.transform.position - wingPosition;
		
		float heading = Mathf.Atan2(vec.x, vec.z) * Mathf.Rad2Deg;
		heading += 30;
		
		return new Vector3(hip.transform.eulerAngles.x, heading, hip.transform.eulerAngles.z);
	}
	
	//Make Fry rotated the same way as momo.
	Vector3 RotationSameAsMomo() {
		return new Vector3(hip.transform.eulerAngles.x, momo.transform.eulerAngles.y + 25, hip.transform.eulerAngles.z);
	}
	#endregion
	
	protected override void OnDestroy() {
		EnterRageMode = null;
		OwlFight = null;
		KutonFight = null;
		base.OnDestroy();
	}
}
