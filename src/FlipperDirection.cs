/*
 * Left is 0 and Right is 1; an unset field holds Left.
 */
using UnityEngine;

public enum FlipperDirection {
	Left,
	Right
}
