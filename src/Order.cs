using UnityEngine;

/// <summary>
/// The order a new score must have against the old one to replace it. BiggerThen is 0, so an
/// unset leaderboard ranks higher scores first.
/// </summary>
public enum Order {
	BiggerThen,
	SmallerThen
}
