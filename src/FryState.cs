/*
 * Following is 0, the value an unset field of this type holds.
 */
using UnityEngine;

public enum FryState {
	Following,
	AttackingGuard,
	AttackingBoss,
	Talking,
	Enraged,
	Stopped
}
