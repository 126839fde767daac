using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One wave of the arena. Begin makes the guards its Wave lists (children of this object, each
/// after its delay) and adds them to Triggers; the wave is won when every trigger has fired once
/// (a guard fires when it is defeated), and then tells the ArenaWaveGenerator. Subclasses count
/// other things by overriding attachEvents.
/// </summary>
public class ArenaWave : MonoBehaviour
{
	public Wave Wave;
	public GameTrigger[] Triggers;

	private List<GameTrigger> fired = new List<GameTrigger>();
	private bool running;

	public bool IsRunning
	{
		get { return running; }
	}

	public void Begin()
	{
		fired.Clear();
		running = true;
		gameObject.SetRecursivelyActive(true);
		List<GameTrigger> triggers = new List<GameTrigger>();
		if (Triggers != null)
		{
			triggers.AddRange(Triggers);
		}
		if (Wave != null && Wave.Guards != null)
		{
			foreach (GuardSpawn spawn in Wave.Guards)
			{
				if (spawn == null || !spawn.GuardPrefab)
				{
					continue;
				}
				Vector3 position = spawn.SpawnPoint ? spawn.SpawnPoint.position : transform.position;
				Quaternion rotation = spawn.SpawnPoint ? spawn.SpawnPoint.rotation : Quaternion.identity;
				GameObject go = (GameObject)Instantiate(spawn.GuardPrefab, position, rotation);
				go.transform.parent = transform;
				triggers.AddRange(go.GetComponentsInChildren<Guard>(true));
				if (spawn.Delay > 0)
				{
					go.SetRecursivelyActive(false);
					StartCoroutine(showAfter(go, spawn.Delay));
				}
				else
				{
					go.SetRecursivelyActive(true);
				}
			}
		}
		Triggers = triggers.ToArray();
		attachEvents();
	}

	/// <summary>
	/// Stops the wave: no more completion, guards still waiting do not come.
	/// </summary>
	public void End()
	{
		running = false;
		StopAllCoroutines();
	}

	protected virtual void attachEvents()
	{
		if (Triggers == null)
		{
			return;
		}
		foreach (GameTrigger trigger in Triggers)
		{
			trigger.Triggered += new TriggerEvent(onTriggered);
		}
		if (Triggers.Length == 0)
		{
			complete();
		}
	}

	private void onTriggered(GameTrigger trigger, EventArgs args)
	{
		if (!running || fired.Contains(trigger))
		{
			return;
		}
		fired.Add(trigger);
		if (fired.Count >= Triggers.Length)
		{
			complete();
		}
	}

	private void complete()
	{
		if (SingletonMonoBehaviour<ArenaWaveGenerator>.Instance)
		{
			SingletonMonoBehaviour<ArenaWaveGenerator>.Instance.WaveCompleted();
		}
	}

	private IEnumerator showAfter(GameObject go, float delay)
	{
		yield return new WaitForSeconds(delay);
		if (running && go)
		{
			go.SetRecursivelyActive(true);
		}
	}
}
