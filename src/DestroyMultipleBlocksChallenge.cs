using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Counts block-break events until numBlocks is reached. blocksBroke keeps counting after
/// completion, but the text stops updating once challengeCompleted is set.
/// </summary>
public class DestroyMultipleBlocksChallenge : Challenge {

	int blocksBroke;
	public int numBlocks = 50;

	public override void StartChallenge() {
		blocksBroke = 0;
		List<BreakableBlock> blocks = new List<BreakableBlock>();
		//Foreach BreakableBlock triggered plus one.
		//once the numBlocks is reached challenge complete.
		StalactiteGroup sGroup = (StalactiteGroup)FindObjectOfType(typeof(StalactiteGroup));
		object[] bBlocks = sGroup.GetComponentsInChildren(typeof(BreakableBlock), true);
		foreach (BreakableBlock b in bBlocks) {
			blocks.Add(b);
		}
		// Blocks under the StalactiteGroup, including inactive ones, are added first, then every
		// other active block in the scene, so each block is subscribed once.
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(BreakableBlock))) {
			if (!blocks.Contains((BreakableBlock)o))
				blocks.Add((BreakableBlock)o);
		}
		foreach (BreakableBlock bb in blocks) {
			bb.Triggered += new TriggerEvent(onBlockBroke);
		}
		

		base.StartChallenge();
	}

	void onBlockBroke(GameTrigger trigger, EventArgs args) {
		blocksBroke++;
		if(!challengeCompleted)
		{
			if(blocksBroke >= numBlocks) {
				challengeCompleted = true;
				SetChallengeText(CompletedString);
			} else {
				SetChallengeText(Formatted_Update_Sentence);
			}
		}
	}
	
	public override string Formatted_Failed_sentence {
		get {
			return string.Format( FailedString, blocksBroke, numBlocks );
		}
	}
	
	public override string Formatted_Update_Sentence {
		get {
			// Shows the blocks still needed. For example, with 50 needed and 12 broken it shows
			// 38.
			return string.Format( UpdateString, (numBlocks - blocksBroke));	
		}
	}
	
	public override string Formatted_Description {
		get {
			return string.Format(Description, numBlocks);
		}
	}
	
	public override string Formatted_Briefing {
		get {
			return string.Format( Briefing, numBlocks );	
		}
	}
}
