/*
 * Shows a scrollable leaderboard for the current level. Checkbox handlers set the leaderboard type
 * and the user scope and call reloadScoreList, which clears the screen, checks login and network,
 * and sends an asynchronous request tagged with an id built from the current choice.
 * RetrievedScoreData drops any reply whose id no longer matches, then builds one row per score,
 * sizes the scroll canvas and asks Facebook for profile pictures. Those pictures are matched back
 * to rows through currentScores by user ID.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Arena.Services;
using Arena.Leaderboards;

public class LeaderboardsController : SingletonMonoBehaviour<LeaderboardsController>
{
    private LeaderboardType selectedLeaderboardType;
	private static readonly string NEED_FACEBOOK_LOGIN = "Login to Facebook, for friend's scores";
	private static readonly string NO_INTERNET_CONNECTION = "No internet connection";
	private static readonly string NO_SCORES = "There are no scores on this leaderboard";
	private static readonly string DEFAULT_ERROR_MESSAGE = "The leaderboard could not be loaded";
	
    /// <summary>
    /// Start overrides this to Global.
    /// </summary>
    private UserScope userScope = UserScope.Friends; 
        
	private const string facebookBtnName = "chckFacebook";
	private const string gamecenterBtnName = "chckGamecenter";
	private const string worldwideBtnName = "chckWorldwide";
	private const string friendsOnlyBtnName = "chckFriends";
	private const string globalBtnName = "chckGlobal";
	
	public UIDraggableCamera DragCamera;
	public UIViewport DragCamViewport;
	public UILabel StatusLabel;
	public GameObject FacebookConnectButton;
	public GameObject ReloadButton;
	public UILabel ErrorLabel;
	public UILabel MessageLabel;
	public UITexture BlurryBackground;
	public GameObject LoadingIndicator;
	public float RowHeight;
	public float TopBottomMargin;
	public float RowSpacing;
	
	public GameObject RowPrefab;
	public GameObject CanvasSize;
	public Transform HighscoreRowParent;
    
	private bool refreshCooldown;
	
	/// <summary>
	/// Id of the latest request; replies carrying any other id are ignored.
	/// </summary>
	private int lastRequestId;
	/// <summary>
	/// The entries of the rows now shown, used to match profile pictures to rows.
	/// </summary>
	private List<UILeaderboardEntry> currentScores;
    
    // Use this for initialization
    void Start()
    {
		currentScores = new List<UILeaderboardEntry>();
        SingletonMonoBehaviour<LoadingPanelController>.Instance.Hide();

		// The Facebook service checkbox is shown and the Game Center one hidden, and the screen
		// starts on the PellaLix board in global scope.
		GameObject.Find(facebookBtnName).SetActive(true);
		GameObject.Find(gamecenterBtnName).SetActive(false);

		selectedLeaderboardType = LeaderboardType.PellaLix;
		userScope = UserScope.Global;
		
		string sceneName = SingletonMonoBehaviour<GameManager>.Instance.CurrentLevel.Scene.ToLower();
    
    	// As on the arena victory screen, the level's material is copied before use and the loaded
    	// original is unloaded.
    	Object loadedAsset = Resources.Load("Materials/" + sceneName);
        Material mat = (Material)Instantiate(loadedAsset);
		Resources.UnloadAsset(loadedAsset);
        BlurryBackground.material = mat;
    }
    

    /// <summary>
    /// Called for both checking and unchecking; only the checked call reloads, so one switch loads
    /// once. Names other than the two service checkboxes keep the current type.
    /// </summary>
    public void OnServiceClicked(bool state)
    {
        if (state)
        {
            switch (UICheckbox.current.name)
            {
                case facebookBtnName:
                    selectedLeaderboardType = LeaderboardType.PellaLix;
                    break;
                case gamecenterBtnName:
                    selectedLeaderboardType = LeaderboardType.GameCenter;
                    break;
            }
            reloadScoreList();
        }
    }

    public void OnUserScopeClicked()
    {
		// Same rule as OnServiceClicked: only the newly checked scope reloads.
		if(! UICheckbox.current.isChecked)
			return;
		
        switch (UICheckbox.current.name)
        {
            case friendsOnlyBtnName:
                userScope = UserScope.Friends;
                break;
            case globalBtnName:
                userScope = UserScope.Global;
                break;
        }
        reloadScoreList();
    }

    public void OnFacebookConnectClicked()
    {
		FacebookService facebook = PellaLix.Instance.Services.GetService(Service.Facebook) as FacebookService;
        facebook.Invalidate();//force re-login.
		facebook.Authenticate(FacebookAuthenticatedCallback);
    }

    void FacebookAuthenticatedCallback(bool succes, string message)
    {
		if(succes) reloadScoreList();
		else ErrorLabel.text = message;
    }

    bool UserScopeLoginCheck()
    {
        IService socialService = null;

        // Only the PellaLix board has a social service; for any other type this returns false and
        // nothing loads.
        if (selectedLeaderboardType == LeaderboardType.PellaLix)
        {
            socialService = PellaLix.Instance.Services.GetService(Service.Facebook);
        }

        //check of je ingelogged bent.
        if (socialService == null) return false;
        // Global scope needs no login; Friends scope needs an authenticated social service and
        // shows the Facebook prompt when it is not.
        if ((userScope == UserScope.Friends) && (!socialService.isAuthenticated()))
        {
            if (selectedLeaderboardType == LeaderboardType.PellaLix) ShowFacebookLoginRequest();
            return false;
        }
        return true;
    }

    void ShowFacebookLoginRequest()
    {
		MessageLabel.text = NEED_FACEBOOK_LOGIN;
		MessageLabel.gameObject.SetActive(true);
		FacebookConnectButton.SetActive(true);
	}

    public void OnBackClicked()
    {
		hideWindow(LoadingIndicator);
		ClearScoreList();
        SingletonMonoBehaviour<GameManager>.Instance.LoadLevelSelect();
    }


	private void reloadScoreList()
	{
		// Every reload starts from a clear screen: loading off, status text updated, messages,
		// buttons and old rows removed, even if the checks below then stop the request.
		SetScreenLoading(false);
		//update status label
		UpdateStatusLabel();

		//hide the error window.
		hideAllWindows();

		//eerste controleren of de de service wel beschikbaar is.
		if (refreshCooldown || !UserScopeLoginCheck()) return;

		//dan controleren of je verbinding kunt opbouwen.
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			SetScreenLoading(true);
            
            lastRequestId = composeRequestId();
            // The list is replaced before the request, so rows from an earlier reply are no longer
            // matched to profile pictures.
            currentScores = new List<UILeaderboardEntry>();
            GetScoreParameters p = new GetScoreParameters(selectedLeaderboardType, SingletonMonoBehaviour<GameManager>.Instance.CurrentLevel.UniqueID.ToString());
            p.userScope = userScope;
            PellaLix.Instance.Leaderboard.GetScoreData(lastRequestId, p, RetrievedScoreData);
		}
		else
		{
			MessageLabel.text = NO_INTERNET_CONNECTION;
			MessageLabel.gameObject.SetActive(true);
			ReloadButton.SetActive(true);
		}
	}

    /// <summary>
    /// Three outcomes: null scores show the error and either the Facebook prompt or a reload
    /// button, an empty array shows the no-scores message, and anything else builds rows. Loading
    /// is switched off after each of them, but not for ignored stale replies.
    /// </summary>
    void RetrievedScoreData(int requestid, ScoreHolder[] scores, string message)
    {
        if (requestid != lastRequestId)
            return;
        
        if (scores == null)
        {
            // Something went wrong.
			MessageLabel.text = DEFAULT_ERROR_MESSAGE;
			MessageLabel.gameObject.SetActive(true);
			ErrorLabel.text = message;
			ErrorLabel.gameObject.SetActive(true);

            if (selectedLeaderboardType == LeaderboardType.PellaLix)
            {
                ShowFacebookLoginRequest();
            }
            else
            {
                ReloadButton.SetActive(true);
            }
        }
        else if (scores.Length == 0)
        {
            MessageLabel.text = NO_SCORES;
            MessageLabel.gameObject.SetActive(true);
            ReloadButton.SetActive(true);
        }
        else
        {
            SetupScrollCamera();
            
            //de HighscoreRows tevoorschijn toveren.
			ClearScoreList();
			for(int i = 0; i < scores.Length; i++)
			{
				GameObject rowObj = Instantiate(RowPrefab) as GameObject;
                // Ranks start at 1 in the order the scores arrive.
                setupNewHighscoreRow(rowObj, scores[i], i + 1);
			}
            SetupSecondaryCanvas(scores.Length);
            LoadUsersProfileIcon();
			
        }
        
        SetScreenLoading(false);

    }
    
    /// <summary>
    /// Asks for pictures of every user shown, only for the PellaLix board.
    /// </summary>
    void LoadUsersProfileIcon()
    {
        if (selectedLeaderboardType == LeaderboardType.PellaLix)
        {
			FacebookService facebook = PellaLix.Instance.Services.GetService(Service.Facebook) as FacebookService;
            List<string> ids = new List<string>();
            for (int i = 0; i < currentScores.Count; i++)
                ids.Add(currentScores[i].holder.UserID);

            facebook.LoadUserProfilePicture(ids, FacebookUserIconCallback);
        }
    }

    void FacebookUserIconCallback(bool succes, string id, string url)
    {
        // Failed or incomplete replies are dropped; otherwise the first row with the same user ID
        // loads the picture from the URL.
        if (!succes || id == null || url == null)
            return;
        
        UILeaderboardEntry entry = null;
        for (int i = 0; i < currentScores.Count; i++)
        {
            if (currentScores[i].holder.UserID == id)
            {
                entry = currentScores[i];
                break;
            }
        }
        if (entry != null)
            StartCoroutine(entry.SetUserIcon(url));
    }
    
	public void OnReloadButtonClicked()
	{
        // The service is told to refresh before the list reloads.
        PellaLix.Instance.Leaderboard.ForceRefresh();
		reloadScoreList();
	}
    
    
	/// <summary>
	/// Height for n rows is n*RowHeight + (n-1)*RowSpacing + 2*TopBottomMargin; with 10 rows,
	/// RowHeight 60, RowSpacing 5 and TopBottomMargin 20 that is 600 + 45 + 40 = 685. The larger of
	/// this and the viewport height goes into the Y scale of CanvasSize.
	/// </summary>
	void SetupSecondaryCanvas(int amountScores)
	{
		Vector3 localScale = new Vector3(1,0,0);
		
		float viewportHeight = Mathf.Abs(DragCamViewport.bottomRight.localPosition.y - DragCamViewport.topLeft.localPosition.y);
		float requiredHeight = amountScores * RowHeight + (amountScores - 1) * RowSpacing + TopBottomMargin * 2;
		
		if(requiredHeight > viewportHeight)
		{
			localScale.y = requiredHeight;
		}
		else
		{
			localScale.y = viewportHeight;
		}
		
		CanvasSize.transform.localScale = localScale;
	} 
	
	/// <summary>
	/// Moves the drag camera to half the viewport width across and half its height down, keeping
	/// its depth, and turns off a SpringPosition if present so the spring does not pull the camera
	/// away from the reset position.
	/// </summary>
	void SetupScrollCamera()
	{
		Vector3 pos = new Vector3(0,0,0);
		pos.x = Mathf.Abs(DragCamViewport.bottomRight.position.x - DragCamViewport.topLeft.position.x) / 2f;
		pos.y = -(Mathf.Abs(DragCamViewport.bottomRight.position.y - DragCamViewport.topLeft.position.y) / 2f);
		pos.z = DragCamera.transform.position.z;
		DragCamera.transform.position = pos;
		
		
		SpringPosition sp = DragCamera.GetComponent<SpringPosition>();
		
		if(sp != null)
		{
			sp.enabled = false;
		}
	}
	
	IEnumerator setExtendCoolDown()
	{
		refreshCooldown = true;
		yield return new WaitForSeconds(2);
		refreshCooldown = false;
	}
	
	void hideAllWindows(){
		//ErrorScreen
		ErrorLabel.gameObject.SetActive(false);
		ErrorLabel.text = string.Empty;
		MessageLabel.gameObject.SetActive(false);
		MessageLabel.text = string.Empty;
		FacebookConnectButton.SetActive(false);
		ReloadButton.SetActive(false);
		ClearScoreList();
	}
    
	/// <summary>
	/// Rows stack downwards from the top margin: rank 3 with RowHeight 60, RowSpacing 5 and
	/// TopBottomMargin 20 sits at 2 * -65 - 20 = -150.
	/// </summary>
	void setupNewHighscoreRow(GameObject row, ScoreHolder score, int rank)
	{
		row.transform.parent = HighscoreRowParent;
		row.transform.localScale = Vector3.one;
		row.transform.localPosition = new Vector3(0,(rank - 1) * (-RowHeight - RowSpacing) - TopBottomMargin);

        var entry = row.GetComponent<UILeaderboardEntry>();
 
        entry.SetupEntry(rank, score);
        currentScores.Add(entry);

		// Linking each row to the drag camera lets dragging on a row scroll the list.
		row.GetComponent<UIDragCamera>().draggableCamera = DragCamera;
	}

	/// <summary>
	/// Children are gathered first and destroyed afterwards, so the transform is not changed while
	/// it is being walked; CanvasSize is the one child kept. DestroyImmediate removes them at once,
	/// before new rows are added under the same parent.
	/// </summary>
	void ClearScoreList()
	{
		List<GameObject> oldRows = new List<GameObject>(HighscoreRowParent.childCount);
		
		//all Children onder de  highscoreparent zijn de laatste highscores.
		foreach(Transform ch in HighscoreRowParent)
		{
			if(ch.name != CanvasSize.name)
				oldRows.Add(ch.gameObject);
		}
		
		oldRows.ForEach( (GameObject ch) => Object.DestroyImmediate(ch) );  // destroy all children.
	}
	
	void UpdateStatusLabel()
	{
		// Any type other than PellaLix is labelled GameCenter.
		string service = selectedLeaderboardType == LeaderboardType.PellaLix ? "Facebook" : "GameCenter";
		StatusLabel.text = string.Format("{0}, {1}", service, SingletonMonoBehaviour<GameManager>.Instance.CurrentLevel.Name);
	}
    
	private void SetScreenLoading(bool enabled)
	{
		LoadingIndicator.SetActive(enabled);
	}
	
	/// <summary>
	/// Packs the choice as type times 10 plus scope, so type 1 with scope 0 gives 10. The same
	/// choice always gives the same id, and combinations stay distinct only while scope values are
	/// below 10.
	/// </summary>
	private int composeRequestId()
	{
		return ((int)selectedLeaderboardType)*10+((int)userScope);
	}
    #region helper functions
    
	void showWindow(GameObject GO) { if (GO != null) GO.SetActive(true); }
	void hideWindow(GameObject GO) { if (GO != null) GO.SetActive(false); }

    #endregion
}
