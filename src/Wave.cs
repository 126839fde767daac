/*
 * A serializable wave, holding the list of guards to spawn.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Wave
{
    public List<GuardSpawn> Guards;
}
