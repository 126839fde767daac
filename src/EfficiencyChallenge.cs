/*
 * Counts flipper uses against targetAmount: it is marked completed from the start and fails once
 * more shots are taken, refreshing the shots-left text on each use.
 */
using UnityEngine;

public class EfficiencyChallenge : FlipperChallenge
{
	public int targetAmount;
	int shotsTaken;
	
	public override void StartChallenge ()
	{
		shotsTaken = 0;
		base.StartChallenge ();
		challengeCompleted = true;
	}
	
	public override void OnFlipperUsed (Flipper flipper)
	{
		shotsTaken++;
		// With targetAmount 3, shots one to three show 2, 1 and 0 left; the fourth fails.
		if (shotsTaken <= targetAmount)
		{
			SetChallengeText( Formatted_Update_Sentence );
		} else {
			SetChallengeText( Formatted_Failed_sentence );
			challengeFailed = true;	
		}
		base.OnFlipperUsed (flipper);
	}
	
	public override string Formatted_Description {
		get {
			return string.Format( Description, targetAmount );
		}
	}
	
	public override string Formatted_Briefing {
		get {
			return string.Format( Briefing, targetAmount );
		}
	}
	
	public override string Formatted_Update_Sentence {
		get {
			return string.Format( UpdateString, (targetAmount - shotsTaken) );
		}
	}
}
