/*
 * Requires a new point gain within TargetSeconds of the previous one. The run starts as completed
 * and is marked failed when the gap since the last gain passes TargetSeconds by more than a
 * quarter second. Tracking begins on the first frame with PlayTime above zero, and the HUD shows
 * the whole seconds left.
 */
using UnityEngine;

public class ComboChallenge : Challenge
{
	public int TargetSeconds = 3;
	
	private int previousPoints;
	private float previousTime;
	private int secondsLeft;
	private bool challengeStarted;
	
	public override void StartChallenge()
	{
		challengeStarted	= false;
		previousTime = PointsManager.Instance.PlayTime;
		
		base.StartChallenge();
		challengeCompleted = true;
	}
	
	public override void UpdateChallenge()
	{
		#region OrigineleCombo

		// is there a new combo?
		if(!challengeStarted && !challengeFailed && PointsManager.Instance.PlayTime > 0.0f)
		{
			challengeStarted	= true;
			previousPoints 	= PointsManager.Instance.InGamePoints;
			previousTime 		= PointsManager.Instance.PlayTime;
		}
		
		if (challengeStarted && !challengeFailed)
		{
			if (PointsManager.Instance.InGamePoints > previousPoints)
			{
				previousPoints = PointsManager.Instance.InGamePoints;
				previousTime   = PointsManager.Instance.PlayTime;
			}
			
			// f is the exact time left, while seconds truncates the elapsed time. For example,
			// TargetSeconds 3, a last gain at 10.0 and PlayTime 12.4 give f 0.6 and seconds 1.
			float f = (TargetSeconds - (PointsManager.Instance.PlayTime - previousTime));
			
			int seconds = TargetSeconds - (int)(PointsManager.Instance.PlayTime - previousTime);

			// Grace margin: at PlayTime 13.1, f is -0.1 and the run continues; at 13.3, f is -0.3
			// and it fails.
			float deviation = -0.25f;
			
			if (seconds != secondsLeft)
			{
				secondsLeft = seconds;
				// Zero seconds left gets no update text, so the last message stays until the next
				// gain or the failure text.
				if (secondsLeft != 0)
				{
					SetChallengeText(Formatted_Update_Sentence);
				}
			}
			
			if (f < deviation)
			{
				challengeFailed = true;
				SetChallengeText(Formatted_Failed_sentence);
			}
		}
		#endregion
		base.UpdateChallenge();
	}
	
	public override string Formatted_Description
	{
		get { return string.Format(Description, TargetSeconds); }
	}

	public override string Formatted_Briefing
	{
		get { return string.Format(Briefing, TargetSeconds); }
	}

	public override string Formatted_Update_Sentence
	{
		get { return string.Format(UpdateString, secondsLeft); }
	}
}
