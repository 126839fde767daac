/*
 * After a level in which a challenge was completed, reports progress as the completed-challenge
 * count out of 20, clamped to 100. For example, 5 challenges give 25.
 */
using UnityEngine;

public class OvertimeAchievement : MomoAchievement {
    public override void OnLevelComplete() {
        if (ChallengeManager.Instance.CompletedChallengeThisLevel != null) {            
            float achievementAmountTo100 = ChallengeManager.Instance.NumCompletedChallenges() / 20f * 100;
            achievementAmountTo100 = Mathf.Clamp(achievementAmountTo100, 0, 100);
            
            // Reports only on a rise, so a lower value never replaces the stored one.
            if (achievementAmountTo100 > iachievement.percentCompleted) {        
                AchievementManager.Instance.ReportAchievement(iachievement, achievementAmountTo100);
            }
        }
    }
}
