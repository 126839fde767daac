/*
 * Drives the in-game heads-up display. Each frame outside menu levels, it copies the player's
 * lives, points, and one of distance, play time or round number from manager singletons into
 * labels and scaled sprites, and scales whichever boss health bar barType selects. Boss bars and
 * the challenge bar move by coroutines that all end in slideBarVertical; a challenge slides the
 * boss bar out and back in after it. Life events subscribed in Start play break-heart animations
 * and switch to a pulsing final heart with looping audio at one life. The flipper and fly
 * tutorials share fadeTimer and fading, and Show rebuilds slider, tutorial, bar and heart visuals
 * from the stored flags.
 */
using System.Collections;
using UnityEngine;

public class HUDController : UIPanelController<HUDController>
{
    public UITiledSprite Hearts;
    public UISprite PointsSprite;
    public string foodSpriteName;
    public UILabel PointsText;
    public UISprite TimeSprite;
    public string distanceSpriteName;
    public UILabel TimeText;
    /// <summary>
    /// Seconds the challenge bar stays up before showChallenge slides it out.
    /// </summary>
    public float ShowChallengeDuration = 100f;
    /// <summary>
    /// Local y of a bar when slid away; y 0 is the shown position.
    /// </summary>
    public float BarHeight = 140f;
    public float BarSlideDuration = 0.5f;
    public float FlipperFadeOutDelay = 10.0f;
    public float FlipperFadeOutDuration = 3.5f;
    public float FlipperFadeInDuration = 1.5f;
    public bool PlungerActive { get { return sliderActive; } }
    public GameObject PandaHealthObject;
    public UITiledSprite PandaSticks;
    public GameObject CyvitraHealthObject;
    public UITiledSprite CyvitraHearts;
    public GameObject[] CyvitraBreakHearts;
    public UISprite CyvitraFinalHeart;
    public GameObject[] BreakHearts;
    public UISprite FinalHeart;
    public GameObject KutonHealthObject;
    public UITiledSprite KutonHearts;
    public GameObject ChallengeObject;
    public UILabel ChallengeText;
    public UISprite ChallengeIcon;
    /// <summary>
    /// Seconds the current challenge has been shown; 0 means no showChallenge coroutine is
    /// counting, which ShowChallenge uses to decide whether to start one.
    /// </summary>
    float challengeTimer;
    public BossBarType barType;
    /// <summary>
    /// True while the challenge bar is up; Show then shows the challenge instead of the boss bar,
    /// and Hide leaves the challenge object alone.
    /// </summary>
    bool challengeBarActive;
    public GameObject Slider;
    public GameObject AnchorLeft;
    public GameObject AnchorRight;
    public GameObject[] FlipperTutorialObjects;
    public GameObject FlyTutorialObject;
    public AudioClip HeartPulse;
    public Animation PlungerFlash;
    public UISprite TimeBGSprite;
    public string RoundBGSpriteName;
    public UILabel TimeLabel;
    public UILabel RoundLabel;
    public UILabel BigRoundLabel;
    bool sliderActive;
    bool flipperTutorialActive;
    bool flyTutorialActive;
    /// <summary>
    /// Widths captured from the first scale seen; 0 means not yet captured.
    /// </summary>
    float maxMomoHeartsWidth;
    float maxBossHeartsWidth;
    BallController ballcontroller;
    /// <summary>
    /// Fade-out progress from 0 to 1, shared by the flipper and fly tutorials; a nonzero value
    /// makes their show coroutines skip the wait before fading.
    /// </summary>
    float fadeTimer;
    bool fading;
    bool waitingForFade;
    bool showDistance;
    bool showRoundNumber;
    /// <summary>
    /// The -1 values never match real readings, so the first update always writes the label.
    /// </summary>
    int elapsedMinutes = -1;
    int elapsedSeconds = -1;
    int points = -1;
    bool showTime = true;
    /// <summary>
    /// While false, updateTutorial shows the flipper tutorial without waiting for a centre touch.
    /// </summary>
    bool ShownFlipperTutorial;

    void Start()
    {
        // Only singletons that exist when Start runs are subscribed to.
        if (InventoryManager.Instance != null) {
            InventoryManager.Instance.LifeLostEvent += OnLifeLostEvent;
            InventoryManager.Instance.LifeGainedEvent += OnLifeGainedEvent;
        }
        if (Cyvitra.Instance != null) {
            Cyvitra.Instance.LifeLostEvent += OnCyvitraLifeLost;
        }
    }

