/*
 * Lists the states a guard can be in, from idle to defeated.
 */
using UnityEngine;

public enum GuardState {
    Idle,
    Walking,
    Flying,
    Vulnerable,
    Defeated,
    Recoiling
}
