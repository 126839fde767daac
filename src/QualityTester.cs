/*
 * Sets the quality level every frame from how the screen size compares with a 2048x1365 design
 * size, and logs the choice.
 */
using UnityEngine;

public class QualityTester : MonoBehaviour {

	int designerWidth = 2048;
	int designerHeight = 1365;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		setResolutionTextures ();
	}

	private void setResolutionTextures() {
		
		// A screen narrower than 3:2 is scaled by width, and a wider one by height.
		float aspect = (float)Screen.width/(float)Screen.height;
		
		if (aspect < 1.5f){
			float widthScale = (float)Screen.width / designerWidth;
			
			// Ratio above 0.6 gives level 0, above 0.3 gives level 1, and anything else gives 2.
			// For 1024x768, the aspect is 1.33 and the width ratio 0.5, which gives level 1.
			if( widthScale > 0.6f )
			{
				QualitySettings.SetQualityLevel(0);
				Debug.Log(0);
			}
			else if( widthScale > 0.3f )
			{
				QualitySettings.SetQualityLevel(1);
				Debug.Log(1);
			}
			else
			{
				QualitySettings.SetQualityLevel(2);
				Debug.Log(2);
			}
			
			Debug.Log("Width"+ widthScale);
		}
		else{
			// For 1920x1080, the height ratio is about 0.79, which gives level 0.
			float heightScale = (float)Screen.height / designerHeight;
			
			if( heightScale > 0.6f )
			{
				QualitySettings.SetQualityLevel(0);
				Debug.Log(0);
			}
			else if( heightScale > 0.3f )
			{
				QualitySettings.SetQualityLevel(1);
				Debug.Log(1);
			}
			else
			{
				QualitySettings.SetQualityLevel(2);
				Debug.Log(2);
			}
			
			Debug.Log("Height"+ heightScale);
		}
	}
}
