/*
 * Subscribes to the HomingTurretGuard on each object tagged "Challenge Owl" and completes when
 * every one has been hit, but fails once two undefeated guards are landed at the same time.
 */
using System;
using UnityEngine;

public class KillOwlsOneByOneChallenge : Challenge
{
	HomingTurretGuard[] allGuards;	// An array created of HomingturretGuards
	int numberOfGuards;
	int guardsDefeated;
	
	public override void StartChallenge ()
	{
		GameObject[] tagged = GameObject.FindGameObjectsWithTag("Challenge Owl");
		allGuards = new HomingTurretGuard[tagged.Length];
		numberOfGuards = tagged.Length;
		
		
		for (int i = 0; i < tagged.Length; i++) {
			allGuards[i] = tagged[i].GetComponent<HomingTurretGuard>();
			allGuards[i].Triggered += new TriggerEvent(onHitGuard);
		}
		
		guardsDefeated = 0;
		base.StartChallenge ();	
	}
	
	public override void UpdateChallenge ()
	{
		if (!challengeFailed && !challengeCompleted) {
			// Checked on every update call while neither flag is set, so the count is rebuilt from
			// the guards' current state each time.
			int landedCountingGuards = 0;
			foreach (HomingTurretGuard obj in allGuards) {
				if (!obj.Defeated && obj.Landed) {
					landedCountingGuards++;
				}
			}
			if (landedCountingGuards > 1) {
				challengeFailed = true;
				SetChallengeText( Formatted_Failed_sentence );
			}
		}
		base.UpdateChallenge ();
	}
	
	void onHitGuard( GameTrigger trigger, EventArgs args ) {
		if (!challengeFailed && !challengeCompleted) {
			guardsDefeated++;
			// Hits after completion or failure are not counted, so the total reaches
			// numberOfGuards at most once.
			if (guardsDefeated == numberOfGuards) {
				challengeCompleted = true;
				SetChallengeText( CompletedString );
			} else {
				SetChallengeText( Formatted_Update_Sentence );
			}
		}
	}
	
	public override string Formatted_Update_Sentence {
		get {
			return string.Format( UpdateString, (numberOfGuards - guardsDefeated) );
		}
	}
}
