/*
 * Startup component that keeps the screen awake and forces landscape when the device starts in
 * portrait. It also picks a quality level from the screen size to choose the texture resolution.
 */
using UnityEngine;
using System.Collections;

public class InitGame : MonoBehaviour
{
    int designerWidth = 2048;
    int designerHeight = 1365;
	
	
	void Awake()
    {
		StartCoroutine(SetOrientation());
        SetResolutionTextures();
        DetectFidelityLevel();
    }

    /// <summary>
    /// Compares against a 2048 by 1365 design size: screens with an aspect ratio below 1.5 compare
    /// width and wider ones compare height. For example, 1280x720 has aspect 1.78 and height ratio
    /// 720/1365 ≈ 0.53, which gives quality level 1.
    /// </summary>
    private void SetResolutionTextures()
    {
        float aspectRatio = (float)Screen.width / (float)Screen.height;
        if (aspectRatio < 1.5f) // On tablets we will need more pixels than on the iphone
        {
            float widthRatio = (float)Screen.width / (float)designerWidth;
            if (widthRatio > 0.6f)
            {
                QualitySettings.SetQualityLevel(0);
            }
            else if (widthRatio > 0.3f)
            {
                QualitySettings.SetQualityLevel(1);
            }
            else
            {
                QualitySettings.SetQualityLevel(2);
            }
        }
        else
        {
            float heightRatio = (float)Screen.height / (float)designerHeight;
            if (heightRatio > 0.6f)
            {
                QualitySettings.SetQualityLevel(0);
            }
            else if (heightRatio > 0.3f)
            {
                QualitySettings.SetQualityLevel(1);
            }
            else
            {
                QualitySettings.SetQualityLevel(2);
            }
        }
    }






    IEnumerator SetOrientation()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

		//Hack for eschew orientation.
		if(Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown)
		{
			// Forces landscape for one second and then allows auto-rotation again.
			Screen.orientation = ScreenOrientation.LandscapeLeft;
			yield return new WaitForSeconds(1f);
			Screen.orientation = ScreenOrientation.AutoRotation;
		}
    }
	
	
    void DetectFidelityLevel()
    {
    }

}
