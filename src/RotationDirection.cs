/*
 * Rotation sense: clockwise or counterclockwise.
 */
using UnityEngine;

public enum RotationDirection
{
    CW,
    CCW
}
