/// <summary>
/// Each level start adds 100 / 500 = 0.2 percent to the reported progress, so 500 starts reach 100.
/// </summary>
public class ProfessionalAchievement : MomoAchievement {
    float levelsToPlay = 500;
    
    public override void OnLevelStart() {
        float achievementAmountTo100 = (100 / levelsToPlay);
        float percentCompletedPlusWorth = (float)iachievement.percentCompleted + achievementAmountTo100;
        AchievementManager.Instance.ReportAchievement(iachievement, percentCompletedPlusWorth);
    }
}
