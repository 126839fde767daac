/// <summary>
/// Each target hit adds 100f / 100 = 1 percent; the float literal keeps fractional shares from
/// being cut by integer division.
/// </summary>
public class HitmanAchievement : MomoAchievement {
    int targetsToHit = 100;
    
    public override void OnTargetHit() {
        float achievementAmountTo100 = (100f / targetsToHit);
        float percentCompletedPlusWorth = (float)iachievement.percentCompleted + achievementAmountTo100;
        AchievementManager.Instance.ReportAchievement(iachievement, percentCompletedPlusWorth);
    }
}
