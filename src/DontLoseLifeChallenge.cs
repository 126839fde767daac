using UnityEngine;

public class DontLoseLifeChallenge : Challenge
{	
	public override void StartChallenge ()
	{
		// Starts as not completed. Success is granted only through OnLevelComplete, when no life
		// was lost.
		challengeCompleted = false;
		base.StartChallenge ();
	}	
	
	public override void UpdateChallenge ()
	{
		if (!challengeFailed)
		{
			if (Cyvitra.Instance != null)
			{
				// Losing any life, from the 3 either counter starts with, fails the challenge. The
				// Cyvitra counter is checked only when a Cyvitra instance exists.
				if (Cyvitra.Instance.LivesLeft < 3)
				{
					challengeFailed = true;
					SetChallengeText( FailedString );
				}
			}

			if (InventoryManager.Instance.LivesLeft < 3)
			{
				challengeFailed = true;
				SetChallengeText( FailedString );
			}			
		}
		
		base.UpdateChallenge ();
	}
	
	public override void OnLevelComplete ()
	{
		if (!challengeFailed)
		{
			ChallengeManager.Instance.CompleteChallenge(this);
		}
	}
}
