/*
 * What a shot is aimed at: Momo or an additional ball.
 */
using UnityEngine;

public enum ShotTarget {
	Momo,
	AdditionalBall
}
