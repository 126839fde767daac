using UnityEngine;

/// <summary>
/// High is 0, so an unset field keeps the full visuals.
/// </summary>
public enum FidelityLevel {
	High,
	Low
}
