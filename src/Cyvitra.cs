/*
 * Keeps a player life count that starts at three and can be reset with SetLifeCount. LoseLife
 * decrements it, notifies LifeLostEvent subscribers, and fails the level through GameManager once
 * it reaches zero.
 */
using UnityEngine;


public class Cyvitra : SingletonMonoBehaviour<Cyvitra>
{
	public delegate void LifeLostCallback();

	public event LifeLostCallback LifeLostEvent;

	int _lifeCount = 3;

	public int LivesLeft
	{
		get
		{
			return this._lifeCount;
		}
	}

    public void SetLifeCount(int numberOfLives)
    {
        this._lifeCount = numberOfLives;
    }

	public void Update()
	{
	}

    public bool HasNoLife
    {
        get
        {
            return this._lifeCount < 1;
        }
    }

	public void LoseLife(string cause)
	{
        // On the Magneto level the call changes nothing and raises no event.
        if (GameManager.Instance.CurrentLevel.UniqueID != LevelName.Magneto)
        {
            this._lifeCount--;

            // The event fires after the decrement, so handlers reading LivesLeft see the new
            // count.
            if (this.LifeLostEvent != null)
            {
                this.LifeLostEvent();
            }

            // On Loki the count keeps falling past zero without failing the level, and HasNoLife
            // stays true.
            if (this._lifeCount <= 0 && GameManager.Instance.CurrentLevel.UniqueID != LevelName.Loki)
            {
                GameManager.Instance.FailedLevel();
                // Out of lives! Game over.
                return;
            }
        }
	}
}
