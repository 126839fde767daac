/*
 * Wraps Unity's Social API. Init signs in the local user. On success it loads achievements into
 * AchievementManager and shows the Game Center button. Scores are read back from ChallengeManager,
 * and achievement progress is sent only for a signed-in user.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public static class SocialProvider
{
    private static Action<bool> _authenticationCompleteCallback;
    public static void Init()
    {
        // Authentication completes asynchronously in ProcessAuthentication.
        Social.localUser.Authenticate(ProcessAuthentication);
    }


    private static void ProcessAuthentication(bool success)
    {
        if (success)
        {
            Debug.Log("Authenticated, checking achievements");

            // Request loaded achievements, and register a callback for processing them
            Social.LoadAchievements(ProcessLoadedAchievements);
			// The button is switched on only while its parent is active in the hierarchy. A hidden
			// menu keeps it off.
			if (StartScreenController.Instance != null && StartScreenController.Instance.GameCenterBtn != null) {
				GameObject btn = StartScreenController.Instance.GameCenterBtn;
				if (btn.transform.parent.gameObject.activeInHierarchy)
				{
					btn.SetRecursivelyActive (true);
				}
			}
        }
        else
        {
            Debug.Log("Failed to authenticate");
        }
    }

    /// <summary>
    /// Imports the array even when it is empty. AchievementManager.Instance must exist at this
    /// point.
    /// </summary>
    private static void ProcessLoadedAchievements (IAchievement[] achievements)
    {
        if (achievements.Length == 0)
            Debug.Log("no achievements found");
        else
            Debug.Log("Got " + achievements.Length + " achievements");

        AchievementManager.Instance.ImportAchievements(achievements);


    }

    public static void ReportScore (int TotalPoints, LevelName board)
    {


    }

    public static void ReportOverallScore(int score)
    {

    }

    /// <summary>
    /// Answers at once from the stored highscore for that level, without a platform request.
    /// </summary>
    public static void GetScore(LevelName board, PointsManager.ScoresCallbackDelegate callback)
    {
        callback(board, ChallengeManager.Instance.GetLevel(board).Highscore);
    }

    public static void ReportAchievement(string ID, float progress)
    {
        // For a user who is not signed in, progress is dropped and not queued.
        if (Social.Active.localUser.authenticated)
        {
            Social.ReportProgress(ID, progress, (bool result) =>
            {
                return;
            });
        }
        else
        {

        }


    }
}
