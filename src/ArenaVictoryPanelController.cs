/*
 * Runs the end-of-level score screen for the arena level. Show starts victorySequence, which fades
 * in a blurred level background, counts the in-game bonus points up on a label while lighting
 * stars and queuing character animations, then waits for an OK click before handing control back
 * to IngameGUIControllerNgui. The count runs on a separate helper object's MonoBehaviour, so a
 * click can stop just that work without stopping the outer sequence. The shared timer field drives
 * the count and the pause after it, and Update moves it forward on mouse clicks to skip ahead.
 */
using UnityEngine;
using System.Collections;

public class ArenaVictoryPanelController : UIPanelController<ArenaVictoryPanelController>
{
    // Components
    public GameObject VictoryContainer;
    public UILabel VictoryLabel;
    public UISprite Star1;
    public UISprite Star2;
    public UISprite Star3;
    public UILabel TotalScoreLabel;
    public UISprite NewHighscore;
    public UISprite TotalScoreBackground;
    public UITexture BlurryBackground;

    // Points
    float bonusPoints; // changed by in game points
    float shownBonusPoints;
    float totalPoints;

    // Timing
    public float CountTime = 6f;
    public float TimeBetween = 1f;
    public float ScaleTime = 0.05f;

    // Sounds
    public AudioClip PointsCounter;
    public AudioClip PointsEnd;
    public AudioClip TotalPointsEnd;
    public AudioClip Percentage;

    public AudioClip Medal;
    public AudioClip Medal2;

    // Control
    float timer;
    bool okClicked;
    bool completedGame;

    //Hack
    UnityEngine.MonoBehaviour coroutineHelper;

    /// <summary>
    /// The helper object carries the score coroutines, so scoreSequence can call StopAllCoroutines
    /// on it without ending victorySequence, which runs on this component.
    /// </summary>
    void Start()
    {
        coroutineHelper = new GameObject("arenaCoroutineHelper").AddComponent<CoroutineObject>();
    }

