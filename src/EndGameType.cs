/*
 * LevelFailed is 0, the value any unset field of this type holds.
 */
using UnityEngine;

public enum EndGameType {
	LevelFailed,
	LevelCompleted,
	BallDrain
}
