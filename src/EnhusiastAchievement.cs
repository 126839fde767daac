/// <summary>
/// Each level start adds 100 / 100 = 1 percent to the reported progress, so 100 starts reach 100.
/// </summary>
public class EnhusiastAchievement : MomoAchievement {
    float levelsToPlay = 100;
    
    public override void OnLevelStart() {
        float achievementAmountTo100 = (100 / levelsToPlay);
        float percentCompletedPlusWorth = (float)iachievement.percentCompleted + achievementAmountTo100;
        AchievementManager.Instance.ReportAchievement(iachievement, percentCompletedPlusWorth);
    }
}
