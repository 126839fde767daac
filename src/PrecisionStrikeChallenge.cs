/*
 * Activates every PrecisionStrikeTrigger under the "PrecisionStrike" object and counts their child
 * targets: each reported hit counts toward the total, and any reported miss fails the challenge
 * and switches the triggers off.
 */
using System;
using UnityEngine;

public class PrecisionStrikeChallenge : Challenge
{
	int totalTargets;
	int targetsHit;
	PrecisionStrikeTrigger[] triggers;	
	
	public override void StartChallenge ()
	{
		totalTargets = 0;
		targetsHit = 0;
		GameObject go = GameObject.Find("PrecisionStrike"); // FindGameObjectWithTag doesn't find inactive gameobjects
		if (go) {
			triggers = go.GetComponentsInChildren<PrecisionStrikeTrigger>(true);		
		}
		// Without that object triggers stays null, nothing is subscribed and the total is 0.
		if (triggers != null) {
			for (int i = 0; i < triggers.Length; i++) {
				triggers[i].gameObject.SetActive(true);
				triggers[i].OnHitTarget += onTargetTriggered;
				// Each trigger contributes its number of child transforms, so two triggers with 3
				// children each give 6.
				totalTargets+= triggers[i].transform.childCount;
			}
		}
		
		base.StartChallenge ();
	}
	
	void onTargetTriggered( EventArgs args ) {
		if(!challengeFailed && !challengeCompleted) {
			if (((PrecisionStrikeTargetEventArgs)args).origin.hit) {
				if ((++targetsHit) == totalTargets) {
					SetChallengeText(CompletedString);
					challengeCompleted = true;
				} else {
					SetChallengeText(Formatted_Update_Sentence);
				}
			} else {
				// Failed...
				DisableTargets();
				challengeFailed = true;
				SetChallengeText(Formatted_Failed_sentence);
			}
		}
	}
	
	void DisableTargets() {
		if (triggers != null) {
			for (int i = 0; i < triggers.Length; i++) {
				triggers[i].DisableTargets();
				triggers[i].gameObject.SetActive(false);
			}
		}
	}
	
	public override string Formatted_Update_Sentence {
		get {
			return string.Format( UpdateString, (totalTargets - targetsHit));
		}
	}
}
