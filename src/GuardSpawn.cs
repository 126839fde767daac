using System;
using UnityEngine;

/// <summary>
/// One guard of a Wave: the guard to make, where, and how long after the wave starts it appears.
/// </summary>
[Serializable]
public class GuardSpawn
{
	public GameObject GuardPrefab;
	public Transform SpawnPoint;
	public float Delay = 0;
}
