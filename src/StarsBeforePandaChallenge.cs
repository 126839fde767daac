/*
 * Splits stars by the tags "Stage1 Star" and "Stage2 Star" and fails if the panda's lives drop
 * below 7 while stage-1 stars remain, or below 4 while stage-2 stars remain; collecting every
 * stage-2 star completes it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StarsBeforePandaChallenge : Challenge
{
	int starsPickedUp;
	List<Star> stage1Stars = new List<Star>();
	List<Star> stage2Stars = new List<Star>();
	
	public override void StartChallenge ()
	{
		starsPickedUp = 0;
		
		// Get all stage 1 stars.
		GameObject[] starObjects = GameObject.FindGameObjectsWithTag("Stage1 Star");
		stage1Stars.Clear();
		for (int i = 0; i < starObjects.Length; i++) {
			stage1Stars.Add(starObjects[i].GetComponent<Star>());
			stage1Stars[i].Triggered += onStarCollected;
		}
		
		// Get all stage 2 stars.
		starObjects = GameObject.FindGameObjectsWithTag("Stage2 Star");
		stage2Stars.Clear();
		for (int i = 0; i < starObjects.Length; i++) {
			stage2Stars.Add(starObjects[i].GetComponent<Star>());
			stage2Stars[i].Triggered += onStarCollected;
		}
		
		base.StartChallenge ();
	}
	
	void onStarCollected( GameTrigger trigger, EventArgs args ) {
		Star star = (Star)trigger;
		// Removing the star from its list means a second trigger of the same star is not counted.
		if (!challengeFailed && star) {
			if (stage1Stars.Contains(star)) {
				// Stage 1 star were picked up
				stage1Stars.Remove(star);
				// starsPickedUp stays 0 in this class, so the text shows the stage-1 stars still
				// in the list.
				SetChallengeText( string.Format(UpdateString, stage1Stars.Count-starsPickedUp ));
			} else if (stage2Stars.Contains(star)){
				// Stage 2 star was picked
				stage2Stars.Remove(star);
				if (stage2Stars.Count == 0) {
					SetChallengeText(CompletedString);
					challengeCompleted = true;
				} else {
					// With starsPickedUp 0 this is stage-2 left plus stage-1 left: 3 and 1 show 4.
					SetChallengeText( string.Format(UpdateString,
					                                stage2Stars.Count - (starsPickedUp - stage1Stars.Count) ));
				}
			}
		}
	}
	
	public override void UpdateChallenge ()
	{
		if (!challengeFailed) {
			if (Panda.Instance.LivesLeft < 7  && stage1Stars.Count > 0 ) {
				// Failed as life was lost
				challengeFailed = true;
				SetChallengeText( Formatted_Failed_sentence );
			} else if (Panda.Instance.LivesLeft < 4 && stage2Stars.Count > 0) {
				// Failed due to stars left
				challengeFailed = true;
				SetChallengeText( Formatted_Failed_sentence );
			}
		}
		base.UpdateChallenge ();
	}
}
