/*
 * Three attack kinds for Kuton: rapid shots, aimed shots and a charge.
 */
using UnityEngine;

public enum KutonAttack {
    RapidShots,
    AimedShots,
    Charge
}
