/*
 * Marks a prefab object as root, skinned mesh, unspecified or old.
 */
using UnityEngine;

public enum PrefabLabObjectType
{
    Root,
    SkinnedMesh,
    NotSpecified,
    Old
}
