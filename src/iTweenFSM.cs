/*
 * Tween type choices for iTween actions, plus a low or high CPU power setting.
 */
using UnityEngine;

public enum iTweenFSMType {
	all,
	move,
	rotate,
	scale,
	shake,
	position,
	value,
	look,
}

public enum cpuPower {
	low,
	high
}
