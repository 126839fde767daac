/*
 * Combines two counts: the challenge fails once flipper uses exceed targetAmount, and completes
 * once enough ChallengeTarget triggers have fired first.
 */
using System;
using UnityEngine;

public class OnTargetChallenge : FlipperChallenge
{
	public int targetAmount;
	int timesFlippered;
	int targets;
	int targetsHit;
	
	public override void StartChallenge ()
	{
		timesFlippered = 0;
		targetsHit = 0;
		targets = 0;
		foreach (object t in FindObjectsOfType(typeof(ChallengeTarget)))
		{
			(t as ChallengeTarget).Triggered += new TriggerEvent(OnTargetHit);
			targets++;
		}
		// The goal is one less than the targets found, so 5 found need 4 hits.
		targets--;		
		
		base.StartChallenge ();
	}
	
	public override void OnFlipperUsed (Flipper flipper)
	{
		if (!challengeFailed && !challengeCompleted) {
			// Pre-increment: with targetAmount 3 the fourth use fails, and uses after failure or
			// completion are not counted.
			if (++timesFlippered > targetAmount)
			{
				SetChallengeText( Formatted_Failed_sentence );
				challengeFailed = true;
			} else {
				SetChallengeText( Formatted_Update_Sentence );
			}
		}
		base.OnFlipperUsed (flipper);
	}
	
	void OnTargetHit (GameTrigger trigger, EventArgs args)
	{
		if (!challengeCompleted && !challengeFailed) {
			targetsHit++;
			if (targetsHit >= targets)
			{
				challengeCompleted = true;
				SetChallengeText(CompletedString);
			}	
		}
	}
	
	public override string Formatted_Description {
		get {
			return string.Format( Description, targetAmount );
		}
	}
	
	public override string Formatted_Update_Sentence {
		get {
			return string.Format( UpdateString, (targetAmount - timesFlippered) );
		}
	}
}