    void Update()
    {
        // The whole HUD is left untouched on menu levels.
        if (GameManager.Instance.CurrentLevel.LevelType != LevelType.Menu) {
            updateHearts();
            updatePoints();
            if (!PointsManager.Instance.IsTimerPaused) {
                updateTutorial();
            }
            // Only one of these runs per frame: distance wins over time, and time over round
            // number, so the bonus HUD methods must clear showTime for rounds to show.
            if (showDistance) {
                updateDistance();
            } else if (showTime) {
                updateTime();
            } else if (showRoundNumber) {
                updateRoundNumber();
            }
            switch (barType) {
                case BossBarType.Cyvitra:
                    updateCyvitraHearts();
                    break;
                case BossBarType.Panda:
                    updatePandaSticks();
                    break;
                case BossBarType.Kuton:
                    updateKutonHearts();
                    break;
            }
        }
    }

    public override void Show()
    {
        base.Show();
        // The challenge bar is forced on only when a challenge exists and less than one frame of
        // play time has passed, that is, at the start of a run.
        if (ChallengeManager.Instance.CurrentChallenge != null && 
            PointsManager.Instance.PlayTime < Time.deltaTime) {
            challengeBarActive = true;
        }
        if (challengeBarActive) {
            ShowChallenge();
        } else if (barType != BossBarType.None) {
            showBar(barType);
        }
        // Runs after the selected bar is shown so only that bar and, if active, the challenge
        // remain visible.
        HideInactiveBars();
        SetSliderState();
        SetFlipperTutorialState();
        SetFlyTutorialState();
        UpdateHeartState();
        BigRoundLabel.gameObject.SetRecursivelyActive(false);
    }

    public override void Hide()
    {
        // Hide clears the flags and timer below so the next Show starts without a pending
        // challenge countdown or fade.
        GetComponent<UIPanel>().widgetsAreStatic = false;
        AudioManager.Instance.Stop(HeartPulse, this);
        if (barType != BossBarType.None) {
            hideBar(barType);
        }
        if (!challengeBarActive) {
            HideChallenge();
        }
        challengeTimer = 0;
        fading = false;
        waitingForFade = false;
        base.Hide();
    }

    /// <summary>
    /// Waits five end-of-frame yields, then marks the panel's widgets static.
    /// </summary>
    IEnumerator SetPanelToStatic()
    {
        var i = 0;
        while (i < 5) {
            yield return new WaitForEndOfFrame();
            i++;
        }
        GetComponent<UIPanel>().widgetsAreStatic = true;
    }

    private void updatePoints()
    {
        // The cached value avoids rewriting the label text on frames where points did not change.
        if (points != PointsManager.Instance.InGamePoints)
        {
            points = PointsManager.Instance.InGamePoints;
            PointsText.text = PointsManager.Instance.InGamePoints.ToString();
        }
    }

    private void updateTime()
    {
        // The cast applies before dividing; 125.7 seconds becomes 125, giving 2 minutes and 5
        // seconds, shown as "2:05".
        var minutes = (int)PointsManager.Instance.PlayTime / 60;
        var seconds = (int)PointsManager.Instance.PlayTime % 60;
        if (elapsedMinutes != minutes || elapsedSeconds != seconds)
        {
            elapsedMinutes = minutes;
            elapsedSeconds = seconds;
            TimeText.text =  string.Format("{0:0}:{1:00}", elapsedMinutes, elapsedSeconds);
        }
    }

    private void updateRoundNumber()
    {
        if (GameManager.Instance.CurrentLevel.UniqueID == LevelName.Magneto) {
            // The wave number is shown one-based, and the string comparison avoids setting the
            // text every frame.
            if (RoundLabel.text != (ArenaWaveGenerator.Instance.WaveNumber + 1).ToString()) { 
                RoundLabel.text = (ArenaWaveGenerator.Instance.WaveNumber  + 1).ToString();
            }
        }
        if (GameManager.Instance.CurrentLevel.UniqueID == LevelName.Loki) {
            if (RoundLabel.text != (GuachinkoManager.Instance.GetRoundNR() + 1).ToString()) { 
                RoundLabel.text = (GuachinkoManager.Instance.GetRoundNR() + 1).ToString();
            }
        }
    }

