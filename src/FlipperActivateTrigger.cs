using UnityEngine;
using System.Collections;

public class FlipperActivateTrigger : MonoBehaviour {

public Flipper f;
public bool Activate = false;
	Object[] flippers;
	bool act=false;
	
	/// <summary>
	/// Any collider entering raises only the assigned flipper f, for 0.5 seconds.
	/// </summary>
	void OnTriggerEnter()
	{
		DoFlipperUp();
	}
	
	void FixedUpdate() {
		if(act==true){
				f.FlipperUp();
		}else{
				f.FlipperDown();
		}
	}
	private void DoFlipperUp()
	{
		act=true;	
		// A new entry restarts the hold, so an earlier one cannot drop the flipper early.
		StopAllCoroutines();
		StartCoroutine(DoFlipperDown(0.5f));				
	}
	
	private IEnumerator DoFlipperDown (float secs)
	{
		yield return new WaitForSeconds(secs);
		act=false;
	}
}
