/*
 * Runs the victory screen as a chain of coroutines. Show hides both containers and starts
 * victorySequence. That sequence fades in a per-level blurred background, plays the challenge
 * reveal only when a challenge was completed this level, then runs the score tally. Stages that
 * can be cut short run their animation on coroutineHelper, so StopAllCoroutines there ends the
 * animation while the sequence on this component continues. The count loops and the pauses between
 * them share the timer field, and Update pushes it forward on a click. OnOKClick raises the flag
 * that waitForOKClick consumes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VictoryPanelController : UIPanelController<VictoryPanelController> {
	public GameObject ChallengeContainer;
	public UILabel TopMessage;
	public UILabel Scoreboost;
	public UISprite ScoreboostBG;
	public UILabel OldScoreboost;
	public UILabel ChallengeTitle;
	public UILabel ChallengeText;
	public UISprite ChallengeIcon;
	public UISprite MedalIcon;
	public UISprite BigNewIcon;
	public UISprite[] smallIcons;
	public UISprite[] newIcons;
	public UISprite[] CompleteIcons;
	public UIAtlas GenericAtlas;
	public AnimationCurve showCompletedMedalCurve;
	public float showCompletedMedalDuration;
	public AnimationCurve hideCompletedChallengeCurve;
	public float hideCompletedChallengeDuration;
	public AnimationCurve showNewChallengeCurve;
	public float showNewChallengeDuration;
	public Animation ChallengeAnim;
	public GameObject ChallengeOKButton;
	public string completedText = "Challenge Complete";
	public string newText = "New Challenge";
	public GameObject VictoryContainer;
	public UILabel VictoryLabel;
	public UISprite StarMultiplier;
	public UISprite TimeMultiplier;
	public UISlider HeartsMultiplier;
	public UISlider ChallengeMultiplier;
	public UISprite Star1;
	public UISprite Star2;
	public UISprite Star3;
	public UILabel ScoreMultiplierLabel;
	public UILabel TotalBonusScoreLabel;
	public UILabel TotalScoreLabel;
	public UISprite NewHighscore;
	public UISprite BonusScoreBackground;
	
	public UISprite TotalScoreBackground;
	public UITexture BlurryBackground;
	
	public AudioClip PointsCounter;
	public AudioClip PointsEnd;
	public AudioClip TotalPointsEnd;
	public AudioClip Percentage;
	public AudioClip Medal;
	public AudioClip Medal2;
	public float CountTime = 1.5f;
	public float TimeBetween = 1f;
	public float ScaleTime = 0.05f;
	
	public UIImageButton okAndSkipSprite;
	public string oKSpriteName1;
	public string skipSpriteName1;
		
	/// <summary>
	/// Holds the points of the tally step now running. shownBonusPoints is that step's rounded
	/// on-screen value for the current frame. totalPoints sums the finished steps and is the base
	/// the shown value is added to.
	/// </summary>
	private float bonusPoints;
	private float shownBonusPoints;
	private float totalPoints;
	
	/// <summary>
	/// Shared by every count loop, wait and Update, and not reset between a count and the wait that
	/// follows it. So with CountTime 1.5 and TimeBetween 1, wait(2.5) after a count pauses about 1
	/// s.
	/// </summary>
	private float timer;
	
	/// <summary>
	/// Set by OnOKClick and cleared by waitForOKClick; a click made while no wait is running stays
	/// pending and lets the next wait return at once.
	/// </summary>
	private bool okClicked;
	/// <summary>
	/// Coroutines started on this separate object can be cancelled with its StopAllCoroutines while
	/// victorySequence, running on this component, carries on.
	/// </summary>
	private MonoBehaviour coroutineHelper;
	
	void Start () {
		coroutineHelper = new GameObject().AddComponent<CoroutineObject>();
	}
	
	void Update(){
		// During a count, a click moves the timer to CountTime, so the loop makes its last pass
		// with the full value. Otherwise it moves the timer to CountTime + TimeBetween, which ends
		// the pause between steps.
		if(Input.GetMouseButtonDown(0)){
			if(timer < CountTime){
				timer = CountTime;
			} else {
				timer = CountTime + TimeBetween;
			}
		}
	}
	
	public override void Show(){
		base.Show();
		// Both containers start hidden, and each sequence turns on its own container when it
		// begins.
		ChallengeContainer.SetRecursivelyActive(false);
		VictoryContainer.SetRecursivelyActive(false);
		StartCoroutine(victorySequence());
	}
	
	private IEnumerator victorySequence(){
		yield return StartCoroutine(fadeInBlurryBackground());
		
		if(ChallengeManager.Instance.CompletedChallengeThisLevel){
			yield return StartCoroutine(challengeSequence());		
		}
		
		// For levels other than Magneto the tally raises OK itself when it finishes, so this stage
		// ends without input and only the following wait needs a click.
		yield return StartCoroutine(scoreSequence());
		
		yield return StartCoroutine(waitForOKClick());
		
		IngameGUIControllerNgui.Instance.OnOKClickFromVictory();
	}
	
	private IEnumerator fadeInBlurryBackground(){
		string levelName = GameManager.Instance.CurrentLevel.Scene.ToLower();
		// The background material is found by the lowercased scene name and copied, and the loaded
		// original is unloaded so only the copy stays in memory.
		Object loadedAsset = Resources.Load("Materials/" + levelName);
		Material m = (Material)Instantiate(loadedAsset);
		Resources.UnloadAsset(loadedAsset);
		Color c = m.color;
		BlurryBackground.material = m;
		
		// Each frame closes 8 × deltaTime of the remaining gap to opaque, about 13% at 60 fps. The
		// fade therefore slows as it nears 1, and the loop stops at 0.99.
		while(c.a < 0.99f){
			c.a = Mathf.Lerp(c.a,1f,RealTime.deltaTime * 8f);
			m.color = c;
			yield return new WaitForEndOfFrame();
		}
	}
			
	#region Challenge
	
	private IEnumerator challengeSequence(){
		// The reveal runs on the helper so an OK click can stop it at any step. hideChallenge then
		// deactivates the container before StartCoroutine returns, since it does that before its
		// first yield.
		coroutineHelper.StartCoroutine(showChallenge());
		yield return StartCoroutine(waitForOKClick());
		coroutineHelper.StopAllCoroutines();
		StartCoroutine(hideChallenge());
	}
	
	private IEnumerator showChallenge(){
		ChallengeContainer.SetRecursivelyActive(true);
		UICamera.selectedObject = ChallengeOKButton;
		
		MedalIcon.enabled = false;
		BigNewIcon.enabled = false;

		Challenge justCompletedChallenge = ChallengeManager.Instance.CompletedChallengeThisLevel;
		ScoreLevel level = GameManager.Instance.CurrentScoreLevel;
		List<Challenge> completedChallenges = ChallengeManager.Instance.GetCompletedChallengesForLevel(GameManager.Instance.CurrentScoreLevel);
		
		TopMessage.text = completedText;
		// completedChallenges already counts the one just won, so the boost starts one step lower:
		// with 3 completed it shows +10%, then animates to +15%.
		setScoreboost((completedChallenges.Count - 1) * 5);
		// Called before the loop below because, for a non-null challenge, it loads
		// level.ChallengeAtlas, which the loop assigns to the small icons.
		setChallengeVisual(justCompletedChallenge, level);

		// Expects smallIcons, CompleteIcons and newIcons to hold at least ChallengesPerLevel
		// entries each.
		for(int i = 0; i < ChallengeManager.ChallengesPerLevel; i++){
			smallIcons[i].atlas = level.ChallengeAtlas;
			smallIcons[i].spriteName = (i + 1).ToString();
			
			// Marks the first count − 1 slots as done; with 3 completed, slots 0 and 1 light now,
			// and the just-won slot Rank − 1 lights after the half-second pause.
			CompleteIcons[i].enabled = i + 1 < completedChallenges.Count;
			newIcons[i].enabled = false;
		}

		yield return new WaitForSeconds(0.5f);
		// animate in medal
		CompleteIcons[justCompletedChallenge.Rank - 1].enabled = true;
		GameObject chalIcon = CompleteIcons[justCompletedChallenge.Rank - 1].gameObject;
		AudioManager.Instance.Play(Medal);
		
		MedalIcon.enabled = true;
		
		ChallengeAnim.Play("ChallengeComplete_MedalIn");
		// The medal shrinks from three times its size to its normal scale along
		// showCompletedMedalCurve.
		yield return StartCoroutine(scaleObject(chalIcon, chalIcon.transform.localScale *3, chalIcon.transform.localScale, ScaleTime, showCompletedMedalCurve));
		yield return new WaitForSeconds(0.2f);
		AudioManager.Instance.Play(Percentage);
		yield return StartCoroutine(updateScoreboost(completedChallenges.Count * 5));
		
		yield return new WaitForSeconds(showCompletedMedalDuration);
		MedalIcon.enabled = false;
		
		ChallengeAnim.Play("ChallengeComplete_ScaleFadeOut");
		yield return new WaitForSeconds(hideCompletedChallengeDuration);
		// Rank used as a 0-based index points at the slot after the completed one; GetChallenge is
		// asked for Rank + 1.
		int newIconIndex = justCompletedChallenge.Rank ;
		
		TopMessage.text = newText;
		Challenge newChallenge = ChallengeManager.Instance.GetChallenge(newIconIndex + 1, level);
		// When GetChallenge gives null, setChallengeVisual shows the level name with the generic
		// all-completed icon.
		setChallengeVisual(newChallenge, level);
		Scoreboost.enabled = false;
		ScoreboostBG.enabled = false;
		
		ChallengeAnim.Play("ChallengeComplete_ScaleFadeIn");
		yield return new WaitForSeconds(0.5f);
		
		// No slot is marked new when Rank equals the number of newIcons entries.
		if(newIconIndex < newIcons.Length){
			BigNewIcon.enabled = true;
			ChallengeAnim.Play("ChallengeComplete_Newin");
			AudioManager.Instance.Play(Medal);
			newIcons[newIconIndex].enabled = true;
			GameObject newIcon = newIcons[newIconIndex].gameObject;
			yield return StartCoroutine(scaleObject(newIcon, newIcon.transform.localScale * 3, newIcon.transform.localScale, ScaleTime, showNewChallengeCurve));
		}
		
		yield return new WaitForSeconds(showNewChallengeDuration);
	}
	
	private void setChallengeVisual(Challenge challenge, ScoreLevel level){
		if(challenge != null){
			ChallengeTitle.text = challenge.Title;
			ChallengeText.text = challenge.Formatted_Description;
			level.LoadChallengeAtlas();
			ChallengeIcon.atlas = level.ChallengeAtlas;
			// Challenge sprites are named by rank, so rank 2 uses the sprite named 2 in the
			// level's challenge atlas.
			ChallengeIcon.spriteName = challenge.Rank.ToString();
		} else {
			ChallengeTitle.text = level.Name;
			ChallengeText.text = "All challenges completed!";
			ChallengeIcon.atlas = GenericAtlas;
			ChallengeIcon.spriteName = "challenges_complete";
		}
	}
	
	/// <summary>
	/// Sets the new value at once, then holds for 0.3 s while the highlight animation plays.
	/// </summary>
	private IEnumerator updateScoreboost(int endValue){
		ChallengeAnim.Play("ChallengeComplete_HighlightScoreboost");
		setScoreboost(endValue);
		yield return new WaitForSeconds(0.3f);
	}
	
	private void setScoreboost(int boostValue){
		Scoreboost.text = "+" + boostValue + "%";
	}
	
	private IEnumerator scaleObject(GameObject gameObject, Vector3 from, Vector3 to, float duration, AnimationCurve curve){
		float time = 0;
		// Blends by the curve value at the elapsed fraction of the duration. The final assignment
		// snaps to the end scale, so a zero duration only snaps.
		while(time < duration){
			float ratio = curve.Evaluate(time/duration);
			gameObject.transform.localScale = (1-ratio) * from + ratio * to;
			time += Time.deltaTime;
			yield return new WaitForEndOfFrame ();
		}
		gameObject.transform.localScale = to;
	}
	
	private IEnumerator hideChallenge(){
		ChallengeContainer.SetRecursivelyActive(false);
		yield return new WaitForEndOfFrame();
	}
	#endregion
	
	//--SCORE--------------
	#region Score
	private IEnumerator scoreSequence(){
		// Every tally step is started on the helper, nested ones included, so one
		// StopAllCoroutines there cancels the whole count.
		coroutineHelper.StartCoroutine(startScoreCountdown());
		yield return StartCoroutine(waitForOKClick());
		coroutineHelper.StopAllCoroutines();
		stopScoreCountdown();
	}
	
	private IEnumerator startScoreCountdown(){
		enableVictoryWidgets();
		
		yield return coroutineHelper.StartCoroutine(addInGamePoints());

		yield return coroutineHelper.StartCoroutine(wait(CountTime + TimeBetween));
		// The Magneto level counts only in-game points and never calls OnOKClick, so its tally
		// waits for the player's OK.
		if(GameManager.Instance.CurrentLevel.UniqueID != LevelName.Magneto){
			yield return coroutineHelper.StartCoroutine(addTimeBonus());

			yield return coroutineHelper.StartCoroutine(wait(CountTime + TimeBetween));
			yield return coroutineHelper.StartCoroutine(addHeartBonus());

			yield return coroutineHelper.StartCoroutine(wait(CountTime + TimeBetween));
			yield return coroutineHelper.StartCoroutine(addChallengeBonus());

			OnOKClick();
		}
	}
	
	private void enableVictoryWidgets(){
		// Shows the skip image on the OK button while the tally runs; stopScoreCountdown switches
		// it back to the OK image.
		okAndSkipSprite.normalSprite = skipSpriteName1;
		okAndSkipSprite.hoverSprite = skipSpriteName1;
		okAndSkipSprite.pressedSprite = skipSpriteName1;
		
		okAndSkipSprite.target.spriteName = skipSpriteName1;
			
		okAndSkipSprite.UpdateImage();
	
		VictoryContainer.SetRecursivelyActive(true);
		
		// The container is activated first and its widgets are then hidden and zeroed, leaving
		// only the backgrounds and the three labels re-enabled below.
		disableVictoryWidgets();
		
		BonusScoreBackground.enabled = true;
		TotalScoreBackground.enabled = true;
		TotalScoreLabel.enabled = true;
		TotalBonusScoreLabel.enabled = true;
		ScoreMultiplierLabel.enabled = true;
		
	}
	
	private void disableVictoryWidgets(){
		NewHighscore.enabled = false;
		Star1.enabled = false;
		Star2.enabled = false;
		Star3.enabled = false;
		BonusScoreBackground.enabled = false;
		TotalScoreBackground.enabled = false;
		ScoreMultiplierLabel.enabled = false;
		StarMultiplier.enabled = false;
		TimeMultiplier.enabled = false;
		HeartsMultiplier.gameObject.SetRecursivelyActive(false);
		ChallengeMultiplier.gameObject.SetRecursivelyActive(false);
		TotalScoreLabel.enabled = false;
		TotalScoreLabel.text = "0";
		TotalBonusScoreLabel.enabled = false;
		TotalBonusScoreLabel.text = "0";
	}
	
	private IEnumerator addInGamePoints(){
		StarMultiplier.enabled = true;
		bonusPoints = PointsManager.Instance.InGamePoints;
		
		// A step with no points skips the count, the sounds and the timer reset, so the following
		// wait runs on whatever the timer already holds.
		if(bonusPoints > 0)
		{
			timer = 0;
			AudioManager.Instance.Play(PointsCounter, true, this);
			while(timer <= CountTime)
			{
				timer += Time.deltaTime;
				
				// The star multiplier and the points count up linearly and round to nearest: 1000
				// points with CountTime 1.5 show 500 at timer 0.75.
				ScoreMultiplierLabel.text =  "x " + (int)(PointsManager.Instance.TotalStarsPickedUp * (timer/CountTime) + 0.5f);
				
				shownBonusPoints = (int) (bonusPoints * (timer/CountTime) + 0.5f);
				TotalBonusScoreLabel.text =  shownBonusPoints.ToString();
				
				TotalScoreLabel.text =  (totalPoints + shownBonusPoints).ToString();
				setScoreStarsVisible(totalPoints + shownBonusPoints);
				yield return new WaitForEndOfFrame();
			}
			
			AudioManager.Instance.Stop(PointsCounter, this);
			AudioManager.Instance.Play(PointsEnd);
			// The full value is added rather than the last shown one, so the next step counts up
			// from the exact total.
			totalPoints += bonusPoints;
		}
		yield return null;
	}
	
	private void setScoreStarsVisible (float points) {
		// The comparisons are strict, so a score exactly equal to a requirement does not show that
		// star.
		Star1.enabled = points > GameManager.Instance.CurrentScoreLevel.OneStarScoreRequirement ;
		Star2.enabled = points > GameManager.Instance.CurrentScoreLevel.TwoStarScoreRequirement;
		Star3.enabled = points > GameManager.Instance.CurrentScoreLevel.ThreeStarScoreRequirement;
	}
	
	private IEnumerator addTimeBonus()
	{
		StarMultiplier.enabled = false;
		TimeMultiplier.enabled = true;
		bonusPoints = PointsManager.Instance.TimeBonusPoints;
		
		if(bonusPoints > 0)
		{
			timer = 0;
			AudioManager.Instance.Play(PointsCounter, true, this);
			while(timer <= CountTime)
			{
				timer += Time.deltaTime;
				
				// The remaining time counts down and is clamped at zero because the last pass can
				// take the ratio past 1. The cast binds before the division, so 95 s at halfway
				// gives 47.5, shown as 0:47.
				float shownTime = Mathf.Max(PointsManager.Instance.RemainingTime * (1-(timer/CountTime)), 0);
				int shownMinutes = (int) shownTime/60;
				int shownSeconds = (int) shownTime%60;
				ScoreMultiplierLabel.text = string.Format("{0:0}:{1:00}", shownMinutes, shownSeconds);
        		
				shownBonusPoints = (int) (bonusPoints * (timer/CountTime) + 0.5f);
				TotalBonusScoreLabel.text = shownBonusPoints.ToString();
				
				TotalScoreLabel.text =  (totalPoints + shownBonusPoints).ToString();
				setScoreStarsVisible(totalPoints + shownBonusPoints);
				yield return new WaitForEndOfFrame();
			}
			
			AudioManager.Instance.Stop(PointsCounter, this);
			AudioManager.Instance.Play(PointsEnd);
			totalPoints += bonusPoints;
		}
		yield return null;
	}
	
	private IEnumerator addHeartBonus()
	{
		ScoreMultiplierLabel.text = string.Empty;
		TimeMultiplier.enabled = false;
		HeartsMultiplier.gameObject.SetRecursivelyActive(true);
		
		HeartsMultiplier.sliderValue = 0;
		bonusPoints = PointsManager.Instance.HeartsBonusPoints;
		if(bonusPoints > 0)
		{
			timer = 0;
			AudioManager.Instance.Play(PointsCounter, true, this);
			
			while(timer <= CountTime)
			{
				timer += Time.deltaTime;
				
				float shownHearts = InventoryManager.Instance.LivesLeft * (timer/CountTime);
				// The slider moves in thirds: 2 lives at halfway round to 1 heart, which gives a
				// slider value of 1/3.
				HeartsMultiplier.sliderValue = (Mathf.Round(shownHearts))/ 3;
				
				shownBonusPoints = (int) (bonusPoints * (timer/CountTime) + 0.5f);
				// The label counts up the heart bonus percentage while the total adds the bonus
				// points.
				TotalBonusScoreLabel.text = ((int) (PointsManager.Instance.HeartBonusPercentage * (timer/CountTime) + 0.5f)) + " %";
				
				TotalScoreLabel.text =  (totalPoints + shownBonusPoints).ToString();
				setScoreStarsVisible(totalPoints + shownBonusPoints);
				yield return new WaitForEndOfFrame();
			}
			
			AudioManager.Instance.Stop(PointsCounter, this);
			AudioManager.Instance.Play(PointsEnd);
			totalPoints += bonusPoints;
		}
		
		yield return null;
	}
	
	private IEnumerator addChallengeBonus()
	{
		HeartsMultiplier.gameObject.SetRecursivelyActive(false);
		ChallengeMultiplier.gameObject.SetRecursivelyActive(true);
		
		ChallengeMultiplier.sliderValue = 0;
		bonusPoints = PointsManager.Instance.ChallengeBonusPoints;
		
		if(bonusPoints > 0)
		{
			timer = 0;
			AudioManager.Instance.Play(PointsCounter, true, this);
			int completedChallenges = ChallengeManager.Instance.NumCompletedChallenges(GameManager.Instance.CurrentScoreLevel);
			while(timer <= CountTime)
			{
				timer += Time.deltaTime;
				
				float shownMedals = completedChallenges * (timer/CountTime);
				// The slider moves in steps of one challenge out of ChallengesPerLevel.
				ChallengeMultiplier.sliderValue = (Mathf.Round(shownMedals))/ ChallengeManager.ChallengesPerLevel;
				
				shownBonusPoints = (int) (bonusPoints * (timer/CountTime) + 0.5f);
				TotalBonusScoreLabel.text = ((int) (PointsManager.Instance.ChallengeBonusPercentage * (timer/CountTime) + 0.5f)) + " %";
				
				TotalScoreLabel.text =  (totalPoints + shownBonusPoints).ToString();
				setScoreStarsVisible(totalPoints + shownBonusPoints);
				yield return new WaitForEndOfFrame();
			}
			
			// No end sound plays here; stopScoreCountdown, reached next through OnOKClick, plays
			// TotalPointsEnd.
			AudioManager.Instance.Stop(PointsCounter, this);
			totalPoints += bonusPoints;
		}
		
		yield return null;
	}
	
	private IEnumerator wait(float time){
		// Measures against the shared timer rather than a fresh one, so it returns at once when
		// the timer is already past time.
		while(timer < time){
			timer += Time.deltaTime;
			yield return null;
		}
	}
	
	/// <summary>
	/// Shows the final state straight from PointsManager rather than the animated totals, so a
	/// skipped tally ends on the same numbers as a full one.
	/// </summary>
	private void stopScoreCountdown(){
		
		okAndSkipSprite.normalSprite = oKSpriteName1;
		okAndSkipSprite.hoverSprite = oKSpriteName1;
		okAndSkipSprite.pressedSprite = oKSpriteName1;
		
		okAndSkipSprite.target.spriteName = oKSpriteName1;
		
		okAndSkipSprite.UpdateImage();	
		
		ScoreMultiplierLabel.text = string.Empty;
		ScoreMultiplierLabel.enabled = false;
		StarMultiplier.enabled = false;
		TimeMultiplier.enabled = false;
		HeartsMultiplier.gameObject.SetRecursivelyActive(false);
		// With 3 completed challenges, the slider is set to 3 / 5 = 0.6.
		ChallengeMultiplier.sliderValue = ChallengeManager.Instance.NumCompletedChallenges(GameManager.Instance.CurrentScoreLevel) / 5f;
		ChallengeMultiplier.gameObject.SetRecursivelyActive(true);
		TotalBonusScoreLabel.text =  PointsManager.Instance.ChallengeBonusPercentage + " %";
		TotalScoreLabel.text = PointsManager.Instance.TotalPoints.ToString();
		setScoreStarsVisible(PointsManager.Instance.TotalPoints);
		
		AudioManager.Instance.Stop(PointsCounter, this);
		AudioManager.Instance.Play(TotalPointsEnd);
		
		if(GameManager.Instance.CurrentScoreLevel.NewHighscore){
			NewHighscore.enabled = true;
		}		
	}
	#endregion
	
	/// <summary>
	/// Also called by startScoreCountdown when its tally finishes, which ends scoreSequence's wait
	/// without a click.
	/// </summary>
	public void OnOKClick(){
		okClicked = true;
	}
	
	private IEnumerator waitForOKClick(){
		while(!okClicked){
			yield return new WaitForEndOfFrame();
		}
		
		// Clearing the flag makes each stage need its own click.
		okClicked = false;
	}
}
