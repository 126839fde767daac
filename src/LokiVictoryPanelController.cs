/*
 * Plays the victory screen for a level. It fades in the blurred background, counts the score up
 * while lighting stars, then waits for OK before telling the in-game GUI. The counting runs on a
 * separate helper object, so scoreSequence can stop it with StopAllCoroutines without ending
 * victorySequence. A shared timer lets clicks skip ahead: the first click ends the count, and the
 * next click ends the pause after it.
 */
using UnityEngine;
using System.Collections;

public class LokiVictoryPanelController : UIPanelController<LokiVictoryPanelController> {
	public GameObject VictoryContainer;
	
	// Points
	public UILabel VictoryLabel;
	
	public UISprite Star1;
	public UISprite Star2;
	public UISprite Star3;

	public UILabel TotalScoreLabel;

	public UISprite NewHighscore;
	
	public UISprite TotalScoreBackground;
	
	public UITexture BlurryBackground;
	
	public AudioClip PointsCounter;
	public AudioClip PointsEnd;
	public AudioClip TotalPointsEnd;
	public AudioClip Percentage;
	public AudioClip Medal;
	public AudioClip Medal2;


	/// <summary>
	/// The count lasts CountTime seconds. TimeBetween is the pause after the count before OK is
	/// triggered automatically.
	/// </summary>
	public float CountTime = 6.0f;
    public float TimeBetween = 1.0f;
    public float ScaleTime = 0.05f;
	
	private float bonusPoints;
	private float shownBonusPoints;
    private float totalPoints;
	
    private float timer;
	
	private bool okClicked;

    private MonoBehaviour coroutineHelper;

    public Animation CyvitraAnim;

    // The level's final score, counted up from zero; a subclass for another level gives its own.
    protected virtual int LevelPoints {
        get { return PointsManager.Instance.TotalPointsLokiLevel; }
    }
	

	private void Start() {
        // A dedicated object hosts the counting coroutines so they can be stopped as a group.
        coroutineHelper = new GameObject("LokiCoroutineHelper").AddComponent<CoroutineObject>();
	}

	private void Update() {
		// With CountTime 6 and TimeBetween 1, a click at 2 s sets the timer to 6, which ends the
		// count. A click during the pause sets it to 7, which ends the wait and triggers
		// OnOKClick.
		if (Input.GetMouseButtonDown(0)) {
            if (timer < CountTime) {
                timer = CountTime;
            }
            else {
                timer = CountTime + TimeBetween;
            }
		}
	}

    public override void Show() {
        base.Show();
        VictoryContainer.SetRecursivelyActive(false);
		
		StartCoroutine(victorySequence());
    }

    private IEnumerator victorySequence() {
        yield return StartCoroutine(fadeInBlurryBackground());
        yield return StartCoroutine(scoreSequence());
        // The first wait, inside scoreSequence, resets okClicked, so this second wait needs a
        // fresh OK click from the player.
        yield return StartCoroutine(waitForOKClick());
		
		IngameGUIControllerNgui.Instance.OnOKClickFromVictory();
    }

