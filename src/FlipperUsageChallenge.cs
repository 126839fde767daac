using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A challenge where left or right flippers can't be used above a certain max anount of times.
/// </summary>
public class FlipperUsageChallenge : FlipperChallenge
{
	/// <summary>
	/// Limit on uses for each flipper, not a total across all flippers.
	/// </summary>
	public int TargetAmount = 5;
	
	// Note that the display is done per flipper only
	List<int> flipperUses = new List<int>();

	public override void StartChallenge ()
	{
		// The base start runs first so that flippers is filled before one counter per flipper is
		// created here.
		base.StartChallenge ();
		flipperUses.Clear();
		for (int i = 0; i < flippers.Count; i++) {
			flipperUses.Add( 0 );
		}
		challengeCompleted = true;
	}
	
	public override void OnFlipperUsed (Flipper flipper)
	{
		int index = flippers.IndexOf(flipper);
		
		// The counter is read before it is incremented, so with TargetAmount 5, uses 1 to 5 pass
		// and show 4 down to 0. The 6th use fails.
		if ((flipperUses[index]++) < TargetAmount)
		{
			SetChallengeText( string.Format( UpdateString, TargetAmount - flipperUses[index] ) );
		} else {
			challengeFailed = true;
			SetChallengeText( Formatted_Failed_sentence );
		}
		
		base.OnFlipperUsed (flipper);
	}
	
	public override string Formatted_Description {
		get {
			return string.Format( Description, TargetAmount );
		}
	}
	
	public override string Formatted_Briefing {
		get {
			return string.Format( Briefing, TargetAmount );
		}
	}
}
