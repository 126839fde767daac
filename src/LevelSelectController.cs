/*
 * Runs the level-select menu. Each Show builds one carousel button per level of the first chapter.
 * It then restores the saved selection from PlayerPrefs and plays unlock animations for levels
 * that became unlocked. The Play and Scores buttons are kept in step with the selected level, and
 * Hide destroys the buttons again. Button index, carousel index and level index are the same
 * number throughout. That is why createLevelButtons must run before SelectLevel, unlockLevels,
 * StartLevel or OnScoresClicked read the carousel or allLevelButtons.
 */
using UnityEngine;

public class LevelSelectController : UIPanelController<LevelSelectController> {
    public GameObject StoryLevelPrefab;
    public GameObject CutScenePrefab;
    public GameObject BonusLevelPrefab;

    public UICarousel Carousel;

	private UILevelButtonNgui[] allLevelButtons;
	private UILevelButtonNgui selectedLevelButton;
	private Level selectedLevel;

    // Challenge info
    public UILabel ChallengeTitle;
    public UILabel ChallengeText;
    public UISprite ChallengeIcon;

	public UIPanel MapPanel;
    
    public float buttonOffset = 600f;

    private void Start() {
        Show();        
        if (MusicPlayer.Instance) {
            MusicPlayer.Instance.loadMusic(MusicPlayer.MusicType.Menu);
        }        
    }
	
	private void Update() {
        if (Carousel.SelectionChanged) {
			// An index of -1 means the carousel has nothing selected. A locked level is still
			// highlighted and updates the buttons, but GameManager keeps the previous
			// CurrentLevel.
			if ( Carousel.SelectedIndex != -1 ) {
				selectedLevelButton = allLevelButtons[Carousel.SelectedIndex];
				if (!selectedLevelButton.Level.Locked) {
					GameManager.Instance.CurrentLevel = selectedLevelButton.Level;
				}
				SetButtonsStatus ();
			}
        }
    }

    public void OnLevelSelectionBackClicked() {
		GameManager.Instance.LoadMain ();
    }

	public GameObject ScoresButton;
	public GameObject PlayButton;
	/// <summary>
	/// Three outcomes: no selection or a locked level hides both buttons, a cutscene shows only
	/// Play, and any other unlocked level shows both.
	/// </summary>
	private void SetButtonsStatus() {
		if ( selectedLevelButton != null ) {
			if ( selectedLevelButton.Level.Locked ) {
				SetScoreBtnActive ( false );
				PlayButton.SetRecursivelyActive ( false );
			} else {
				PlayButton.SetRecursivelyActive ( true );
				if ( selectedLevelButton.Level.LevelType == LevelType.Cutscene ) 
					SetScoreBtnActive ( false );
				else 
					SetScoreBtnActive ( true );
			}
		} else {
			PlayButton.SetRecursivelyActive ( false );
			SetScoreBtnActive ( false );
		}
	}

	public override void Show () {
		base.Show ();
		// Buttons are rebuilt on every Show for chapter 0 only, before the saved selection is
		// applied, because SelectLevel indexes into the carousel items this call supplies.
		createLevelButtons ( GameManager.Instance.Chapters[0] );
		if ( PlayerPrefs.HasKey ( "selectedlevel" ) ) {
			// The restored index is applied without animation, so the carousel jumps straight to
			// the last selected level.
			SelectLevel(PlayerPrefs.GetInt("selectedlevel"), false);
		}
		// May start the unlock coroutine, which moves the carousel and blocks input until it
		// finishes.
		unlockLevels ();
		SetButtonsStatus ();
	}

	public override void Hide () {
		// Buttons are destroyed on Hide, so the next Show starts from a fresh set.
		deleteLevelButtons ();
		base.Hide ();
	}

	public void SelectLevel ( int index, bool animated ) {
		Carousel.SetSelectedIndex ( index, animated );
		// Deselect the current selected button and select the right button to avoid highlight
		UICamera.selectedObject = Carousel.SelectedObject ().transform.GetChild ( 0 ).gameObject;
	}

    private void createLevelButtons(Chapter chapter) {
		// Create levels
		allLevelButtons = new UILevelButtonNgui [ chapter.Levels.Count ];
        System.Collections.Generic.List<GameObject> buttons = new System.Collections.Generic.List<GameObject>();
		for ( int i = 0; i < allLevelButtons.Length; i++ ) {
            GameObject buttonObj;
            switch (chapter.Levels[i].LevelType) {
                case LevelType.Cutscene:
                    buttonObj = (GameObject)Instantiate(CutScenePrefab);
                    break;
                case LevelType.StoryLevel:
                    buttonObj = (GameObject)Instantiate(StoryLevelPrefab);
                    break;
                case LevelType.BonusLevel:
                    buttonObj = (GameObject)Instantiate(BonusLevelPrefab);
                    break;
                // An unknown level type still gets a story-level button, so the arrays stay
                // aligned with the level list.
                default:
                    Debug.Log("levelType not set on level");
                    buttonObj = (GameObject)Instantiate(StoryLevelPrefab);
                    break;
            }
            
            buttons.Add(buttonObj);

			allLevelButtons[i] = buttonObj.GetComponent<UILevelButtonNgui>();
			allLevelButtons [ i ].FillOut ( chapter.Levels[i], i );
			
            // The drag script goes on the object holding the collider, so dragging any button
            // scrolls the whole carousel.
            GameObject dragObject = buttonObj.GetComponentInChildren<Collider>().gameObject;
			DragOtherNGUIObject dragScript = dragObject.AddComponent<DragOtherNGUIObject>();
			dragScript.DraggableObject = Carousel;
		}
		
		// Neighbour links are set in a second pass because every button must exist first. With
		// three buttons: 0 links right to 1; 1 links left to 0 and right to 2; 2 links left to 1.
		// Every button links down to the scene object named "btn_Play".
		for(int i = 0; i < allLevelButtons.Length; i++) {
		    if(i < allLevelButtons.Length - 1) {
		        allLevelButtons[i].transform.GetChild(0).gameObject.GetComponent<UIButtonKeysPaladinCarousel>().selectOnRight =  allLevelButtons[i + 1].transform.GetChild(0).gameObject.GetComponent<UIButtonKeysPaladinCarousel>();
		    }
		    if(i > 0) {
		        allLevelButtons[i].transform.GetChild(0).gameObject.GetComponent<UIButtonKeysPaladinCarousel>().selectOnLeft = allLevelButtons[i - 1].transform.GetChild(0).gameObject.GetComponent<UIButtonKeysPaladinCarousel>();
		    } 
		        allLevelButtons[i].transform.GetChild(0).gameObject.GetComponent<UIButtonKeysPaladin>().selectOnDown = GameObject.Find ("btn_Play").gameObject.GetComponent<UIButtonKeysPaladin>();
		    
		        allLevelButtons[i].transform.GetChild(0).gameObject.GetComponent<UIButtonKeysPaladinCarousel>().carousel = Carousel;
		} 
        // The list is passed in creation order, which keeps carousel indices equal to array
        // indices.
        Carousel.SetItems(buttons);
	}

