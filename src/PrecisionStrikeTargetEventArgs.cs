using System;

/// <summary>
/// What a PrecisionStrikeTrigger tells its listeners: origin is the trigger that was struck, and
/// origin.hit says whether the strike hit a target or missed.
/// </summary>
public class PrecisionStrikeTargetEventArgs : EventArgs
{
	public PrecisionStrikeTrigger origin;

	public PrecisionStrikeTargetEventArgs(PrecisionStrikeTrigger origin)
	{
		this.origin = origin;
	}
}
