/*
 * Startup loader that quits when outside an optional configured date window. Otherwise it releases
 * unused assets, waits 100 frames and loads the Main scene asynchronously.
 */
using UnityEngine;
using System.Collections;

public class LoadGame : MonoBehaviour {
	
	public bool timeLimited = false;
	
	public int startDay;
	public int startMonth;
	public int startYear;
	
	public int endDay;
	public int endMonth;
	public int endYear;
	
	void Awake()
	{
        if (timeLimited && IsOutOfTime())
        {
            Application.Quit();
        }
        else
        {
            StartCoroutine(loadGame());
        }
	}
	
	IEnumerator loadGame()
	{
		yield return new WaitForEndOfFrame();
		AsyncOperation unloadASync = Resources.UnloadUnusedAssets();
		
		while (!unloadASync.isDone)
		{
			yield return new WaitForEndOfFrame();
		}
		
		for (int i = 0; i < 100; i++)
		{
			yield return new WaitForEndOfFrame();
		}
		
		AsyncOperation levelLoadingAsync = Application.LoadLevelAsync("Main");
        yield return levelLoadingAsync;
	}
	
	bool IsOutOfTime () 
	{
		// Each bound is midnight at the start of its day, so the whole end day already counts as
		// out of time; if timeLimited is set while these fields are left at zero, the DateTime
		// constructor throws.
		System.DateTime start = new System.DateTime(startYear, startMonth, startDay);
		System.DateTime end = new System.DateTime(endYear, endMonth, endDay);
		
		Debug.Log (System.DateTime.Now.CompareTo(end));
		
		if(System.DateTime.Now.CompareTo(start) == -1 || System.DateTime.Now.CompareTo(end) == +1) 
		{
			return true;
		} 
		else 
		{
			return false;
		}
	}
}
