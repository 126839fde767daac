/*
 * Aim shots along the current facing or always toward north.
 */
using UnityEngine;

public enum ShootDirection
{
	CurrentFacing,
    North
}
