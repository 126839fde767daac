/*
 * Once enabled, waits WaitDelay seconds, then holds every Flipper in the scene up for 2.6 seconds
 * and down otherwise, driving them from the act flag.
 */
using UnityEngine;
using System.Collections;

public class FlipperActivate : MonoBehaviour {

public Flipper f;
public bool Activate = false;
Object[] flippers;
bool act=false;
public float WaitDelay;

	void OnEnable()
	{
		StartCoroutine(DoFlipperUp(1));
	}

	void FixedUpdate() {
		if(act==true){
		// Searches the whole scene on every FixedUpdate, so flippers added later are also driven.
		flippers = FindObjectsOfType(typeof(Flipper));
		foreach (Flipper flipper in flippers){
			flipper.FlipperUp();
		}
		}else{
			flippers = FindObjectsOfType(typeof(Flipper));
			foreach (Flipper flipper in flippers){
				flipper.FlipperDown();
		}
	}
}
	private IEnumerator DoFlipperUp(float secs)
	{
		yield return new WaitForSeconds(WaitDelay);
		act=true;	
		StartCoroutine(DoFlipperDown(2.6f));				
	}
	
	private IEnumerator DoFlipperDown (float secs)
	{
		yield return new WaitForSeconds(secs);
		act=false;
	}
}
