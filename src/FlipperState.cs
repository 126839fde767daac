/*
 * Up is 0, so an unset field of this type holds Up.
 */
using UnityEngine;

public enum FlipperState {
	Up,
	Down,
	GoingUp,
	GoingDown
}
