/// <summary>
/// Each owl slain adds 100 / 100 = 1 percent to the reported progress, so 100 owls reach 100.
/// </summary>
public class WarriorAchievement : MomoAchievement {
    float OwlsToSlay = 100;
    
    public override void OnOwlSlain() {
        float achievementAmountTo100 = (100 / OwlsToSlay);
        float percentCompletedPlusWorth = (float)iachievement.percentCompleted + achievementAmountTo100;
        AchievementManager.Instance.ReportAchievement(iachievement, percentCompletedPlusWorth);
    }
}
