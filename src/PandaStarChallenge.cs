/*
 * Counts loot stars collected from the PandaStick and completes at one less than the Panda's
 * starting life count; a loot star timeout fails it.
 */
using UnityEngine;

public class PandaStarChallenge : Challenge
{
	int starsPickedUp;
	int totalStars;
	
	public override void StartChallenge ()
	{
		starsPickedUp = 0;
		totalStars = Panda.Instance.initLifeCount - 1;
		PandaStick.Instance.LootStarCollected += new LootStarCollectedEvent(OnLootStarCollected);
		PandaStick.Instance.LootStarTimeOut += new TimeOutEventHandler(OnLootStarTimeOut);
		
		base.StartChallenge ();
	}
	
	void OnLootStarCollected ( LootStar star ) {
		if (!challengeFailed) {
			starsPickedUp++;
			// Exact equality: with initLifeCount 8 the goal is 7, and collections after failure
			// are not counted.
			if (starsPickedUp == totalStars) {
				SetChallengeText( CompletedString );
				challengeCompleted = true;
			} else {
				SetChallengeText (Formatted_Update_Sentence);
			}
		}
	}
	
	void OnLootStarTimeOut () {
		challengeFailed = true;
		SetChallengeText( Formatted_Failed_sentence );
	}
	
	public override string Formatted_Update_Sentence {
		get {
			return string.Format( UpdateString, (totalStars - starsPickedUp) );
		}
	}
}
