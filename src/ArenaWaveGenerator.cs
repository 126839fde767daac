using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs the arena: its Waves one after another, from WaveNumber 0. When a wave is won it raises
/// Completed; after the final wave completedGame is set, else the Reward is shown and picking it
/// up raises RewardPickedUp and starts the next wave TimeBetweenWaves later (with no Reward the
/// next wave just follows). GameOver (Momo out of lives) ends the waves and raises Failed.
/// </summary>
public class ArenaWaveGenerator : SingletonMonoBehaviour<ArenaWaveGenerator>
{
	public event WaveTriggerEvent Completed;
	public event WaveTriggerEvent Failed;
	public event WaveTriggerEvent RewardPickedUp;

	public ArenaWave[] Waves;
	public float StartDelay = 1f;
	public float TimeBetweenWaves = 2f;
	public Loot Reward;
	public Transform RewardSpawnPoint;

	/// <summary>
	/// Set when the final wave is won.
	/// </summary>
	public bool completedGame;

	private int waveNumber;
	private bool waveDone;
	private bool gameOver;
	private bool rewardOffered;

	/// <summary>
	/// The current wave, counted from 0.
	/// </summary>
	public int WaveNumber
	{
		get { return waveNumber; }
	}

	public ArenaWave CurrentWave
	{
		get
		{
			if (Waves == null || waveNumber < 0 || waveNumber >= Waves.Length)
			{
				return null;
			}
			return Waves[waveNumber];
		}
	}

	public bool IsFinalWave
	{
		get { return Waves == null || waveNumber >= Waves.Length - 1; }
	}

	void Start()
	{
		if (Waves != null)
		{
			foreach (ArenaWave wave in Waves)
			{
				if (wave)
				{
					wave.gameObject.SetRecursivelyActive(false);
				}
			}
		}
		if (Reward)
		{
			Reward.Triggered += onRewardPickedUp;
			Reward.gameObject.SetRecursivelyActive(false);
		}
		waveDone = true;
		StartCoroutine(startWave(0, StartDelay));
	}

	/// <summary>
	/// The current wave is won. Later calls for the same wave, and calls after GameOver, do
	/// nothing.
	/// </summary>
	public void WaveCompleted()
	{
		if (waveDone || gameOver)
		{
			return;
		}
		waveDone = true;
		if (CurrentWave)
		{
			CurrentWave.End();
		}
		if (IsFinalWave)
		{
			completedGame = true;
		}
		if (Completed != null)
		{
			Completed(EventArgs.Empty);
		}
		if (completedGame)
		{
			return;
		}
		if (Reward)
		{
			if (RewardSpawnPoint)
			{
				Reward.transform.position = RewardSpawnPoint.position;
			}
			rewardOffered = true;
			Reward.gameObject.SetRecursivelyActive(true);
			if (Reward.collider)
			{
				Reward.collider.enabled = true;
			}
		}
		else
		{
			StartCoroutine(startWave(waveNumber + 1, TimeBetweenWaves));
		}
	}

	/// <summary>
	/// Momo is out of lives: the waves end, bombs stop and Failed is raised.
	/// </summary>
	public void GameOver()
	{
		if (gameOver)
		{
			return;
		}
		gameOver = true;
		StopAllCoroutines();
		if (CurrentWave)
		{
			CurrentWave.End();
		}
		UnityEngine.Object[] bombs = FindObjectsOfType(typeof(Bomb));
		foreach (UnityEngine.Object bomb in bombs)
		{
			((Bomb)bomb).DisableBomb();
		}
		if (Failed != null)
		{
			Failed(EventArgs.Empty);
		}
	}

	private void onRewardPickedUp(GameTrigger trigger, EventArgs args)
	{
		if (!rewardOffered || gameOver)
		{
			return;
		}
		rewardOffered = false;
		if (RewardPickedUp != null)
		{
			RewardPickedUp(EventArgs.Empty);
		}
		StartCoroutine(startWave(waveNumber + 1, TimeBetweenWaves));
	}

	private IEnumerator startWave(int index, float delay)
	{
		if (delay > 0)
		{
			yield return new WaitForSeconds(delay);
		}
		if (gameOver || Waves == null || index >= Waves.Length)
		{
			yield break;
		}
		waveNumber = index;
		waveDone = false;
		Waves[index].Begin();
	}
}
