/*
 * Subclass whose empty Awake override replaces the inherited Awake.
 */
using UnityEngine;

public class InventoryManagerCyvitra : InventoryManager
{

    protected override void Awake()
    {
    }
}
