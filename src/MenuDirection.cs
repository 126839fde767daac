/*
 * Menu navigation inputs: four directions plus a click.
 */
using UnityEngine;

public enum MenuDirection {
    left,
    right,
    up,
    down,
    click
}
