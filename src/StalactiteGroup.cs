using UnityEngine;

/// <summary>
/// Marks the parent of a level's stalactites; the BreakableBlocks below it, active or not, are
/// the ones the block challenges count.
/// </summary>
public class StalactiteGroup : MonoBehaviour
{
}