	private IEnumerator fadeInBlurryBackground() {
		string levelName = GameManager.Instance.CurrentLevel.Scene.ToLower();
		Object loadedAsset = Resources.Load("Materials/" + levelName);

		Material m = (Material)Instantiate(loadedAsset);
		Resources.UnloadAsset(loadedAsset);

		Color c = m.color;
		BlurryBackground.material = m;
		// Each frame moves alpha 8×RealTime.deltaTime of the way toward 1, and stops once it
		// passes 0.99.
		while (c.a < 0.99f) {
			c.a = Mathf.Lerp(c.a, 1, RealTime.deltaTime * 8f);
			m.color = c;
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// Blends the scale from 'from' to 'to' by the curve value, then snaps exactly to 'to' at the
	/// end.
	/// </summary>
	private IEnumerator scaleObject ( GameObject gameObject, Vector3 from, Vector3 to, float duration, AnimationCurve curve ) {
		float time = 0f;
		while ( time < duration ) {
			float ratio = curve.Evaluate(time / duration);
			gameObject.transform.localScale = (1f - ratio) * from + ratio * to;
			time += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		gameObject.transform.localScale = to;
	}

    #region Score Counter
    private IEnumerator scoreSequence() {
        // The wait ends either on a player OK or on the automatic OnOKClick from
        // startScoreCountdown. The counting is then stopped and the final values are shown.
        coroutineHelper.StartCoroutine(startScoreCountdown());
        yield return coroutineHelper.StartCoroutine(waitForOKClick());
        coroutineHelper.StopAllCoroutines();
        stopScoreCountdown();
    }

    private IEnumerator startScoreCountdown() {
        enableVictoryWidgets();
        yield return coroutineHelper.StartCoroutine(addInGamePoints());
        yield return coroutineHelper.StartCoroutine(wait(CountTime + TimeBetween));
        OnOKClick();
    }

    private void enableVictoryWidgets() {
		okAndSkipButton.normalSprite = skipSpriteName1;
		okAndSkipButton.hoverSprite = skipSpriteName1;
		okAndSkipButton.pressedSprite = skipSpriteName1;

		okAndSkipButton.target.spriteName = skipSpriteName1;
		okAndSkipButton.UpdateImage();
		
		
		
        VictoryContainer.SetRecursivelyActive(true);
		
        disableVictoryWidgets();
        TotalScoreBackground.enabled = true;
        TotalScoreLabel.enabled = true;
    }

    private void disableVictoryWidgets() {
        NewHighscore.enabled = false;
        
        Star1.enabled = false;
        Star2.enabled = false;
        Star3.enabled = false;
        
        TotalScoreBackground.enabled = false;
        TotalScoreLabel.enabled = false;
        TotalScoreLabel.text = "0";
    }

    // Score counter

    private IEnumerator addInGamePoints() {
        // A level score of zero or less skips the count entirely. Otherwise the shown value is
        // round(bonus × EaseIn(timer/CountTime)): with 1000 points and a curve value of 0.25, the
        // label shows 250.
        bonusPoints = LevelPoints;

        if (bonusPoints > 0) {
            timer = 0;
            AudioManager.Instance.Play(PointsCounter, true, this);

            while (timer <= CountTime) {
                timer += Time.deltaTime;
            
                shownBonusPoints = (int) ((bonusPoints * AnimationCurves.Instance.EaseIn.Evaluate(timer / CountTime)) + 0.5f);
				TotalScoreLabel.text = (totalPoints + shownBonusPoints).ToString();
				setScoreStarsVisible ( totalPoints + shownBonusPoints );
                	
                yield return new WaitForEndOfFrame();
            }
			
	        AudioManager.Instance.Stop(PointsCounter, this);
	        AudioManager.Instance.Play(PointsEnd);
		
			totalPoints += bonusPoints;
        }
		yield return null;
    }

	private void setScoreStarsVisible(float points) {
		// Each star needs strictly more points than its requirement, so a score equal to the
		// threshold does not earn it.
		Star1.enabled = points > GameManager.Instance.CurrentScoreLevel.OneStarScoreRequirement;
		Star2.enabled = points > GameManager.Instance.CurrentScoreLevel.TwoStarScoreRequirement;
		Star3.enabled = points > GameManager.Instance.CurrentScoreLevel.ThreeStarScoreRequirement;
	}

    /// <summary>
    /// Continues from the timer value the count left behind, so wait(CountTime + TimeBetween) lasts
    /// about TimeBetween after a full count.
    /// </summary>
    private IEnumerator wait(float time) {
        while (timer < time) {
            timer += Time.deltaTime;
            yield return null;
        }
    }

    private void stopScoreCountdown() {
		
 		okAndSkipButton.normalSprite = oKSpriteName1;
		okAndSkipButton.hoverSprite = oKSpriteName1;
		okAndSkipButton.pressedSprite = oKSpriteName1;

		okAndSkipButton.target.name = oKSpriteName1;
		okAndSkipButton.UpdateImage();
		
        // Writes the final score and stars no matter where the count was interrupted.
        TotalScoreLabel.text = LevelPoints.ToString();
		setScoreStarsVisible ( LevelPoints );
		

        AudioManager.Instance.Stop(PointsCounter, this);
        AudioManager.Instance.Play(TotalPointsEnd);
		
        if (GameManager.Instance.CurrentScoreLevel.NewHighscore) {
            NewHighscore.enabled = true;

        }
    }
    #endregion

    public UIImageButton okAndSkipButton;
	
	public string oKSpriteName1;
	public string skipSpriteName1;

    public void OnOKClick() {
        okClicked = true;
    }

    private IEnumerator waitForOKClick() {
        while (!okClicked) {
            yield return new WaitForEndOfFrame();
        }
        // Reset so the next wait needs a new click.
        okClicked = false;
    }
}
