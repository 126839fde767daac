using UnityEngine;

/// <summary>
/// A target on an enemy. The script that sees the hit (LookAtEnemy) calls TriggerNow; it fires
/// and counts for the achievements only the first time.
/// </summary>
public class EnemyTarget : GameTriggerOnce
{
	public void TriggerNow()
	{
		if (isTriggered)
		{
			return;
		}
		if (AchievementManager.Instance)
		{
			AchievementManager.Instance.OnTargetHit();
		}
		trigger();
	}
}
