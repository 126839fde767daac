using System.Collections;
using UnityEngine;

/// <summary>
/// Counts the rounds of Guachinko. A round ends when the ball drops into a score pocket
/// (ScoreToggle calls EndRound): RoundEnded stops other pockets from scoring, and after
/// ResetDelay the ball goes back to ResetPosition (the plunger lane) for the next round. After
/// NumberOfRounds rounds the level is complete.
/// </summary>
public class GuachinkoManager : SingletonMonoBehaviour<GuachinkoManager>
{
	public int NumberOfRounds = 5;
	public float ResetDelay = 1.5f;
	public Transform ResetPosition;

	private bool roundEnded;
	private int roundNR;
	private bool finished;

	public bool RoundEnded
	{
		get { return roundEnded; }
	}

	/// <summary>
	/// The current round, counted from 0.
	/// </summary>
	public int GetRoundNR()
	{
		return roundNR;
	}

	/// <summary>
	/// The ball (or a part of it) has landed in a pocket; only the first call of a round counts.
	/// </summary>
	public void EndRound(GameObject ball)
	{
		if (roundEnded || finished)
		{
			return;
		}
		roundEnded = true;
		StartCoroutine(nextRound(ball));
	}

	private IEnumerator nextRound(GameObject ball)
	{
		yield return new WaitForSeconds(ResetDelay);
		if (roundNR + 1 >= NumberOfRounds)
		{
			finished = true;
			if (SingletonMonoBehaviour<GameManager>.Instance)
			{
				SingletonMonoBehaviour<GameManager>.Instance.CompletedLevel();
			}
			yield break;
		}
		if (ball && ResetPosition)
		{
			Rigidbody body = ball.rigidbody;
			if (body == null)
			{
				body = ball.GetComponentInParent<Rigidbody>();
			}
			Transform moved = body != null ? body.transform : ball.transform;
			if (body != null)
			{
				body.velocity = Vector3.zero;
				body.angularVelocity = Vector3.zero;
			}
			moved.position = ResetPosition.position;
		}
		roundNR++;
		roundEnded = false;
	}
}
