/*
 * Shows a message whose text and background fade by alphaAnimation, then destroys its own object
 * when the curve ends.
 */
using UnityEngine;
using System.Collections;

public class UIPopUp : MonoBehaviour {
	
	public AnimationCurve alphaAnimation;
	
	public string message;
	
	private float duration;
	private UILabel textLabel;
	private UISprite background;
	
	
	void Start () 
	{
		StartCoroutine(DoAnim());
	}
	
	IEnumerator DoAnim()
	{
		// The curve needs at least one key, and its last key's time sets the lifetime.
		duration = alphaAnimation[alphaAnimation.length -1].time;
		
		textLabel = GetComponentInChildren<UILabel>();
		background = GetComponentInChildren<UISprite>();
		
		textLabel.text = message;
		
		float time = 0f;
		while(time < duration)
		{
			float alpha = alphaAnimation.Evaluate(time);
			textLabel.alpha = alpha;
			background.alpha = alpha;
			
			time += Time.deltaTime;
			
			yield return new WaitForEndOfFrame();
		}
		
		Destroy(gameObject);
	}
}
