using System;
using UnityEngine;

/// <summary>
/// A box that Momo knocks stars out of: each hit fires and, until MaxStars have come out, drops
/// one LootStar made from LootPrefab. Each of its stars picked up raises LootStarCollected.
/// </summary>
public class Lootbox : GameTrigger
{
	public event LootStarCollectedEvent LootStarCollected;

	public GameObject LootPrefab;
	public int MaxStars = 5;
	public float StarLifetime = 3;
	public float UpForce = 50;
	public float DownForce = 30;
	public float LocalHeight = 0;
	public AudioClip Sound;

	private int numberOfStarsDropped;
	private int numberOfStarsPickedUp;

	public int NumberOfStarsPickedUp
	{
		get { return numberOfStarsPickedUp; }
	}

	void OnCollisionEnter(Collision collision)
	{
		if (!isMomo(collision.collider.gameObject))
		{
			return;
		}
		if (Sound)
		{
			AudioManager.Instance.Play(Sound);
		}
		trigger();
		dropStar();
	}

	private void dropStar()
	{
		if (!LootPrefab || numberOfStarsDropped >= MaxStars)
		{
			return;
		}
		numberOfStarsDropped++;
		GameObject go = (GameObject)Instantiate(LootPrefab, transform.position, Quaternion.identity);
		go.SetRecursivelyActive(true);
		if (go.collider)
		{
			go.collider.enabled = true;
		}
		LootStar star = go.GetComponent<LootStar>();
		star.Triggered += onStarPickedUp;
		// The height is relative to the box, as PandaStick drops its stars.
		star.Drop(StarLifetime, UpForce * Vector3.up, new Vector3(0, -DownForce, 0), null, transform.position.y + LocalHeight);
	}

	private void onStarPickedUp(GameTrigger trigger, EventArgs args)
	{
		numberOfStarsPickedUp++;
		if (LootStarCollected != null)
		{
			LootStarCollected((LootStar)trigger);
		}
	}
}
