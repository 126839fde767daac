/*
 * None is 0, so an unset field of this type holds None.
 */
using UnityEngine;

public enum BossBarType {
	None,
	Cyvitra,
	Panda,
	Kuton
}
