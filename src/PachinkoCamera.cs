/*
 * Drives the camera between two modes: a fixed plunger view while the plunger is controlled, and a
 * view that follows the ball between a bottom and a top spike view once it is released. Update
 * switches mode only when the plunger state changes, tracked by isAtOverview. Each switch calls
 * StopAllCoroutines, so only one coroutine moves the camera at a time. Start glides the camera to
 * the plunger view over introDuration.
 */
using UnityEngine;
using System.Collections;

public class PachinkoCamera : MonoBehaviour {
	
	public float introDuration   = 3f;
	public float toPlungerDuration = 1f;
	
	public Transform plungerView;
	public Transform topSpikeView;
	public Transform bottomSpikeView;
	
	public Transform cameraField;
	private Roller ball;
	private Plunger plunger;
	
	private float bottomZ;
	private float topZ = 100f;
	
	private bool isAtOverview = true;

	
	// Use this for initialization
	void Start () {
		ball = (Roller)FindObjectOfType(typeof(Roller));
		plunger = (Plunger)FindObjectOfType(typeof(Plunger));
		
		// cameraField's z extent sets the follow range; for example, centre z 10 and scale z 20
		// give a range of 0 to 20.
		topZ = cameraField.transform.position.z + 0.5f * cameraField.transform.localScale.z;
		bottomZ = cameraField.transform.position.z - 0.5f * cameraField.transform.localScale.z;
		
		isAtOverview = true;
		StartCoroutine(GoToView(plungerView.position, plungerView.rotation, introDuration));
	}
	
	// Update is called once per frame
	void Update () {
		if (plunger.IsControlled && !isAtOverview) {
			GoToOverview();
		} else if (!plunger.IsControlled && isAtOverview) {
			StopAllCoroutines();
			isAtOverview = false;
			StartCoroutine(SpikeView());
		}
	}
	
	public void GoToOverview() {
		StopAllCoroutines();
		isAtOverview = true;
		StartCoroutine(GoToView(plungerView.position, plungerView.rotation, toPlungerDuration));
	}
	
	private IEnumerator GoToView(Vector3 toPosition, Quaternion toRotation, float duration) {
		// A duration of zero or less jumps straight to the target.
		if (duration > 0) {
			Vector3 fromPosition = transform.position;
			Quaternion fromRotation = transform.rotation;
			AnimationCurve easeInOut = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
			float time = 0;
			while(time < duration) {

				transform.position = Vector3.Lerp(fromPosition, toPosition, easeInOut.Evaluate(time / duration));
				transform.rotation = Quaternion.Lerp(fromRotation, toRotation, easeInOut.Evaluate(time / duration));

				time += Time.deltaTime;
				yield return new WaitForEndOfFrame();
			}
		}
		
		transform.position = toPosition;
		transform.rotation = toRotation;
	}

	/// <summary>
	/// Never ends on its own; GoToOverview stops it.
	/// </summary>
	private IEnumerator SpikeView() {
		Vector3 fromPosition = transform.position;
		Quaternion fromRotation = transform.rotation;
		AnimationCurve easeInOut = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
		
		float time = 0;
		float duration = 1f;
		
		while(true) {
			// Min and Max keep the range ordered even if the field's scale is negative.
			float minZ = Mathf.Min(bottomZ, topZ);
			float maxZ = Mathf.Max(bottomZ, topZ);
			// Maps the ball's z to 0..1 along the field, clamped at the ends. For example, z 15 in
			// a range of 0..20 gives 0.75, three quarters of the way to the top spike view.
			float ratio = (Mathf.Clamp(ball.transform.position.z, minZ, maxZ) - minZ) / (maxZ - minZ);
			Vector3 position = Vector3.Lerp(bottomSpikeView.transform.position, topSpikeView.transform.position, ratio);
			Quaternion rotation = Quaternion.Lerp(bottomSpikeView.transform.rotation, topSpikeView.transform.rotation, ratio);

			// For the first second the camera eases from where it was toward the moving target,
			// then locks onto it.
			if (time < duration) {
				transform.position = Vector3.Lerp(fromPosition, position, easeInOut.Evaluate(time / duration));
				transform.rotation = Quaternion.Lerp(fromRotation, rotation, easeInOut.Evaluate(time / duration));

				time += Time.deltaTime;
			} else {
				transform.position = position;
				transform.rotation = rotation;
			}

			yield return new WaitForEndOfFrame();
		}
	}
}
