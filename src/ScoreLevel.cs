/*
 * Score-based level data: star thresholds, a target time and a highscore, plus an atlas texture
 * loaded from Resources on demand. UpdateProgress is the only path that changes the highscore; it
 * saves the score through ProgressionManager and raises HighscoreChangedEvent.
 */
using UnityEngine;

[System.Serializable]
public class ScoreLevel : Level
{
    public delegate void OnHighscoreChangedDelegate(Level changed);
    public event OnHighscoreChangedDelegate HighscoreChangedEvent;

    public UIAtlas ChallengeAtlas;
    public string TextureName;
    public int TargetTime;
	/// <summary>
	/// Each star counts as unlocked once the score reaches its requirement; a requirement left at 0
	/// is unlocked even with no score.
	/// </summary>
	public int OneStarScoreRequirement = 0;
	public int TwoStarScoreRequirement = 0;
	public int ThreeStarScoreRequirement = 0;
    public string UnlockText;
    private int _highscore = 0;

    public int Highscore
    {
        get { return _highscore; }
        private set { _highscore = value; }
    }
    [HideInInspector]
    public bool NewHighscore = false;

    public bool IsOneStarUnlocked { get { return (_highscore >= OneStarScoreRequirement); } }
    public bool IsTwoStarUnlocked { get { return (_highscore >= TwoStarScoreRequirement); } }
    public bool IsThreeStarUnlocked { get { return (_highscore >= ThreeStarScoreRequirement); } }

	public bool WouldUnlockOneStar(int score) { return (score >= OneStarScoreRequirement); }
    public bool WouldUnlockTwoStars(int score) { return (score >= TwoStarScoreRequirement); }
    public bool WouldUnlockThreeStars(int score) { return (score >= ThreeStarScoreRequirement); }

    public void UpdateProgress(int score, bool OverWriteLowerScores)
    {
        // Example: with highscore 500, a score of 400 changes nothing and clears NewHighscore,
        // unless OverWriteLowerScores is true, in which case 400 replaces 500 and is saved.
        if(score > _highscore || OverWriteLowerScores)
        {
            Highscore = score;
            NewHighscore = true;

            SingletonMonoBehaviour<ProgressionManager>.Instance.SaveScore(this.UniqueID, score);

            if(HighscoreChangedEvent != null)
            {
                HighscoreChangedEvent(this);
            }
        }
        else
        {
            NewHighscore = false;
        }
    }


    public override string ToString()
    {
        // Placeholder {6} is the highscore, printed out of argument order right after the scene.
        return string.Format("Level: {0} uses scene {1} Highscore: {6} Target {2}sec Bronze: {3}p Silver: {4}p Gold: {5}p", Name, Scene, TargetTime, OneStarScoreRequirement, TwoStarScoreRequirement, ThreeStarScoreRequirement, this.Highscore);
    }

    public void LoadChallengeAtlas()
    {
        // Loads only when the atlas is set and has no texture yet, so repeated calls do not reload
        // it.
        if (ChallengeAtlas != null && ChallengeAtlas.spriteMaterial.mainTexture == null)
        {
            ChallengeAtlas.spriteMaterial.mainTexture = (Texture2D)Resources.Load("ChallengeAtlasses/" + TextureName);
        }
    }

    public void UnloadChallengeAtlas()
    {
        if (ChallengeAtlas != null && ChallengeAtlas.spriteMaterial.mainTexture != null)
        {
            ChallengeAtlas.spriteMaterial.mainTexture = null;
        }
    }
}
