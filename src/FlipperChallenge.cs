/*
 * Challenge that passes each new flipper hit on Momo to OnFlipperUsed, which subclasses override.
 * StartChallenge resets the timer and collects the scene's flippers. FixedUpdateChallenge then
 * checks the last contacted flipper on every physics step.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlipperChallenge : Challenge
{
	private bool justFlippered = false;
	private float timer;

	protected List<Flipper> flippers = new List<Flipper>();

	public override void StartChallenge()
	{
		timer = 0f;

		flippers.Clear();
		foreach (Flipper thisFlipper in GameObject.FindObjectsOfType(typeof(Flipper)))
		{
			flippers.Add(thisFlipper); 
		}

		base.StartChallenge();
	}

	public override void FixedUpdateChallenge()
	{
		if (!challengeFailed)
		{
			timer += Time.fixedDeltaTime;
			// After a hit is reported, further hits are ignored until more than 0.15 s passes, so
			// one upward swing counts once.
			if (timer > 0.15f)
			{
				justFlippered = false;
				timer = 0f;
			}

			Flipper lastContact = GameManager.Instance.LastContactedFlipper;

			if (!justFlippered && lastContact && lastContact.TouchingMomo && lastContact.State == FlipperState.GoingUp )
			{
				justFlippered = true;
				timer = 0f;
				OnFlipperUsed(lastContact);
			}
		}
	}

	public virtual void OnFlipperUsed(Flipper flipper){}
}
