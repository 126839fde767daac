/*
 * Three idle facing choices: keep the current one, face forward, or face backward.
 */
using UnityEngine;

public enum IdleFacing {
	DontChange,
	Forward,
	Backward
}
