/*
 * Ends the level when anything enters its trigger while armed: LevelCompleted reports completion,
 * and every other type reports failure. LevelFailed and LevelCompleted are armed by Init, and
 * BallDrain only after something first leaves the trigger; once armed, it stays armed.
 */
using UnityEngine;

public class EndGame : MonoBehaviour
{
	public EndGameType Type;

	private bool _active;

	private void Start()
	{
		Init();
	}

	private void OnTriggerEnter()
	{
		if (_active)
		{
			EndCurrentGame();
		}
	}

	private void OnTriggerExit()
	{
		if (Type == EndGameType.BallDrain)
		{
			_active = true;
		}
	}

	protected virtual void Init()
	{
		base.collider.isTrigger = true;
		switch (Type)
		{
		case EndGameType.LevelFailed:
			_active = true;
			break;
		case EndGameType.LevelCompleted:
			_active = true;
			break;
		case EndGameType.BallDrain:
			_active = false;
			break;
		}
	}

	protected virtual void EndCurrentGame()
	{
		switch (Type)
		{
		case EndGameType.LevelCompleted:
			SingletonMonoBehaviour<GameManager>.Instance.CompletedLevel();
			break;
		case EndGameType.LevelFailed:
		default:
			SingletonMonoBehaviour<GameManager>.Instance.FailedLevel();
			break;
		}
	}
}