	private void deleteLevelButtons () {
		if ( allLevelButtons != null ) {
			for ( int i = 0; i < allLevelButtons.Length; i++ ) {
				Destroy ( allLevelButtons [ i ].gameObject );
			}
		}
		// Cleared so a second Hide, or a Hide before any Show, skips the loop.
		allLevelButtons = null;
	}
	

	public void OnClickStartLevel () {
		StartLevel ();
	}

	public void StartLevel () {
		// Reads whichever level the carousel currently points at, and starts it only if it passes
		// the truth test and is unlocked. The carousel is frozen first so the selection cannot
		// change while the level starts.
		selectedLevel = allLevelButtons [ Carousel.SelectedIndex ].Level;
		if ( selectedLevel && !selectedLevel.Locked ) {
			Carousel.Interactive = false;
			GameManager.Instance.StartLevel ( selectedLevel );
            GameManager.Instance.CurrentLevel = selectedLevel;
		}
	}
	
	public void OnScoresClicked() {
		// Performs no lock check here. The Scores button is already hidden for locked levels and
		// cutscenes by SetButtonsStatus.
		selectedLevel = allLevelButtons[ Carousel.SelectedIndex ].Level;
        GameManager.Instance.CurrentLevel = selectedLevel;
		GameManager.Instance.LoadScene("Leaderboards");
	}

	/// <summary>
	/// Collects unlocked levels whose unlock animation has not played yet and marks each as played
	/// right away, so a later Show does not queue it again. Returns true when an animation
	/// coroutine was started; otherwise it re-enables the carousel directly.
	/// </summary>
	private bool unlockLevels () {
		System.Collections.Generic.List<UILevelButtonNgui> unlockButtons = new System.Collections.Generic.List<UILevelButtonNgui>();
		foreach ( UILevelButtonNgui btn in allLevelButtons ) {
			if ( !btn.Level.Locked && !btn.Level.PlayedUnlockAnim ) {
				unlockButtons.Add ( btn );
				ProgressionManager.Instance.setPlayedUnlockAnim ( btn.Level);
			}
		}
		if ( unlockButtons.Count > 0 ) {
			StartCoroutine ( unlockLevelsAnim ( unlockButtons ) );
			return true;
		} else {
			Carousel.Interactive = true;
		}
		return false;
	}

	/// <summary>
	/// Per level: wait 1 s, scroll to it, wait for the scroll, start its unlock animation, play the
	/// sound 0.3 s in, then wait out the rest. A 0.5 s scroll and a 1.2 s animation take 1 + 0.5 +
	/// 0.3 + 0.9 = 2.7 s.
	/// </summary>
	private System.Collections.IEnumerator unlockLevelsAnim ( System.Collections.Generic.List<UILevelButtonNgui> unlockButtons ) {
		Carousel.Interactive = false;
		foreach ( UILevelButtonNgui btn in unlockButtons ) {
			yield return new WaitForSeconds ( 1 );
			float animationLength = Carousel.SetSelectedIndex ( btn.Index, true );
			yield return new WaitForSeconds ( animationLength );
			animationLength = btn.PlayUnlockAnimation();
			yield return new WaitForSeconds ( 0.3f );
            AudioManager.Instance.Play(UnlockSound);
			yield return new WaitForSeconds ( animationLength - 0.3f );
		}

		Carousel.Interactive = true;
	}

    public AudioClip UnlockSound;

	private void SetScoreBtnActive (bool active) {
		ScoresButton.SetRecursivelyActive ( active );
	}

    /// <summary>
    /// Drops every serialized and cached reference before the base cleanup runs.
    /// </summary>
    protected override void OnDestroy()
    {
        Carousel = null;
        allLevelButtons = null;
        selectedLevelButton = null;
        selectedLevel = null;
        ChallengeTitle = null;
        ChallengeText = null;
        ChallengeIcon = null;
        MapPanel = null;
        ScoresButton = null;
        PlayButton = null;
        UnlockSound = null;
        StoryLevelPrefab = null;
        CutScenePrefab = null;
        BonusLevelPrefab = null;
        UnlockSound = null;       
        
        base.OnDestroy();
    }   
}
