/*
 * Tracks keys and lives and raises events when lives change. LoseLife runs a coroutine that takes
 * one life and raises LifeLostEvent. When the count reaches zero, it waits a second and then ends
 * the level through GameManager.
 */
using UnityEngine;
using System.Collections;

public class InventoryManager : SingletonMonoBehaviour<InventoryManager>
{
    public delegate void LifeGainedCallback();
    public delegate void LifeLostCallback();

    public event LifeLostCallback LifeLostEvent;
    public event LifeGainedCallback LifeGainedEvent;

    int _keyCount = 0;
    int _lifeCount = 3;


    public int KeyCount
    {
        get { return _keyCount; }
    }

    public void AddKey()
    {
        _keyCount++;
    }

    public void RemoveKey()
    {
        _keyCount--;
    }

    public int LivesLeft
    {
        get
        {
            return _lifeCount;
        }
    }

    /// <summary>
    /// LifeGainedEvent fires before the new count is stored, so handlers reading LivesLeft see the
    /// old value; lowering the count raises no event.
    /// </summary>
    public void SetLifeCount(int numberOfLives)
    {
        if (_lifeCount < numberOfLives)
        {
            if (LifeGainedEvent != null)
            {
                LifeGainedEvent();
            }
        }

        _lifeCount = numberOfLives;
    }

    public bool HasNoLife
    {
        get
        {
            return (_lifeCount < 1);
        }
    }
    public void LoseLife(string cause)
    {
        StartCoroutine(LoseLifeRoutine(cause));
    }

    public IEnumerator LoseLifeRoutine(string cause)
    {
        // Does nothing once lives are at zero, so further calls neither go negative nor end the
        // level again.
        if (_lifeCount > 0)
        {
            _lifeCount--;

            if (LifeLostEvent != null)
            {
                LifeLostEvent();
            }

            if (_lifeCount <= 0)
            {
                yield return new WaitForSeconds(1.0f);

                // In the Magneto level, running out of lives stops the wave generator and counts
                // as completion, not failure.
                if (SingletonMonoBehaviour<GameManager>.Instance.CurrentLevel.UniqueID == LevelName.Magneto)
                {
                    SingletonMonoBehaviour<ArenaWaveGenerator>.Instance.GameOver();
                    SingletonMonoBehaviour<GameManager>.Instance.CompletedLevel();
                }

                else
                {
                    SingletonMonoBehaviour<GameManager>.Instance.FailedLevel();
                }
            }
        }
    }
}
