/*
 * Totals MaxLoot over every Guard whose LootType is Stars and completes when that many loot stars
 * are collected; any loot star timing out fails it.
 */
using System;
using UnityEngine;

public class OwlStarsChallenge : Challenge
{
	float numberOfStars;
	float starsPickedUp;
	
	public override void StartChallenge ()
	{
		numberOfStars = 0;
		starsPickedUp = 0;
		UnityEngine.Object[] objects = FindObjectsOfType(typeof(Guard));
			
		foreach (UnityEngine.Object obj in objects) {
			Guard g = (Guard)obj;
			if (g.LootType == LootType.Stars) {
				// Guards giving 3 and 2 stars make a goal of 5; the counts are floats, so the
				// update text formats a float.
				numberOfStars += g.MaxLoot;
				g.LootStarCollected += new LootStarCollectedEvent(onLootStarCollected);
				g.LootStarTimeOut += new TimeOutEventHandler(OnLootStarTimeOut);
			}
		}
		
		base.StartChallenge ();
	}
	
	void onLootStarCollected ( LootStar star ) {
		starsPickedUp++;
		if (starsPickedUp >= numberOfStars) {
			challengeCompleted = true;
			SetChallengeText(CompletedString);
		} else {
			SetChallengeText( Formatted_Update_Sentence );
		}
	}
	
	void OnLootStarTimeOut () {
		challengeFailed = true;
		SetChallengeText( Formatted_Failed_sentence );
	}
	
	public override string Formatted_Update_Sentence {
		get {
			return string.Format( UpdateString, (numberOfStars - starsPickedUp) );
		}
	}
}
