/*
 * Which way a pusher moves: left to right or right to left.
 */
using UnityEngine;

public enum PusherDirection
{
    LeftToRight,
    RightToLeft
}
