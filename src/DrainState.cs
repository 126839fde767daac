/*
 * Idle is 0, so an unset field of this type holds Idle.
 */
using UnityEngine;

public enum DrainState {
	Idle,
	Delayed,
	DoubleChecking,
	Triggered
}
