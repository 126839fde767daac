/*
 * Starts completed and fails once whole seconds of PlayTime pass TargetTime, showing the time left
 * at set points.
 */
using UnityEngine;

public class SpeedChallenge : Challenge
{
	public int TargetTime;
	int completionTime;
	int currentTime;
	
	public override void StartChallenge ()
	{
		base.StartChallenge ();
		challengeCompleted = true;
	}
	
	public override void UpdateChallenge ()
	{
		if(!challengeFailed)
		{
			// The checks run only when the whole-second value changes, so once per second.
			if (currentTime != (int)PointsManager.Instance.PlayTime) {
				currentTime = (int)PointsManager.Instance.PlayTime;
				
				float left = TargetTime - currentTime;
				if (left < 0) {
					challengeFailed = true;
					SetChallengeText(Formatted_Failed_sentence);
				} else if (left%20==0 || left < 20) {
					SetChallengeText(Formatted_Update_Sentence);
				}
			}
		}
		base.UpdateChallenge ();
	}
	
	public override string Formatted_Update_Sentence {
		get {
			return string.Format( UpdateString, TargetTime - currentTime );
		}
	}
	
	public override string Formatted_Description {
		get {
			return string.Format(Description, TargetTime);
		}
	}
	
	public override string Formatted_Briefing {
		get {
			return string.Format( Briefing, TargetTime );
		}
	}
}
