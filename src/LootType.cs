/*
 * Loot comes as stars or a heart; the delegate reports a collected star.
 */
using UnityEngine;

public enum LootType {
    Stars,
    Heart
}

public delegate void LootStarCollectedEvent(LootStar star);
