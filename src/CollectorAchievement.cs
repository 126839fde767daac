/// <summary>
/// Each star pickup adds 100 / 1000 = 0.1 percent to the reported progress, so 1000 pickups reach
/// 100.
/// </summary>
public class CollectorAchievement : MomoAchievement {
    float StarsToCollect = 1000;
    
    public override void OnStarPickup() {
        float achievementAmountTo100 = (100 / StarsToCollect);
        float percentCompletedPlusWorth = (float)iachievement.percentCompleted + achievementAmountTo100;
        AchievementManager.Instance.ReportAchievement(iachievement, percentCompletedPlusWorth);
    }
}
