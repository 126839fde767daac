using UnityEngine;

/// <summary>
/// Something dropped or spawned for Momo to pick up by passing into it. A pickup fires and takes
/// the loot away (inactive, so a pool can show it again). PauseLoot stops what runs on the
/// loot's own clock (a LootStar's flight and lifetime) while the play timer is paused.
/// </summary>
public class Loot : GameTrigger
{
	private static bool paused;

	protected bool pickedUp;

	public static void PauseLoot()
	{
		paused = true;
	}

	public static void UnPauseLoot()
	{
		paused = false;
	}

	protected static bool IsPaused
	{
		get { return paused; }
	}

	// A pooled loot shown again can be picked up again.
	protected virtual void OnEnable()
	{
		pickedUp = false;
	}

	void OnTriggerEnter(Collider other)
	{
		if (pickedUp || !isMomo(other.gameObject))
		{
			return;
		}
		pickedUp = true;
		pickUp();
	}

	protected virtual void pickUp()
	{
		if (collider)
		{
			collider.enabled = false;
		}
		trigger();
		gameObject.SetRecursivelyActive(false);
	}
}
