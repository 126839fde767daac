/*
 * Counts the BreakableBlocks present at start and subscribes to their Triggered events. Each
 * trigger counts one break, the HUD shows how many blocks are left, and the run is completed once
 * breaks reach the count.
 */
using UnityEngine;

public class DestroyAllBlocksChallenge : Challenge
{
	private int numBlocks;
	private int blocksBroke;
	
	
	public override void StartChallenge()
	{
		numBlocks = 0;
		blocksBroke = 0;
		Object [] blocks = GameObject.FindObjectsOfType(typeof(BreakableBlock));
		foreach(UnityEngine.Object blockObject in blocks)
		{
			((BreakableBlock)blockObject).Triggered += new TriggerEvent(onBlockBroke);
			numBlocks++;
		}
		base.StartChallenge();
	}
	
	private void onBlockBroke(GameTrigger trigger, System.EventArgs args)
	{
		// No failure check is made here, and every trigger counts, even repeated ones from the
		// same block.
		blocksBroke++;

		if (blocksBroke >= numBlocks)
		{
			challengeCompleted = true;
			SetChallengeText(CompletedString);
		}
		else
		{
			SetChallengeText(Formatted_Update_Sentence);
		}
	}
	
	public override string Formatted_Failed_sentence 
	{
		get
		{
			// {0} is the number broken and {1} the total, for example 7 of 10.
			return string.Format(FailedString, blocksBroke, numBlocks);		
		}
	}

	public override string Formatted_Update_Sentence
	{
		get
		{
			return string.Format(UpdateString, numBlocks - blocksBroke);		
		}
	}
}