    private void updateDistance()
    {
        // Rewritten every frame with no caching, with "m" appended to the raw distance.
        TimeText.text = PointsManager.Instance.TraveledDistance + "m";
    }

    private void updateTutorial()
    {
        // The flipper tutorial never starts while the plunger slider is up; otherwise a centre
        // touch, or not having shown it yet, starts it.
        if (GameManager.Instance.CurrentLevel.ShowFlipperTutorial && !sliderActive) {
            if (GameInput.Instance.TouchedCenterOfScreen || !ShownFlipperTutorial) {
                if (!PointsManager.Instance.IsTimerPaused) {
                    StartCoroutine(ShowFlipperTutorial());
                }
            }
        }    
        if (GameManager.Instance.CurrentLevel.ShowFlyTutorial) {
            // The ball controller is looked up once and cached.
            if (ballcontroller == null) {
                ballcontroller = (BallController)FindObjectOfType(typeof(BallController));
            }
            if (ballcontroller.State == BallState.Floating) {
                // While the ball floats, the fly tutorial appears when a flipper is pressed on
                // non-PC input without tap-to-fly, or when the ball hits a wall.
                if (((GameInput.Instance.GetType() != typeof(PcInput) && 
                     !GameInput.Instance.TapToFly && 
                     (GameInput.Instance.FlipperLeft || GameInput.Instance.FlipperRight)) || 
                     ballcontroller.WallHit)) {
                    StartCoroutine(ShowFlyTutorial());
                }
            } else if (flyTutorialActive) {
                HideFlyTutorial(false);
            }
        }
    }

    private void updatePandaSticks()
    {
        // The first boss bar to be updated stores its starting scale here. Panda, Cyvitra and Kuton
        // all share this one stored width.
        if (maxBossHeartsWidth == 0) {
            maxBossHeartsWidth = PandaSticks.gameObject.transform.localScale.x;
        }
        var lScale = PandaSticks.gameObject.transform.localScale;
        // Casting to float avoids integer division; 2 of 4 lives with a stored width of 1.0 gives
        // x 0.5.
        lScale.x = (Panda.Instance.LivesLeft / (float)Panda.Instance.initLifeCount) * maxBossHeartsWidth;
        PandaSticks.gameObject.transform.localScale = lScale;
    }

    public void ActivateBossBar(BossBarType type)
    {
        // Activating the type already shown does nothing, so the bar does not slide again. The
        // coroutine reads barType before its first yield, so it is changed only after the start.
        if (barType != type) {
            StartCoroutine(bossBar(type, true));
            barType = type;
        }
    }

    public void DeactivateBossBar()
    {
        // The coroutine is started before barType becomes None, so its slide-out still targets the
        // bar being removed.
        if (barType != BossBarType.None) {
            StartCoroutine(bossBar(barType, false));
            barType = BossBarType.None;
        }
    }

    IEnumerator bossBar(BossBarType type, bool activate)
    {
        // The slide-out uses the barType field, which still names the previous bar at this point,
        // while the slide-in uses the type argument; the second slide waits for the first to
        // finish.
        if (!activate || (activate && barType != BossBarType.None)) {
           yield return StartCoroutine(hideBarSlide(barType));
        }
        if (activate) {
            yield return StartCoroutine(showBarSlide(type));
        }
    }

    void showBar(BossBarType type)
    {
        // Instant version with no slide, and nothing happens while the panel is hidden.
        if (!Hidden) {
            var barObject = getBarObject(type);
            if (barObject) {
                barObject.SetRecursivelyActive(true);
            }
            // Cyvitra's break and final hearts are reset to match her current lives whenever her
            // bar appears.
            if (type == BossBarType.Cyvitra) {
                UpdateHeartStateCyvitra();
            }
        }
    } 
    
    IEnumerator showBarSlide(BossBarType type)
    {
        if (!Hidden) {
            var barObject = getBarObject(type);
            if (barObject) {
                // The bar is activated before sliding so the motion is visible.
                barObject.SetRecursivelyActive(true);
                yield return StartCoroutine(slideBarVertical(barObject, Slide.In));
            }
            if (type == BossBarType.Cyvitra) {
                UpdateHeartStateCyvitra();
            }
        }
    }
    
