/*
 * Shows a dialog panel with a speaker's portrait, name and speech box, and types the speech out
 * over time. Start caches the portrait and speech parents and lays them out once. Each ShowDialog
 * call then mirrors that layout to the chosen side, loads the portrait material and restarts the
 * typing coroutine, with TextDrawn false until typing ends. HideDialog clears the speaker and
 * hides after a short delay, unless a new ShowDialog reactivates the panel first.
 */
using UnityEngine;
using System.Collections;

public class DialogPanelController : UIPanelController<DialogPanelController> {

	public float textSpeed;
	public UILabel dialogText;
	public UISprite dialogBackground;
	public UILabel characterName;
	public UITexture characterPortrait;
	public UISprite portraitBackground;
	public float Padding = 10.0f;

	[HideInInspector]
	public bool isDialogActive = false;

	public GameObject ButtonToSelect;

	private bool textDrawn = true;
	private Character talkingChar;

	private bool portraitToLeft;

	private GameObject portraitParent;
	private GameObject speachParent;
	/// <summary>
	/// Delay waitToHide waits before hiding; a ShowDialog within it sets isDialogActive again, and
	/// the panel stays shown.
	/// </summary>
	private const float SHOWING_TIMEOUT = 0.01f;

	private Vector3 initPortraitPosition;
	private Vector3 initSpeachPosition;

	public bool TextDrawn {
		get {
			return textDrawn;
		}
	}

	// Use this for initialization
	void Start () {
		portraitParent = characterPortrait.transform.parent.gameObject;
		speachParent = dialogText.transform.parent.gameObject;

		setInitPositions ();
	}

	private void setInitPositions() {
		float gameWidth = CameraAdjusterNGUI.GameWidth;
		float gameHeight = CameraAdjusterNGUI.GameHeight;

		float portraitWidth = portraitBackground.transform.localScale.x;
		// The speech width is the screen width minus the portrait and three paddings (left edge,
		// gap, right edge). For example, width 1000, portrait 200 and Padding 10 give 770, which
		// puts the portrait centre at -390 and the speech centre at 105.
		float speachBackgroundWidth = gameWidth - portraitWidth - 3* Padding;

		Vector3 speachScale = dialogBackground.transform.localScale;
		speachScale.x = speachBackgroundWidth;
		dialogBackground.transform.localScale = speachScale;
		
		initPortraitPosition = new Vector3 (-0.5f*gameWidth+Padding+0.5f*portraitWidth, -0.5f*gameHeight+Padding, 0f);
		portraitParent.transform.localPosition = initPortraitPosition;
		
		initSpeachPosition = new Vector3 (0.5f*gameWidth-Padding-0.5f*speachBackgroundWidth, -0.5f*gameHeight+Padding, 0f);
		speachParent.transform.localPosition = initSpeachPosition;

		dialogText.transform.localPosition = new Vector3 (-0.5f*speachBackgroundWidth+2f*Padding, 0.5f*dialogBackground.transform.localScale.y, -9f);
	}

	public void ShowDialog(Character character, string text, float duration) {
		ShowDialog (character, text, duration, true);
	}
	
	public void ShowDialog(Character character, string text, float duration, bool setPortraitToLeft) {
		ShowDialog (character, text, duration, setPortraitToLeft, true);
	}

	public void ShowDialog(Character character, string text, float duration, bool setPortraitToLeft, bool playTalkAnim) {

		if (UICamera.selectedObject == null) {
			UICamera.selectedObject = ButtonToSelect;
		}

		talkingChar = character;
		portraitToLeft = setPortraitToLeft;
		// A name containing momo, in any case, always forces the left side.
		if (isMainCharacter ())
			portraitToLeft = true;

		isDialogActive = true;
		Show ();

		setPortrait ();
		setSpeach (text);
	}

	public void HideDialog() {
		StartCoroutine (waitToHide());
	}
		
	private void setPortrait() {
		setParentPosition (portraitParent, initPortraitPosition);
		setPortraitName ();
		setPortraitImage ();
	}

	private void setPortraitName() {
		characterName.color =talkingChar.TextColor;
		characterName.text = talkingChar.Name;
	}

	private void setPortraitImage() {
		// Spaces in the name become underscores in the resource path; the loaded material is
		// copied and the source asset unloaded.
		Object loadedAsset = Resources.Load ("Portraits/dialogue_portrait_"+talkingChar.Name.Replace (' ', '_'));
		
		Material material = (Material) Instantiate(loadedAsset);
		Resources.UnloadAsset(loadedAsset);
		
		characterPortrait.material = material;
	}

	private void setSpeach(string text) {
		setParentPosition (speachParent, initSpeachPosition);
		setSpeachText (text);
	}

	private void setSpeachText(string text) {
		dialogText.color = talkingChar.TextColor;
		// Stopping all coroutines cancels an earlier drawText and any pending waitToHide, so typed
		// texts never overlap.
		StopAllCoroutines ();
		StartCoroutine (drawText(text));
	}

	private void setParentPosition (GameObject parentObject, Vector3 initPosition) {
		Vector3 realPosition = initPosition;
		// With the portrait on the right, both parents mirror across the centre, so x -390 becomes
		// 390 and the two sides swap.
		if (!portraitToLeft) {
			realPosition.x *= -1f;
		}
		parentObject.transform.localPosition = realPosition;
	}

	private IEnumerator drawText(string text) {
		float timer = 0f;
		int index = 0;

		textDrawn = false;
		dialogText.text = string.Empty;

		while (index < text.Length) {
			timer += Time.deltaTime;
			// Adds one character per textSpeed seconds and catches up within one frame: with
			// textSpeed 0.05 and a 0.12 s frame, two characters are added and 0.02 s carries over.
			// Empty text skips the loop.
			while (timer > textSpeed && index < text.Length) {
				dialogText.text += text [index++];
				timer -= textSpeed;
			}

			yield return new WaitForEndOfFrame ();
		}
		textDrawn = true;
	}

	private IEnumerator waitToHide() {
		talkingChar = null;
		isDialogActive = false;
		yield return new WaitForSeconds (SHOWING_TIMEOUT);
		if (!isDialogActive) {
			Hide ();
			StopAllCoroutines ();
			textDrawn = true;
		}
	}

	private bool CharacterIsPlayingTalkAnim(Character c) {
		if (c != null && c.talkAnimation != null)
		{
			Animation animation;

			if (c.animation == null)
			{
				animation = c.GetComponentInChildren<Animation>();
			}
			else 
			{
				animation = c.animation;
			}

			return animation.IsPlaying(c.talkAnimation.name);
		}
		
		return false;
	}

	private bool isMainCharacter () {
		if (talkingChar.Name.ToString ().ToLower ().Contains ("momo")) {
			return true;
		}
		return false;
	}
}