    /// <summary>
    /// A click during the count sets timer to CountTime so the count loop ends on its next frame; a
    /// later click sets it to CountTime + TimeBetween, which ends wait(). With CountTime 6 and
    /// TimeBetween 1, a click at timer 2 gives 6, and a second click gives 7.
    /// </summary>
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (timer < CountTime)
            {
                timer = CountTime;
            }
            else
            {
                timer = CountTime + TimeBetween;
            }
        }
    }

    public override void Show()
    {
        base.Show();

        // set your victory specific method here
        VictoryContainer.SetRecursivelyActive(false);
        // If no ArenaWaveGenerator exists, completedGame keeps its earlier value.
        StartCoroutine(victorySequence());

        if (SingletonMonoBehaviour<ArenaWaveGenerator>.Instance)
            completedGame = SingletonMonoBehaviour<ArenaWaveGenerator>.Instance.completedGame;

        // A completed game starts with the victory jump; otherwise the character starts knocked
        // down, and setScoreStarsVisible brings it up as the score passes star thresholds.
        if (completedGame)
            MomoAnim.Play("victory jump");
        else
            MomoAnim.Play("ballform to hitdown");
    }

    /// <summary>
    /// Needs two OK signals: the first ends scoreSequence, either from the player or from the
    /// countdown calling OnOKClick; the second one, here, leaves the screen.
    /// </summary>
    IEnumerator victorySequence()
    {
        yield return StartCoroutine(fadeInBlurryBackground());

        yield return StartCoroutine(scoreSequence());

        yield return StartCoroutine(waitForOKClick());

        SingletonMonoBehaviour<IngameGUIControllerNgui>.Instance.OnOKClickFromVictory();
    }

    /// <summary>
    /// The loaded material is copied so that fading its alpha changes only this copy; the loaded
    /// original is then unloaded.
    /// </summary>
    IEnumerator fadeInBlurryBackground()
    {
        string levelName = SingletonMonoBehaviour<GameManager>.Instance.CurrentLevel.Scene.ToLower();
        Object loadedAsset = Resources.Load("Materials/" + levelName);
        Material mat = (Material)Instantiate(loadedAsset);
        Resources.UnloadAsset(loadedAsset);
        Color c = mat.color;
        BlurryBackground.material = mat;

        // Alpha closes a fixed share of the remaining gap each frame: at 60 frames per second the
        // share is about 0.13, so alpha goes from 0 to 0.13 and then 0.25, and the loop stops once
        // it passes 0.99.
        while (c.a < .99f)
        {
            c.a = Mathf.Lerp(c.a, 1, RealTime.deltaTime * 8);
            mat.color = c;
            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator scaleObject(GameObject gameObject, Vector3 from, Vector3 to, float duration, AnimationCurve curve)
    {
        float time = 0f;

        while (time < duration)
        {
            float ratio = curve.Evaluate(time / duration);

            gameObject.transform.localScale = (1 - ratio) * from + ratio * to;

            time += Time.deltaTime;

            yield return new WaitForEndOfFrame();
        }
        gameObject.transform.localScale = to;
    }


    /// <summary>
    /// Returns when OK is clicked or when the countdown ends and calls OnOKClick; then any count
    /// still running is stopped and the final totals are written.
    /// </summary>
    IEnumerator scoreSequence()
    {
        coroutineHelper.StartCoroutine(startScoreCountdown());

        yield return coroutineHelper.StartCoroutine(waitForOKClick());

        coroutineHelper.StopAllCoroutines();
        stopScoreCountdown();
    }

    /// <summary>
    /// The count ends in the pause of wait(), which picks up from wherever timer was left by
    /// addInGamePoints or by clicks.
    /// </summary>
    IEnumerator startScoreCountdown()
    {
        //enable widgets
        enableVictoryWidgets();

        yield return coroutineHelper.StartCoroutine(addInGamePoints());
        yield return coroutineHelper.StartCoroutine(wait(CountTime + TimeBetween));

        OnOKClick();
    }

    /// <summary>
    /// While counting, the button shows the skip sprite; stopScoreCountdown puts the OK sprite
    /// back.
    /// </summary>
    void enableVictoryWidgets()
    {        
        okAndSkipButton.normalSprite = skipSpriteName1;
        okAndSkipButton.hoverSprite = skipSpriteName1;
        okAndSkipButton.pressedSprite = skipSpriteName1;
        okAndSkipButton.target.spriteName = skipSpriteName1;
        okAndSkipButton.UpdateImage();

        // The whole container is turned on and then each widget is turned off, so only the score
        // label and its background show at first; stars appear as the count passes their
        // thresholds.
        VictoryContainer.SetRecursivelyActive(true);
        disableVictoryWidgets();

        // Points
        TotalScoreBackground.enabled = true;
        TotalScoreLabel.enabled = true;
    }

    void disableVictoryWidgets()
    {
       
        NewHighscore.enabled = false;

        // Stars
        Star1.enabled = false;
        Star2.enabled = false;
        Star3.enabled = false;

        // Points
        TotalScoreBackground.enabled = false;
        TotalScoreLabel.enabled = false;
        TotalScoreLabel.text = "0"; // Set to zero at start in order to prevent glimpses
    }


    IEnumerator addInGamePoints()
    {
        bonusPoints = SingletonMonoBehaviour<PointsManager>.Instance.InGamePoints;

        // With zero bonus points timer is not reset, and no counting sound or end sound plays.
        if (bonusPoints > 0)
        {
            timer = 0f;

            SingletonMonoBehaviour<AudioManager>.Instance.Play(PointsCounter, true, this);

            while (timer <= CountTime)
            {
                timer += Time.deltaTime;

                // Adding .5 before the int cast rounds to the nearest point: with 1000 bonus
                // points and a curve value of 0.2504, 250.4 + .5 gives 250.
                shownBonusPoints = (int)(bonusPoints * SingletonMonoBehaviour<AnimationCurves>.Instance.EaseIn.Evaluate(timer / CountTime) + .5f);

                TotalScoreLabel.text = (totalPoints + shownBonusPoints).ToString();

                setScoreStarsVisible(totalPoints + shownBonusPoints);

                yield return new WaitForEndOfFrame();
            }

            SingletonMonoBehaviour<AudioManager>.Instance.Stop(PointsCounter, this);
            SingletonMonoBehaviour<AudioManager>.Instance.Play(PointsEnd);

            // The full bonus is added, not the last rounded value shown.
            totalPoints += bonusPoints;
        }

        yield return null;

    }

    private float previousPoints;
    /// <summary>
    /// Stars light only above a requirement, while the animation triggers use at least the
    /// requirement and compare with previousPoints, so each triggers once, on the call where the
    /// score first reaches that threshold.
    /// </summary>
    void setScoreStarsVisible(float points)
    {
        Star1.enabled = points > SingletonMonoBehaviour<GameManager>.Instance.CurrentScoreLevel.OneStarScoreRequirement;
        Star2.enabled = points > SingletonMonoBehaviour<GameManager>.Instance.CurrentScoreLevel.TwoStarScoreRequirement;
        Star3.enabled = points > SingletonMonoBehaviour<GameManager>.Instance.CurrentScoreLevel.ThreeStarScoreRequirement;

        if (!completedGame)
        {
            if (previousPoints < SingletonMonoBehaviour<GameManager>.Instance.CurrentScoreLevel.TwoStarScoreRequirement &&
                points >= SingletonMonoBehaviour<GameManager>.Instance.CurrentScoreLevel.TwoStarScoreRequirement)
            {
                MomoAnim.CrossFadeQueued("hitdown to ballform", .15f);
                MomoAnim.CrossFadeQueued("ballform to idle", .48f);
                MomoAnim.CrossFadeQueued("idle IK", .05f);
            }
            if (previousPoints < SingletonMonoBehaviour<GameManager>.Instance.CurrentScoreLevel.ThreeStarScoreRequirement &&
                points >= SingletonMonoBehaviour<GameManager>.Instance.CurrentScoreLevel.ThreeStarScoreRequirement)
            {
                // If the character is already idle it jumps at once; otherwise the jump is queued
                // after the queued get-up clips finish.
                if (MomoAnim.IsPlaying("idle IK"))
                    MomoAnim.CrossFade("victory jump", .25f);
                else
                    MomoAnim.CrossFadeQueued("victory jump", .25f, QueueMode.CompleteOthers);
            }
        }

        previousPoints = points;
    }

    IEnumerator wait(float time)
    {
        while (timer < time)
        {
            timer += Time.deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// Writes the final arena total from PointsManager, which covers a count that was skipped part
    /// way, and stops the looping counter sound in case it was still playing.
    /// </summary>
    void stopScoreCountdown()
    {
        okAndSkipButton.normalSprite = oKSpriteName1;
        okAndSkipButton.hoverSprite = oKSpriteName1;
        okAndSkipButton.pressedSprite = oKSpriteName1;
        okAndSkipButton.target.spriteName = oKSpriteName1;
        okAndSkipButton.UpdateImage();

        //Set points
        TotalScoreLabel.text = SingletonMonoBehaviour<PointsManager>.Instance.TotalPointsArenaLevel.ToString();

        setScoreStarsVisible(SingletonMonoBehaviour<PointsManager>.Instance.TotalPointsArenaLevel);

        SingletonMonoBehaviour<AudioManager>.Instance.Stop(PointsCounter, this);
        SingletonMonoBehaviour<AudioManager>.Instance.Play(TotalPointsEnd);

        // Check if new highscore
        if (SingletonMonoBehaviour<GameManager>.Instance.CurrentScoreLevel.NewHighscore)
        {
            NewHighscore.enabled = true;
        }
    }

    #region OK Button

    public void OnOKClick()
    {
        okClicked = true;
    }

    /// <summary>
    /// The flag is cleared after being seen, so each click or OnOKClick call ends only one wait.
    /// </summary>
    IEnumerator waitForOKClick()
    {
        while (!okClicked)
            yield return new WaitForEndOfFrame();

        okClicked = false;
    }

    #endregion

    public UIImageButton okAndSkipButton;
    public string oKSpriteName1;
    public string skipSpriteName1;
    public Animation MomoAnim;
}
