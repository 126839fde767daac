/*
 * States Kuton moves through, from idle and attacking to hit or lost life.
 */
using UnityEngine;

public enum KutonState {
    Idle,
    Slapping,
    Killing,
    Attacking,
    Invulnerable,
    Vulnerable,
    Hit,
    LostLife
}