    void hideBar(BossBarType type)
    {
        var barObject = getBarObject(type);
        if (barObject) {
            // Instant counterpart to hideBarSlide.
            barObject.SetRecursivelyActive(false);
        }
    }
    
    IEnumerator hideBarSlide(BossBarType type)
    {
        var barObject = getBarObject(type);
        if (barObject) {
            // The bar is deactivated only after it has fully slid away.
            yield return StartCoroutine(slideBarVertical(barObject, Slide.Out));
            barObject.SetRecursivelyActive(false);
        }
    }

    enum Slide
    {
        In,
        Out
    }

    GameObject getBarObject(BossBarType type)
    {
        switch (type) {
            case BossBarType.Panda:
                return PandaHealthObject;
            case BossBarType.Cyvitra:
                return CyvitraHealthObject;
            case BossBarType.Kuton:
                return KutonHealthObject;
        }
        // None, or any type without a bar, returns null, which callers treat as false and skip.
        return null;
    }

    public void HideInactiveBars()
    {
        // Every enum value is visited, None included; types without a bar object are skipped
        // inside hideBar.
        foreach (BossBarType type in System.Enum.GetValues(typeof(BossBarType))) {
            if (type != barType) {
                hideBar(type);
            }
        }
        if (!challengeBarActive) {
            HideChallenge();
        }
    } 
    
    IEnumerator slideBarVertical(GameObject gameObject, Slide slide)
    {
        // Sliding in goes from BarHeight to 0 and sliding out the reverse.
        float endHeight = 0f;
        float startHeight = 0f;
        if (slide == Slide.In) {
            startHeight = BarHeight;
        } else if (slide == Slide.Out) {
            endHeight = BarHeight;
        }
        float t = 0f;
        while (t < BarSlideDuration) {
            // With BarHeight 140 and a 0.5 second duration, sliding in at t 0.25 sets y 70.
            setObjectHeight(gameObject, Mathf.Lerp(startHeight, endHeight, t/BarSlideDuration)); 
            yield return new WaitForEndOfFrame();
            // Time is added after the yield, so the first frame draws the start position.
            t += Time.deltaTime;
        }
        // The loop ends before t reaches the full duration, so the end height is set here; a zero
        // duration skips the loop and snaps straight to it.
        setObjectHeight(gameObject, endHeight);
    }

    void setObjectHeight(GameObject gameObject, float height)
    {
        // Only y is changed; x and z keep their current values.
        var position = gameObject.transform.localPosition;
        position.y = height;
        gameObject.transform.localPosition = position;
    }

    public void ShowChallenge() {
        if (!Hidden && ChallengeManager.Instance.CurrentChallenge != null) {
            // If a countdown is already running, it is set to a small nonzero value instead of
            // starting a second coroutine, which restarts the countdown while keeping the running
            // marker.
            if (challengeTimer == 0) {
                StartCoroutine(showChallenge());
            } else {
                challengeTimer = 0.01f;
            }
        }
    }
    
    public void HideChallenge() {
        if (ChallengeObject) {
            ChallengeObject.SetRecursivelyActive(false);
        }
    }

    public void UpdateChallengeText(string txt)
    {
        ChallengeText.text = txt;
        // New text restarts or starts the challenge display.
        ShowChallenge();
    }

