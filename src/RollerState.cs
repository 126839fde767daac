/*
 * Roller control modes: driven by physics, by a cutscene, or disabled.
 */
using UnityEngine;

public enum RollerState
{
    Physics,
    Cutscene,
    Disabled
}
