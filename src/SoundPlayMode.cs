/*
 * Play modes for sound: none, a random pick, or sequential order.
 */
using UnityEngine;

public enum SoundPlayMode
{
    None,
    Random,
    Sequential
}
