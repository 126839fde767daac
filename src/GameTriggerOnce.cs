using System;
using UnityEngine;

/// <summary>
/// Raises Triggered only the first time; later trigger() calls do nothing.
/// </summary>
public class GameTriggerOnce : GameTrigger
{
	protected override void trigger(EventArgs args)
	{
		if (isTriggered)
		{
			return;
		}
		base.trigger(args);
	}
}
