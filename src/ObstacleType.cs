/*
 * Obstacle kinds, with Random offered beside the concrete ones.
 */
using UnityEngine;

public enum ObstacleType {
	Random,
	Bell,
    Block,
    Crate,
    Lootbox,
    Owl,
    Target
}
