/*
 * Requires every Guard in the scene to be defeated with no gap longer than MaxTimeBetweenKills
 * seconds of PlayTime between kills, the first gap counting from PlayTime 0, and shows the seconds
 * left in the current window.
 */
using System;
using UnityEngine;

public class KillingSpreeChallenge : Challenge
{
	public float MaxTimeBetweenKills = 18f;
	
	int numberOfGuards;
	int guardsDefeated;
	float timeOfLastKill;
	
	public override void StartChallenge ()
	{
		UnityEngine.Object[] foundGuards = FindObjectsOfType(typeof(Guard));
		Guard[] allGuards = new Guard[foundGuards.Length];
		timeOfLastKill = 0;
		numberOfGuards = foundGuards.Length;
		guardsDefeated = 0;
		
		for (int i = 0; i < foundGuards.Length; i++) {
			allGuards[i] = (Guard)foundGuards[i];
			allGuards[i].Triggered += new TriggerEvent(onGuardDefeated);
		}
		
		base.StartChallenge ();	
	}
	
	void onGuardDefeated( GameTrigger trigger, EventArgs args ) {
		if (!challengeFailed) {
			guardsDefeated++;
			// Each kill restarts the window; kills are still counted after completion since only
			// the failed flag is checked.
			timeOfLastKill = PointsManager.Instance.PlayTime;
			if (guardsDefeated >= numberOfGuards) {
				challengeCompleted = true;
				SetChallengeText( CompletedString );
			} else {
				SetChallengeText(Formatted_Update_Sentence);	
			}
		}
	}
	
	public override void UpdateChallenge ()
	{
		// Nothing is checked while the timer is paused or after failure or completion. This
		// override never calls base.UpdateChallenge.
		if (PointsManager.Instance && !( PointsManager.Instance.IsTimerPaused || challengeFailed || challengeCompleted )) {
			if (PointsManager.Instance.PlayTime - timeOfLastKill > MaxTimeBetweenKills) {
				challengeFailed = true;
				Debug.Log("fail");	
				SetChallengeText(Formatted_Failed_sentence);
			} else if ((MaxTimeBetweenKills - (PointsManager.Instance.PlayTime - timeOfLastKill)) < 5 ) {
				SetChallengeText(Formatted_Update_Sentence);
			} else if ((MaxTimeBetweenKills -  (int)(PointsManager.Instance.PlayTime - timeOfLastKill))%10 == 0) {
				SetChallengeText(Formatted_Update_Sentence);
			}
		}
		
	}
	
	public override string Formatted_Briefing {
		get {
			return string.Format( Briefing, MaxTimeBetweenKills);
		}
	}
	
	public override string Formatted_Description {
		get {
			return string.Format( Description, MaxTimeBetweenKills);
		}
	}
	
	public override string Formatted_Update_Sentence {
		get {
			// Elapsed time is truncated, so 18 with 3.7 elapsed shows 15.
			return string.Format( UpdateString, MaxTimeBetweenKills -  (int)(PointsManager.Instance.PlayTime - timeOfLastKill));
		}
	}
}
