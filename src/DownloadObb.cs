/*
 * Checks for the expansion (OBB) file at startup and loads the first scene when it is present;
 * otherwise it asks the Google Play downloader to fetch it, polls until the main OBB path appears,
 * then opens it through WWW before loading the scene. On failure, the loading object is swapped
 * for the error object and an analytics event is sent. The support and quit methods serve buttons
 * on that error screen.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Download obb.
/// 
/// Makes the call to download the obb from Google
/// </summary>
public class DownloadObb : MonoBehaviour {
    private string expPath;
    private string mainPath;
    private bool downloadStarted;
	
	private bool bInitialLoad;
	private bool bDidFlurryCall;
	
	public GameObject somethingWentWrong;
	public GameObject loadingObject;
	
	public string firstSceneName;
	
	void Start() {
		
		ToggleLoading(true);
	    expPath = GooglePlayDownloader.GetExpansionFilePath();
       
    	if (expPath != null) {
            string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
            if (mainPath != null) {
                Application.LoadLevel(firstSceneName);
            } else {
				StartDownload();
			}
        } else {
			FlurryAndroid.logEvent("Storage Not Available");
			ToggleLoading(false);
		}
    }
	
	void Update() {
		
		// Runs only after StartDownload has been called; each frame it re-reads the paths, shows
		// the error object whenever storage or the main OBB is missing, and logs at most one
		// event.
		if( bInitialLoad ) {
			expPath = GooglePlayDownloader.GetExpansionFilePath();
	       
	    	if (expPath == null) {
				ToggleLoading(false);
				if(!bDidFlurryCall) {
					FlurryAndroid.logEvent("Storage Not Available");
					bDidFlurryCall = true;
				}
			}
			else {
				string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
				if (mainPath == null) {
					ToggleLoading(false);
					if(!bDidFlurryCall) {
						FlurryAndroid.logEvent("Download failed (file was not found)");
						bDidFlurryCall = true;
					}
				}
			}
		}
		
	}
	
	public void StartDownload() {
		
		// Repeat calls skip the fetch but still start another polling coroutine.
		if( !bInitialLoad) {
       		GooglePlayDownloader.FetchOBB();
		}
        StartCoroutine(loadLevel());
		bInitialLoad = true;
	}

    protected IEnumerator loadLevel() {
        string mainPath;
        do {
            yield return new WaitForSeconds(.5f);
            mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
        } while (mainPath == null);

        // Of several polling coroutines, only the first to find the file goes on to load it.
        if (!downloadStarted) {
            downloadStarted = true;
            string uri = "file://" + mainPath;

            WWW www = WWW.LoadFromCacheOrDownload(uri, 0);
            yield return www;
            if (www.error != null) {
                Debug.Log("MOMO: wwww error " + www.error);
				FlurryAndroid.logEvent("Unpacking failed " + www.error);
				ToggleLoading(false);
            } else {
    			Application.LoadLevel(firstSceneName);
				
            }
         }


    }
	/// <summary>
	/// The loading and error objects are always shown opposite each other, and either may be left
	/// unassigned.
	/// </summary>
	void ToggleLoading(bool bLoading) {
		if( somethingWentWrong != null ) {
			somethingWentWrong.SetActive(!bLoading);	
		}
		if( loadingObject != null ) {
			loadingObject.SetActive(bLoading);	
		}
	}
	public void PressedSupport() {
		Debug.Log("MOMO: pressed support");
		FlurryAndroid.logEvent("User Pressed Support, OBB Scene");
        Application.OpenURL("mailto:support@gamestudio.example");
	}
	
	public void PressedQuit() {
		Debug.Log("MOMO: pressed quit");
		FlurryAndroid.logEvent("User Pressed Quit, OBB Scene");
		Application.Quit();
	}
    
}