    IEnumerator showChallenge()
    {
        // The boss bar slides out before the challenge appears.
        if (barType != BossBarType.None) {
            yield return StartCoroutine(hideBarSlide(barType));
        }
        // The slide-in is not awaited, so the countdown runs during it; if the bar is already
        // active, as set in Show, no slide-in happens.
        if (!challengeBarActive) {
            StartCoroutine(showChallengeSlide());
        }
        // Counting stops early once the panel is hidden.
        while (challengeTimer < ShowChallengeDuration && !Hidden) {
            challengeTimer += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        yield return StartCoroutine(hideChallengeSlide());
        if (barType != BossBarType.None) {
            yield return StartCoroutine(showBarSlide(barType));
        }
        // Clearing the timer marks that no countdown is running.
        challengeTimer = 0;
    }

    IEnumerator showChallengeSlide()
    {
        if (!Hidden) {
            // Does nothing while hidden, leaving challengeBarActive false.
            challengeBarActive = true;
            ChallengeObject.SetRecursivelyActive(true);
            yield return StartCoroutine(slideBarVertical(ChallengeObject, Slide.In));
        }
    }

    IEnumerator hideChallengeSlide()
    {
        // The flag is cleared before the slide starts, not after it.
        challengeBarActive = false;
        yield return StartCoroutine(slideBarVertical(ChallengeObject, Slide.Out));
        ChallengeObject.SetRecursivelyActive(false);
    }

    public void ShowSlider()
    {
        // The flipper tutorial is hidden immediately because it cannot show while the slider is
        // up.
        if (flipperTutorialActive) {
            HideFlipperTutorial(false);
            ShownFlipperTutorial = false; // make sure flipper tutorial comes back after slider is closed
        }
        StartCoroutine(ShowSliderIn1Frame());
    }

    public IEnumerator ShowSliderIn1Frame()
    {
        // Set before the wait, so PlungerActive reports true before the slider appears.
        sliderActive = true;
        yield return new WaitForEndOfFrame();

        var p = (Plunger)FindObjectOfType(typeof(Plunger));

        Vector3 PlungerPosScreen = Vector3.zero;
        // Without a main camera the screen position stays at zero, which counts as the left half.
        if (Camera.mainCamera != null) {
            PlungerPosScreen = Camera.mainCamera.WorldToScreenPoint(p.transform.position);
        }

        Vector3 sliderPosition = Slider.transform.localPosition;
        // A plunger on the left half of the screen anchors the slider left at x 150; otherwise it
        // anchors right at the mirrored x -150.
        if (PlungerPosScreen.x < Screen.width / 2.0f) {
            Slider.transform.parent = AnchorLeft.transform;
            sliderPosition.x = 150f;
        } else {
            Slider.transform.parent = AnchorRight.transform;
            sliderPosition.x = -150f;
        }
        PlungerFlash.Play();
        Slider.transform.localPosition = sliderPosition;
        // Uses the flag rather than true, so a HideSlider during the wait leaves the slider
        // inactive.
        Slider.SetRecursivelyActive(sliderActive);
    }

    public void HideSlider()
    {
        sliderActive = false;
        Slider.SetRecursivelyActive(sliderActive);
    }

    public void SetSliderState()
    {
        // Reapplies the remembered slider state when the HUD is shown again.
        if (sliderActive) {
            ShowSlider();
        } else {
            HideSlider();
        }
    }

    private void updateHearts()
    {
        if (Hearts != null) {
            if (maxMomoHeartsWidth == 0) {
                maxMomoHeartsWidth = Hearts.gameObject.transform.localScale.x;
            }
            var lScale = Hearts.gameObject.transform.localScale;
            // Lives are clamped to 3, so 5 lives fill the width and 2 lives give two thirds of it.
            lScale.x = Mathf.Min(InventoryManager.Instance.LivesLeft, 3) / 3.0f * maxMomoHeartsWidth;
            Hearts.gameObject.transform.localScale = lScale;
        }
    }

    private void updateCyvitraHearts()
    {
        if (maxBossHeartsWidth == 0) {
            maxBossHeartsWidth = CyvitraHearts.gameObject.transform.localScale.x;
        }
        var lScale = CyvitraHearts.gameObject.transform.localScale;
        // Cyvitra's width is measured against a fixed 3 lives rather than a starting count, so 2
        // lives gives 2/3 of the width.
        lScale.x = (Cyvitra.Instance.LivesLeft / 3.0f) * maxBossHeartsWidth;
        CyvitraHearts.gameObject.transform.localScale = lScale;
    }

    private void updateKutonHearts()
    {
        if (maxBossHeartsWidth == 0) {
            maxBossHeartsWidth = KutonHearts.gameObject.transform.localScale.x;
        }
        var lScale = KutonHearts.gameObject.transform.localScale;
        // Same proportion as the Panda bar: lives left over starting lives, times the shared
        // stored width.
        lScale.x = (Kuton.Instance.LivesLeft / (float)Kuton.Instance.initLifeCount) * maxBossHeartsWidth;
        KutonHearts.gameObject.transform.localScale = lScale;
    }

    public void HideLifes()
    {
        // Hides the whole parent of the heart strip, not only the strip.
        var parent = Hearts.transform.parent.gameObject;
        if (parent.activeInHierarchy) {
            parent.SetRecursivelyActive(false);
        }
    }

    void HideBreakHearts()
    {
        foreach (var s in BreakHearts)
        {
            s.SetRecursivelyActive(false);
        }
    }

    void HideBreakHeartsCyvitra()
    {
        foreach (var s in CyvitraBreakHearts)
        {
            s.SetRecursivelyActive(false);
        }
    }

    void OnLifeGainedEvent()
    {
        // Any life gained leaves the final-heart state and stops the pulse sound.
        StopFinalHeartAnim();
    }

    void OnLifeLostEvent()
    {
        var livesLeft = InventoryManager.Instance.LivesLeft;
        // At zero lives no break heart or final heart is triggered.
        if (livesLeft > 0 )
        {
            // The break heart used is the one at the index of the remaining life count; with 2
            // lives left, BreakHearts[2], the heart just lost, plays. More lives than break hearts
            // skips it.
            if (livesLeft < BreakHearts.Length)
            {
                BreakHearts[livesLeft].SetRecursivelyActive(true);
                BreakHearts[livesLeft].GetComponentInChildren<Animation>().Play();
            }

            if (livesLeft == 1)
            {
                StartFinalHeartAnim();
            }
        }
    }

    void OnCyvitraLifeLost()
    {
        var livesLeft = Cyvitra.Instance.LivesLeft;

        // Uses the same indexing by remaining lives as the player's break hearts.
        CyvitraBreakHearts[livesLeft].SetRecursivelyActive(true);
        CyvitraBreakHearts[livesLeft].GetComponentInChildren<Animation>().Play();

        if (livesLeft == 1)
        {
            StartFinalHeartAnimCyvitra();
        }
    }

    void StartFinalHeartAnim()
    {
        // The scaled strip is replaced by a single animated heart.
        Hearts.gameObject.SetRecursivelyActive(false);
        FinalHeart.gameObject.SetRecursivelyActive(true);
        FinalHeart.animation.Play();
        // The check keeps the looping pulse from restarting when it is already playing; the audio
        // is tied to this controller so Stop can find it.
        if (!AudioManager.Instance.IsPlaying(HeartPulse, this)) {
            AudioManager.Instance.Play(HeartPulse, true, this);
        }
    }

    void StartFinalHeartAnimCyvitra()
    {
        CyvitraHearts.gameObject.SetRecursivelyActive(false);
        CyvitraFinalHeart.gameObject.SetRecursivelyActive(true);
        CyvitraFinalHeart.animation.Play();
        if (!AudioManager.Instance.IsPlaying(HeartPulse, this)) {
            AudioManager.Instance.Play(HeartPulse, true, this);
        }
    }

    void StopFinalHeartAnim()
    {
        // Null checks let this run from OnLifeGainedEvent and UpdateHeartState on HUDs without
        // these sprites.
        if (Hearts != null) {
            Hearts.gameObject.SetRecursivelyActive(true);
        }
        if (FinalHeart != null) {
            FinalHeart.gameObject.SetRecursivelyActive(false);
        }
        AudioManager.Instance.Stop(HeartPulse, this);
    }

    void StopFinalHeartAnimCyvitra()
    {
        CyvitraHearts.gameObject.SetRecursivelyActive(true);
        CyvitraFinalHeart.gameObject.SetRecursivelyActive(false);
        AudioManager.Instance.Stop(HeartPulse, this);
    }
    
    void UpdateHeartState()
    {
        // Clears break hearts left from earlier, then chooses the final or normal heart display
        // from the current lives.
        HideBreakHearts();
        
        if (InventoryManager.Instance != null) {
            if (InventoryManager.Instance.LivesLeft == 1) {
                StartFinalHeartAnim();
            } else {
                StopFinalHeartAnim();
            }
        }
    }

    void UpdateHeartStateCyvitra()
    {
        HideBreakHeartsCyvitra();
        
        if (Cyvitra.Instance != null) {
            if (Cyvitra.Instance.LivesLeft == 1) {
                StartFinalHeartAnimCyvitra();
            } else {
                StopFinalHeartAnimCyvitra();
            }
        }
    }

    public void SetFlipperTutorialState()
    {
        // Restarts or hides the flipper tutorial from the remembered flag when the HUD is shown.
        if (flipperTutorialActive) {
            StartCoroutine(ShowFlipperTutorial());
        } else {
            HideFlipperTutorial(false);
        }
    }

    IEnumerator ShowFlipperTutorial()
    {
        if (GameManager.Instance.CurrentLevel.ShowFlipperTutorial) {
            ShownFlipperTutorial = true;
            flipperTutorialActive = true;
            foreach (var go in FlipperTutorialObjects) {
                go.SetRecursivelyActive(flipperTutorialActive);
            }
            StartCoroutine(FadeInFlipperTutorial());
            // When a fade is already under way, the delay is skipped and the hide is requested at
            // once.
            if (fadeTimer == 0) {
                yield return new WaitForSeconds(FlipperFadeOutDelay);
            }
            HideFlipperTutorial(true);
        }
    }

    void HideFlipperTutorial(bool fadeOut)
    {
        // The fade path runs only while the tutorial is active; the instant path deactivates the
        // objects and restores full alpha so the next show starts opaque.
        if (fadeOut) {
            if (flipperTutorialActive) {
                StartCoroutine(FadeOutFlipperTutorial());
            }
        } else {
            flipperTutorialActive = false;
            // Shared fade state is reset only on levels that use the flipper tutorial.
            if (GameManager.Instance.CurrentLevel.ShowFlipperTutorial) {
                fading = false;
                fadeTimer = 0f;
            }
            foreach (var go in FlipperTutorialObjects) {
                var colorChanger = go.GetComponentInChildren<NGUIColorChanger>();
                if (colorChanger != null) {
                    var c = colorChanger.color2;
                    c.a = 1;
                    colorChanger.color2 = c;
                }
                go.SetRecursivelyActive(flipperTutorialActive);
            }
        }
    }

    IEnumerator FadeOutFlipperTutorial()
    {
        float fadeLength = FlipperFadeOutDuration;
        // A second fade-out is refused while one is running.
        if (!fading) {
            while (fadeTimer < 1f) { 
                fading = true;
                foreach (var go in FlipperTutorialObjects) {
                    go.SetRecursivelyActive(true);
                    var colorChanger = go.GetComponentInChildren<NGUIColorChanger>();
                    var c = colorChanger.color2;
                    // Alpha falls as progress rises; with a 3.5 second fade, 1.75 seconds in gives
                    // alpha 0.5.
                    c.a = 1 - fadeTimer;
                    colorChanger.color2 = c;
                }
                yield return new WaitForEndOfFrame();
                fadeTimer += Time.deltaTime / fadeLength;
                // Past full progress, the shared state is reset and the instant hide runs, which
                // also restores alpha on the now inactive objects.
                if (fadeTimer > 1f) {
                    fadeTimer = 0f;
                    fading = false;
                    HideFlipperTutorial(false);
                    break;
                }
            }
        }
    }

    IEnumerator FadeInFlipperTutorial()
    {
        float fadeLength = FlipperFadeInDuration;
        // Uses its own timer, independent of the shared fadeTimer, and runs while
        // ShowFlipperTutorial waits; a 1.5 second fade-in gives alpha 0.5 after 0.75 seconds.
        float fadeInTimer = 0f;
        while (fadeInTimer < 1f) {
            foreach (var go in FlipperTutorialObjects) {
                var colorChanger = go.GetComponentInChildren<NGUIColorChanger>();
                var c = colorChanger.color2;
                c.a = fadeInTimer;
                colorChanger.color2 = c;
            }
            yield return new WaitForEndOfFrame();
            fadeInTimer += Time.deltaTime / fadeLength;
        }
    }

    void SetFlyTutorialState()
    {
        // Restarts or hides the fly tutorial from the remembered flag when the HUD is shown.
        if (flyTutorialActive) {
            StartCoroutine(ShowFlyTutorial());
        } else {
            HideFlyTutorial(false);
        }
    }

    IEnumerator ShowFlyTutorial()
    {
        if (GameManager.Instance.CurrentLevel.ShowFlyTutorial) {
            // A new show is refused during the wait or a fade.
            if (!waitingForFade && !fading) {
                flyTutorialActive = true;
                // With tap-to-fly, the flipper tutorial objects stand in for the fly prompt;
                // otherwise the dedicated object is shown.
                if (!GameInput.Instance.TapToFly) {
                    FlyTutorialObject.SetRecursivelyActive(true);
                } else {
                    foreach (var go in FlipperTutorialObjects) {
                        go.SetRecursivelyActive(true);
                    }
                }
                // A fixed 3 second wait, skipped when fade progress is already nonzero.
                if (fadeTimer == 0) {
                    waitingForFade = true;
                    yield return new WaitForSeconds(3.0f);
                    waitingForFade = false;
                }
                HideFlyTutorial(true);
            } else {
                // Resets fade progress while a wait or fade runs, so repeated triggers from
                // updateTutorial bring a fading prompt back to full alpha.
                fadeTimer = 0f;
            }
        }
    }
    
    void HideFlyTutorial(bool FadeOut)
    {
        if (FadeOut) {
            if (flyTutorialActive) {
                StartCoroutine(FadeOutFlyTutorial());
            }
        } else {
            // Restores full alpha on whichever objects the fly prompt used, matching the branch in
            // ShowFlyTutorial.
            if(!GameInput.Instance.TapToFly) {
                var r = FlyTutorialObject.GetComponentInChildren<Renderer>();
                var c = r.material.color;
                c.a = 1;
                r.material.color = c;
            }
            else {
                foreach (var go in FlipperTutorialObjects) {
                    var colorChanger = go.GetComponentInChildren<NGUIColorChanger>();
                    if (colorChanger != null) {
                        var c = colorChanger.color2;
                        c.a = 1;
                        colorChanger.color2 = c;
                    }
                }
            }
            if (GameManager.Instance.CurrentLevel.ShowFlyTutorial) {
                fading = false;
                fadeTimer = 0f;
            }
            // Deactivates both kinds of prompt objects regardless of which one was used.
            flyTutorialActive = false;
            FlyTutorialObject.SetRecursivelyActive(false);
            foreach (var go in FlipperTutorialObjects) {
                go.SetRecursivelyActive(false);
            }
        }
    }

    IEnumerator FadeOutFlyTutorial()
    {
        // The fade length is a fixed 2.5 seconds instead of a tunable field.
        float fadeLength = 2.5f;
        if (!fading) {
            // Set before the loop, so the refusal above holds from the first frame.
            fading = true;
            while (fadeTimer < 1f) { 
                if (!GameInput.Instance.TapToFly) {
                    FlyTutorialObject.SetRecursivelyActive(true);
                    var r = FlyTutorialObject.GetComponentInChildren<Renderer>();
                    var c = r.material.color;
                    c.a = 1 - fadeTimer;
                    r.material.color = c;
                }
                else {
                    foreach (var go in FlipperTutorialObjects) {
                        go.SetRecursivelyActive(true);
                        var colorChanger = go.GetComponentInChildren<NGUIColorChanger>();
                        var c = colorChanger.color2;
                        c.a = 1 - fadeTimer;
                        colorChanger.color2 = c;
                    }
                }
                yield return new WaitForEndOfFrame();
                fadeTimer += Time.deltaTime / fadeLength;
                // When progress passes 1, the shared state is reset and the instant hide runs.
                if (fadeTimer > 1f) {
                    fadeTimer = 0f;
                    fading = false;
                    HideFlyTutorial(false);
                    break;
                }
            }
        }
    }

    public void ShowPandaBonusHUD()
    {
        // Distance takes over the time label, and both icons switch to their bonus sprites.
        showDistance = true;
        PointsSprite.spriteName = foodSpriteName;
        TimeSprite.spriteName = distanceSpriteName;
    }

    public void ShowArenaBonusHUD()
    {
        // Clearing showTime is what lets Update reach updateRoundNumber.
        showRoundNumber = true;
        TimeBGSprite.spriteName = RoundBGSpriteName;
        showTime = false;
    }

    public void ShowGuachinkoBonusHUD()
    {
        // Switches to round display the same way as the arena bonus HUD.
        showTime = false;
        showRoundNumber = true;
        TimeBGSprite.spriteName = RoundBGSpriteName;
        // The Guachinko mode shows the player's lives with Cyvitra's heart sprite.
        FinalHeart.spriteName = CyvitraHearts.spriteName;
        Hearts.spriteName = CyvitraHearts.spriteName;
    }

}
