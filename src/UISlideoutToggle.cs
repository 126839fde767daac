/*
 * Drives a button that slides a stack of objects in and out above itself. Start records each
 * object's child sprite scale and, if enabled, every other UISlideoutToggle in the scene;
 * ResetItemList then stacks the objects upward and hides them. A press flips open, raises Toggle
 * and runs OpenGroup or CloseGroup, which animate items one at a time, timeBetweenItems apart. The
 * animating flag prevents overlap, and each group coroutine starts the other when it ends if open
 * changed meanwhile.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UISlideoutToggle : MonoBehaviour
{
	/// <summary>
	/// Группа (плюс состояние), собирающаяся из объектов в списке
	/// </summary>
	public GameObject[] slideoutObjects;
	
	public AnimationClip outAnimation;
	public AnimationClip inAnimation;
	
	public UISprite Background;
	
	public string closedSpriteName;
	public string closedPressedSpriteName;
	public string openSpriteName;
	public string openPressedSpriteName;
	
	public float distanceBetweenObjects = 200f;
	
	public bool closeOtherSlidoutGroups = true;

	public bool toggled;

	public float timeBetweenItems = 0.1f;
	
	/// <summary>
	/// open is the requested state flipped by presses; isOpened records whether the last finished
	/// animation opened the group.
	/// </summary>
	private bool open;
	
	private bool isOpened;
	private bool animating;
	
	private List<GameObject> slideoutObjectsList;
	
	private List<UISlideoutToggle> slideoutGroups = new List<UISlideoutToggle>();
	/// <summary>
	/// This map is filled once in Start, and ResetItemList reads heights from it. A duplicate entry
	/// in slideoutObjects makes Add throw.
	/// </summary>
	private Dictionary<GameObject, Vector3> objectSize = new Dictionary<GameObject, Vector3>();


    public event ToggleChangeHandler Toggle;

	void Start ()
	{
		foreach (GameObject go in slideoutObjects)
		{
			objectSize.Add(go, go.GetComponentInChildren<UISprite>().transform.localScale);
		}
	
		if (closeOtherSlidoutGroups)
		{
			// Groups are gathered only once, so any created later are not closed by this one.
			UISlideoutToggle[] allGroups = (UISlideoutToggle[])FindObjectsOfType(typeof(UISlideoutToggle));
			foreach (UISlideoutToggle g in allGroups)
			{
				if (g != this)
					slideoutGroups.Add(g);
			}
		}

		ResetItemList();
	}
	
	void OnPress (bool isPressed)
	{
		if(isPressed)
		{
			open = !open;

            // Вызов события Toggle
		    if (Toggle != null)
		        Toggle();

			if (open)
				StartCoroutine(OpenGroup());
			else
				StartCoroutine(CloseGroup());
			
			if (closeOtherSlidoutGroups)
			{
				foreach (UISlideoutToggle s in slideoutGroups)
				{
					s.Close();
				}
			}
			// toggled flips independently of open and only chooses the sprite.
			toggled = !toggled;
			
		}
		
		UpdateSprite(isPressed);
	}
	

    public delegate void ToggleChangeHandler();
	
	public void Close()
	{
		open = false;
		
		// If the group is still opening, OpenGroup sees open is false when it ends and then
		// closes.
		if (isOpened)
			StartCoroutine(CloseGroup());
		
		toggled = false;
		
		UpdateSprite(false);
	}
	
	IEnumerator OpenGroup()
	{
		// Refreshing also repositions and deactivates every item before the opening run.
		RefreshItemList();
		
		if (!animating)
		{
			
			animating = true;
			
			foreach (GameObject go in slideoutObjectsList)
			{
					StartCoroutine(OpenItem(go));
					yield return new WaitForSeconds(timeBetweenItems);
			}

			// The last item's start already waited timeBetweenItems, so only the rest of its
			// animation remains.
			yield return new WaitForSeconds(outAnimation.length - timeBetweenItems);

			isOpened = true;
			animating = false;
			
			if (!open)
				StartCoroutine(CloseGroup());
		}
	}
	
	IEnumerator CloseGroup()
	{
		if (!animating)
		{
			animating = true;
			// Items close in reverse order, topmost first.
			for (int i = slideoutObjectsList.Count - 1; i >= 0; i--)
			{
					StartCoroutine(CloseItem(slideoutObjectsList[i]));
					yield return new WaitForSeconds(timeBetweenItems);
			}
			
			yield return new WaitForSeconds(inAnimation.length - timeBetweenItems);
			
			isOpened = false;
			animating = false;
			
			if (open)
				StartCoroutine(OpenGroup());
		}
	}
	
	IEnumerator OpenItem(GameObject go)
	{
		go.SetRecursivelyActive(true);
		
		if (go.animation == null)
		{
			go.AddComponent<Animation>();
		}
		
		yield return StartCoroutine(go.animation.PlayRoutine(outAnimation));
		
		// The collider turns on only after the slide-out finishes, so items cannot be clicked
		// mid-motion.
		ActivateCollider(go, true);
	}
	
	IEnumerator CloseItem(GameObject go)
	{
		ActivateCollider(go, false);
		
		if (go.animation == null)
		{
			go.AddComponent<Animation>();
		}
		
		yield return StartCoroutine(go.animation.PlayRoutine(inAnimation)); 
		
		go.SetRecursivelyActive(false);
	}

    private static void ActivateCollider(GameObject go, bool active)
    {
        Collider col = go.GetComponentInChildren<Collider>();
        if (col != null)
        {
            col.enabled = active;
        }
    }

    private void UpdateSprite(bool isPressed)
	{
		if (isPressed)
			Background.spriteName = (toggled) ? openPressedSpriteName : closedPressedSpriteName;
		else
			Background.spriteName = (toggled) ? openSpriteName : closedSpriteName;
	}
	
	private void RefreshItemList()
	{
				ResetItemList();
	}
	
	public void ResetItemList()
	{
		slideoutObjectsList = new List<GameObject>();
		foreach (GameObject go in slideoutObjects)
		{
			if (go != null)
				slideoutObjectsList.Add(go);
		}
		
		// Stacking starts at half the button sprite's height. With height 100, items 80 high and a
		// spacing of 200, the first centre is at 290 and the second at 570.
		float objectPosition = 0.5f * GetComponentInChildren<UISprite>().transform.localScale.y; //Getting height of background sprite
		
		for (int i = 0; i < slideoutObjectsList.Count; i++)
		{
            GameObject current = slideoutObjectsList[i];
            float height = objectSize[current].y;
			
			objectPosition += 0.5f * height + distanceBetweenObjects;
			
			//Positioning
			current.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + objectPosition, current.transform.localPosition.z);
			
			objectPosition += 0.5f * height;
			
			//Deactivating
            ActivateCollider(current, false);
            current.SetRecursivelyActive(false);
		}
	}
}
