/*
 * Subscribes at start to the pickup event of each object tagged "Secret Star" and the pass event
 * of each "Slalom Trigger" object, then counts passes against the number of triggers found. Each
 * pass or pickup updates the challenge text. Once failed, later passes are ignored.
 */
using System;
using UnityEngine;

/// <summary>
/// Completes when every "Slalom Trigger" is passed. Picking up any "Secret Star" fails it.
/// </summary>
public class SlalomChallenge : Challenge
{
	int numberOfSlaloms;
	int numberOfSlalomsDone;
	
	public override void StartChallenge ()
	{
		GameObject[] secretStars = GameObject.FindGameObjectsWithTag("Secret Star");
		foreach (GameObject starObject in secretStars) {
			Star star = starObject.GetComponent<Star>();
			star.Triggered += new TriggerEvent(onStarPickedUp);
		}
		
		GameObject[] secretSlaloms = GameObject.FindGameObjectsWithTag("Slalom Trigger");
		foreach (GameObject slalom in secretSlaloms) {
			PassTroughTrigger slalomTrigger = slalom.GetComponent<PassTroughTrigger>();
			slalomTrigger.Triggered += new TriggerEvent(onSlalomTargetTriggered);
		}
		// With no slalom triggers found, no pass event is subscribed here, so this handler never
		// marks completion.
		numberOfSlaloms = secretSlaloms.Length;
		numberOfSlalomsDone = 0;
		
		base.StartChallenge ();
	}
	
	void onStarPickedUp( GameTrigger trigger, EventArgs args ) {
		if (!challengeFailed) {
			challengeFailed = true;
			SetChallengeText( Formatted_Failed_sentence );
		}
	}
	
	void onSlalomTargetTriggered( GameTrigger trigger, EventArgs args) {
		if (!challengeFailed) {
			// Each slalom trigger counts once: it is no longer listened to after its first pass.
			trigger.Triggered -= new TriggerEvent(onSlalomTargetTriggered);
			numberOfSlalomsDone++;
			// Equality is enough because each trigger counts once. For example, with 3 triggers,
			// passes show 2, then 1, then complete.
			if (numberOfSlalomsDone == numberOfSlaloms) {
				challengeCompleted = true;
				SetChallengeText( CompletedString );
			} else {
				SetChallengeText( Formatted_Update_Sentence );
			}
		}
	}
	
	public override string Formatted_Update_Sentence {
		get {
			return string.Format( UpdateString, (numberOfSlaloms - numberOfSlalomsDone) );
		}
	}
}
