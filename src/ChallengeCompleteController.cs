using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Fills the challenge-complete panel from the current score level each time it is shown.
/// </summary>
public class ChallengeCompleteController : UIPanelController<ChallengeCompleteController> {

    public UILabel Scoreboost;
    public UILabel ChallengeTitle;
    public UILabel ChallengeText;
    public UISprite ChallengeIcon;

    public UISprite[] smallIcons;

    public UISprite[] newIcons;
    public UISprite[]	CompleteIcons;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public override void Show() {

        UpdateChallenge(SingletonMonoBehaviour<GameManager>.Instance.CurrentScoreLevel);

        base.Show();
    }

    public void UpdateChallenge(ScoreLevel level)
    {
        Challenge completedChallenge = SingletonMonoBehaviour<ChallengeManager>.Instance.CompletedChallengeThisLevel;

        if (completedChallenge != null)
        {
            ChallengeTitle.text = completedChallenge.Title;
            ChallengeText.text = completedChallenge.Formatted_Description;
            ChallengeIcon.atlas = level.ChallengeAtlas;
            ChallengeIcon.spriteName = completedChallenge.Rank.ToString();
        }
        
        // Clears five slots before marking, so newIcons and CompleteIcons need at least five
        // entries and icons from a previous level don't stay lit.
        for (int i = 0; i < ChallengeManager.ChallengesPerLevel; i++)
        {
            newIcons [i].enabled = false;
            CompleteIcons [i].enabled = false;
        }

        List<Challenge> completedChallenges = SingletonMonoBehaviour<ChallengeManager>.Instance.GetCompletedChallengesForLevel(SingletonMonoBehaviour<GameManager>.Instance.CurrentScoreLevel);

        foreach (Challenge c in completedChallenges)
        {
            // Rank is used one-based, so a rank of 1 lights slot 0; a rank of 0 or above 5 falls
            // outside the five-slot array.
            CompleteIcons[c.Rank-1].enabled = c.Completed;

            // The "new" marker comes from the challenge completed this level, not from c, so every
            // pass lights the same slot; with none completed this level no slot is marked new.
            int _rank = completedChallenge != null ? completedChallenge.Rank : 0;
            if (_rank > 0 && _rank < 6)
            {
                newIcons[_rank-1].enabled = true;
            }
        }
    }
}
