/*
 * Shows a short achievement popup. Show(ID) activates the panel and starts ShowAchievement, which
 * loads the icon material named by the ID, plays the panel animation forwards, holds for four
 * seconds, plays it backwards, then unloads the material and hides the panel.
 */
using UnityEngine;
using System.Collections;

public class AchievementPanelController : UIPanelController<AchievementPanelController>
{
    public Animation AchievementAnim;
    public UITexture Icon;
    public UILabel Name;

    public AudioClip AchievementSound;

    void HideAchievement()
    {
        AchievementAnim.gameObject.SetActive(false);
    }

    /// <summary>
    /// The ID does two jobs: it names the material under Materials/Achievements and it is the label
    /// text.
    /// </summary>
    IEnumerator ShowAchievement(string ID)
    {
        Material iconMaterial = (Material)Resources.Load("Materials/Achievements/" + ID);
        Icon.material = iconMaterial;
        Name.text = ID;
        
        // Enter
        AchievementAnim[AchievementAnim.clip.name].speed = 1f;
        AchievementAnim[AchievementAnim.clip.name].time = 0f;
        AchievementAnim.Play();

        SingletonMonoBehaviour<AudioManager>.Instance.Play(AchievementSound);

        // Leave
        yield return new WaitForSeconds(4f);

        // Setting speed to -1 and starting at the clip's end plays the entry animation in reverse
        // as the exit.
        AchievementAnim[AchievementAnim.clip.name].speed = -1f;
        AchievementAnim[AchievementAnim.clip.name].time = AchievementAnim.clip.length;
        AchievementAnim.Play();

        // The extra 0.1 seconds lets the reversed clip finish before the icon is cleared.
        yield return new WaitForSeconds(AchievementAnim.clip.length + 0.1f);

        Resources.UnloadAsset(iconMaterial);
        iconMaterial = null;
        
        Icon.material = null;

        Hide();
    }

    #region UIPanelController implementation

    public void Show(string ID)
    {
        // The panel is activated first because Unity cannot start a coroutine on an inactive
        // GameObject.
        Show();

        StartCoroutine(ShowAchievement(ID));
    }

    #endregion
}
