/*
 * Ties a guard, two auto canons and a hidden gem together: the guard's trigger enables the first
 * canon and reveals the gem, and picking the gem up completes the challenge and enables the second
 * canon.
 */
using System;
using UnityEngine;

// Hidden gem & canon challenge
public class GemChallenge : Challenge {

	AutoCanon autoCanon1, autoCanon2;
	GameObject gem;	

	public override void StartChallenge ()
	{
		// Guard
		GameObject go = GameObject.FindGameObjectWithTag("Gem Owl");
		go.GetComponentInChildren<Guard>().Triggered += new TriggerEvent(onGuardTriggered);

		// Autocanon 1
		go = GameObject.FindGameObjectWithTag("Gem Canon 1");
		autoCanon1 = go.GetComponentInChildren<AutoCanon>();

		// Autocanon 2
		go = GameObject.FindGameObjectWithTag("Gem Canon 2");
		autoCanon2 = go.GetComponentInChildren<AutoCanon>();

		// Gem
		gem = GameObject.FindGameObjectWithTag("Hidden Gem");
		gem.GetComponentInChildren<HiddenGem>().Triggered += new TriggerEvent(OnGemPickedup);

		base.StartChallenge ();
	}

	void onGuardTriggered (GameTrigger trigger, EventArgs args)
	{
		// Enable & activate first autocanon
		autoCanon1.Enable();
		autoCanon1.MakeActive();
		spawnGem();
	}

	void spawnGem() {
		gem.SetRecursivelyActive( true );
		gem.collider.enabled = true;
	}

	void OnGemPickedup(GameTrigger trigger, EventArgs args ) {
		challengeCompleted = true;
		SetChallengeText( CompletedString );
		autoCanon2.Enable();
		autoCanon2.MakeActive();
	}
}
