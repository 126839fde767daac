/*
 * Two values; an unset field of this type holds SetForce, the zero value.
 */
using UnityEngine;

public enum AcceleratorType {
	SetForce,
	AddForce
}
