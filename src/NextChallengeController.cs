/*
 * Shows the pre-level panel: the current level's active challenge, or an all-complete message,
 * along with per-challenge icons and a blurred background. Show fills everything in, and
 * ShowStartButton reveals the start button later. Clicking Start destroys Root and tells
 * GameManager the level may begin.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class NextChallengeController : UIPanelController<NextChallengeController> {
    public GameObject Root;
    public GameObject StartBtn;
    public UITexture BlurryBackground;

    public Animation loadingAnim;
    public Animation AppearAnim;

    public UILabel LoadingLabel;

    public UIAtlas GenericAtlas;


    public Material challengeBorderMat;
    
    private int LoopCount;

    // Challenge info
    public UILabel ChallengeTitle;
    public UILabel ChallengeText;
    public UISprite ChallengeIcon;


    public UISprite[] newIcons;
    public UISprite[] CompleteIcons;
    public UISprite[] smallIcons;

    void Start() {
        Hide();
    }

    void Update() {
       
    }

    

    private IEnumerator showStartBtn() {
        for (int i = 0; i < 10; i++) {
            yield return new WaitForFixedUpdate();
        }
    }

    private void showNextChallenge() {
        ScoreLevel curLevel = GameManager.Instance.CurrentScoreLevel;
        Challenge challenge = ChallengeManager.Instance.ActiveChallenge ( curLevel );
        curLevel.LoadChallengeAtlas();
		// With no active challenge, the panel shows the level name and the generic "all complete"
		// icon.
		if ( challenge != null ) {
	        ChallengeTitle.text = challenge.Title;
			ChallengeText.text = challenge.Formatted_Description;
	        ChallengeIcon.atlas = curLevel.ChallengeAtlas;
	        ChallengeIcon.spriteName = challenge.Rank.ToString ();
		} else {
			ChallengeTitle.text = curLevel.Name;
			ChallengeText.text = "All challenges completed!";
			ChallengeIcon.atlas = GenericAtlas;
			ChallengeIcon.spriteName = "challenges_complete";
		}
		
        // The small icons use sprites named "1" up to the challenge count in the level's own
        // atlas. Each icon array needs at least ChallengesPerLevel entries.
        for ( int i = 0; i < ChallengeManager.ChallengesPerLevel; i++ ) {
            smallIcons[i].atlas = curLevel.ChallengeAtlas;
            smallIcons[i].spriteName = (i + 1).ToString();
        }

        // All markers are cleared first, so a level with fewer challenges keeps no stale markers.
        // The challenge list must not be longer than the icon arrays.
        for (int i = 0; i < ChallengeManager.ChallengesPerLevel; i++) {
            newIcons[i].enabled = false;
            CompleteIcons[i].enabled = false;
        }
        List<Challenge> chs = ChallengeManager.Instance.GetChallenges(curLevel);
        for (int i = 0; i < chs.Count; i++) {
            Challenge ch = chs[i];
            CompleteIcons[i].enabled = ch.Completed;
            newIcons[i].enabled = ch.IsActive;
        }
    }

    private void showBlurryBackground() {
        // The material name is the scene name, and a copy is used so the loaded asset can be
        // unloaded.
        Object loadedAsset = Resources.Load("Materials/"+GameManager.Instance.CurrentLevel.Scene);
        Material m = (Material) Instantiate(loadedAsset);
        Resources.UnloadAsset(loadedAsset);
        BlurryBackground.material = m;
    }

    public void OnStartBtnClicked() {
        CleanUp();
        Destroy(Root);
        GameManager.Instance.SetLevelReadyToStart();
    }

    public override void Show() {
        base.Show();
        Appear();
    }

    private void Appear() {
        showBlurryBackground();
        showNextChallenge();
        AppearAnim.Play();
        challengeBorderMat.color = new Color(255f, 255f, 255f, 0);
    }

    internal void HideStartButton() {
        StartBtn.SetRecursivelyActive(false);
    }

    internal void ShowStartButton() {
        StartBtn.SetRecursivelyActive(true);
        // Plays the appear clip and hides the loading label once the start button is shown.
        animation.Play("NextChallengeStartAppear");
        this.LoadingLabel.gameObject.SetRecursivelyActive(false);
    }

    public void BackClicked() {
        GameManager.Instance.LoadLevelSelect();
    }

    private void CleanUp()
    {
        ChallengeIcon = null;
        OnDestroy();      
    }
}
