/*
 * Sends the "Triggered" event to this object's PlayMakerFSM once every listed GameTrigger reports
 * IsTriggered. While enabled it listens to each trigger's Triggered event and re-checks all of
 * them each time; Trigger() sends the event without checking.
 */
using System;
using UnityEngine;

public class CutSceneMultiTrigger : MonoBehaviour
{
	public GameTrigger[] Triggers;

	private void OnEnable()
	{
		attachEvents();
	}

	private void OnDisable()
	{
		detachEvents();
	}

	private void detachEvents()
	{
		if (Triggers != null)
		{
			foreach (GameTrigger gameTrigger in Triggers)
			{
				if (gameTrigger)
				{
					gameTrigger.Triggered -= trig_Triggered;
				}
			}
		}
	}

	private void attachEvents()
	{
		if (Triggers != null)
		{
			foreach (GameTrigger gameTrigger in Triggers)
			{
				if (gameTrigger)
				{
					gameTrigger.Triggered += trig_Triggered;
				}
			}
		}
	}

	private void trig_Triggered(GameTrigger trigger, EventArgs args)
	{
		if (areConditionsMet())
		{
			startOpenSequence();
		}
	}

	public void Trigger()
	{
		startOpenSequence();
	}

	protected bool areConditionsMet()
	{
		if (Triggers != null)
		{
			foreach (GameTrigger gameTrigger in Triggers)
			{
				// Null entries are skipped, so a null or empty array counts as met.
				if (gameTrigger && !gameTrigger.IsTriggered)
				{
					return false;
				}
			}
		}
		return true;
	}

	private void startOpenSequence()
	{
		GetComponent<PlayMakerFSM>().Fsm.Event("Triggered");
	}
}
