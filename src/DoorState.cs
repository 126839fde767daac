/*
 * Closed is 0, so an unset field of this type holds Closed.
 */
using UnityEngine;

public enum DoorState {
	Closed,
	Open,
	Opening,
	Closing
}
