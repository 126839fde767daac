/*
 * Completes once every star has been picked up, counting either the objects with the configured
 * Tag or, when Tag is empty, every Star in the scene.
 */
using System;
using UnityEngine;

public class GetAllStarsChallenge : Challenge
{
	public string Tag = string.Empty;
	int numberOfStars;
	int starsPickedUp;
	
	public override void StartChallenge ()
	{
		
		if (Tag!=string.Empty) {
			GameObject[] stars = GameObject.FindGameObjectsWithTag(Tag);
			// The total is fixed here; with no stars found it stays 0 and no handler is
			// subscribed.
			numberOfStars = stars.Length;
		
			foreach( GameObject star in stars ) {
				star.GetComponent<Star>().Triggered += new TriggerEvent( onStarPickedUp );
			}
		} else {
			UnityEngine.Object[] stars = UnityEngine.Object.FindObjectsOfType(typeof(Star));
			numberOfStars = stars.Length;
			foreach (UnityEngine.Object star in stars) {
				((Star)star).Triggered += new TriggerEvent(onStarPickedUp);
			}
		}
		
		starsPickedUp = 0;
		
		
		base.StartChallenge ();
	}
	
	void onStarPickedUp( GameTrigger trigger, EventArgs args ) {
		starsPickedUp++;
		// With 4 stars the first pickup shows 3 left; triggers after the fourth set the completed
		// text again.
		if (starsPickedUp >= numberOfStars) {
			challengeCompleted = true;
			SetChallengeText( CompletedString );
		} else {
			SetChallengeText( Formatted_Update_Sentence );	
		}
	}
	
	
	public override string Formatted_Briefing {
		get {
			return string.Format( Briefing, numberOfStars );
		}
	}
	
	public override string Formatted_Update_Sentence {
		get {
			return string.Format( UpdateString, (numberOfStars - starsPickedUp));
		}
	}
}
