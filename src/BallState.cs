using UnityEngine;

/// <summary>
/// Idle: physics off (idling or parked). Rolling: physics on, on the table. Floating: in the air,
/// steered by the player. BallToDrain: on its way into a drain.
/// </summary>
public enum BallState {
	Idle,
	Rolling,
	Floating,
	BallToDrain
}
