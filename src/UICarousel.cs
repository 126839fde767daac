/*
 * Runs a horizontal snapping carousel: items passed to SetItems are laid out SnapSize apart along
 * x, and the whole object shifts by a scroll offset that drags change and coroutines animate.
 * currentPosition is the raw offset, 0 for the first item and -SnapSize more for each later one.
 * Each Update passes it through clampCurve, moves the transform by the result and rescales items
 * by their distance from the centre. OnDrag feeds Drag, releasing a press starts snapToPosition,
 * and SetSelectedIndex either jumps or starts animateToItem. Update also raises SelectionChanged
 * for one frame and stores the index in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UICarousel : MonoBehaviour
{
    #region Private Variables
    /// <summary>
    /// Index of the centred item, or -1 once a drag has gone past the click thresholds.
    /// </summary>
    private int selectedIndex;
    private int previousSelectedIndex;
    /// <summary>
    /// True only during the Update in which selectedIndex differs from its value on the previous
    /// Update.
    /// </summary>
    private bool selectionChanged;

    private List<GameObject> itemGOs;

    //scroll helper variables
    private float carouselLength;

    private bool dragging;
    private Vector2 dragDistance;
    private float previousDelta;

    private float currentPosition;
    /// <summary>
    /// currentPosition after clampCurve; this value drives the transform, the item scales and
    /// normalizedPosition.
    /// </summary>
    private float clampedCurrentPosition = 0f;
    private Vector3 originalPosition;
    private bool animating = false;

    //animation curves
    private AnimationCurve easeInOut;
    private AnimationCurve easeOut;
    private AnimationCurve clampCurve;
    private AnimationCurve scaleCurve;
    #endregion

    #region Public Variables
    public float SnapSize = 500f;
    public float EndingLenght = 1000f;

    public float MinScale = 0.5f;
    public float MaxScale = 1f;

    public float DragClickTresholdH = 40f;
    public float DragClickTresholdV = 80f;
	
    private bool interactive = true;
	public bool Interactive 
	{
		get 
		{
			return interactive;
		}
		set 
		{
			interactive = value;
		}
	}
	
	private int numberOfSnaps = 5; 
	
	/// <summary>
	/// Stays true while the current drag is within both thresholds; a false value ends
	/// animateToItem's loop early.
	/// </summary>
	private bool dragClick = true;
	
	public int SelectedIndex
	{
		get
		{
			return selectedIndex;
		}
		set
		{
			 SetSelectedIndex(value, false);
		}
	}
	public bool SelectionChanged {get {return selectionChanged;}}
	
	
	public float normalizedPosition
	{
		get
		{
			// Maps the clamped range, from EndingLenght down to -carouselLength-EndingLenght, onto
			// 0 to 1. With 5 items, SnapSize 500 and EndingLenght 1000, the first item at 0 gives
			// 1000/4000 = 0.25.
			return Mathf.Abs( (clampedCurrentPosition - EndingLenght) / (2*EndingLenght + carouselLength));
		}
	}
    #endregion

    #region Unity
    void Awake()
    {
        //Set up positions and curves
        originalPosition = transform.localPosition;

        easeInOut = AnimationCurve.EaseInOut(0, 0, 1, 1);

        // Distance from centre maps to scale: MaxScale at 0 falls to MinScale at SnapSize, and the
        // curve's clamping holds MinScale beyond that.
        scaleCurve = new AnimationCurve(new Keyframe(0f, MaxScale, 0f, 0f), new Keyframe(SnapSize, MinScale, 0f, 0f));

        // The start tangent of 2 and flat end make snapping begin fast and slow into place.
        easeOut = new AnimationCurve(new Keyframe(0, 0, 0, 2), new Keyframe(1, 1, 0, 0));
    }

    void Update()
    {
        //clamp carousel
        clampedCurrentPosition = ClampPosition();
        transform.localPosition = new Vector3(originalPosition.x + clampedCurrentPosition, originalPosition.y, originalPosition.z);

        if (itemGOs != null)
        {
            setItemScale();
        }

        
        //selection management
        selectionChanged = (previousSelectedIndex != selectedIndex) ? true : false;
        previousSelectedIndex = selectedIndex;

        if (selectionChanged)
        {
            // The key also receives -1 when a drag clears the selection.
            PlayerPrefs.SetInt("selectedlevel", selectedIndex);

            //wtf hacky hack
            if (selectedIndex > -1)
                UICamera.selectedObject = itemGOs[selectedIndex].transform.GetChild(0).gameObject;
        }
    }

    void OnDrag(Vector2 delta)
    {
        Drag(delta);
    }

    void OnPress (bool isPressed)
	{
		if (!isPressed)
			Release();
	}
    #endregion

    #region GameObject Management

    public void SetItems(List<GameObject> goList)
    {
        // The previous items are destroyed before the new list is held by reference.
        deleteItems();
        
        itemGOs = goList;

        for (int i = 0; i < goList.Count; i++)
        {
            itemGOs[i].transform.parent = this.transform;
            itemGOs[i].transform.localScale = Vector3.one;
            itemGOs[i].transform.localPosition = new Vector3(i * SnapSize, 0, 0);
        }

        numberOfSnaps = goList.Count;
        // This is the span from the first to the last item; 5 items at SnapSize 500 give 2000.
        carouselLength = SnapSize * (numberOfSnaps-1);


        // Between 0 and -carouselLength the keys have slope 1, so the position passes through
        // unchanged. Outside that range, raw overshoot of up to 3×EndingLenght is squeezed into
        // EndingLenght, flattening at the ends; with EndingLenght 1000, a raw 3000 shows as 1000.
        clampCurve = new AnimationCurve(new Keyframe(EndingLenght * 3, EndingLenght, 0f, 0f),
                                        new Keyframe(0f, 0, 1, 1),
                                        new Keyframe(-carouselLength, -carouselLength, 1, 1),
                                        new Keyframe(-carouselLength - EndingLenght * 3, -carouselLength - EndingLenght, 0f, 0f)
                                        );
    }

    private void deleteItems()
    {
        if (itemGOs != null)
        {
            for (int i = 0; i < itemGOs.Count; i++)
            {
                GameObject.Destroy(itemGOs[i]);
            }
        }

        itemGOs = null;
    }

    #endregion

	public float SetSelectedIndex (int index, bool animated)
	{
		// Asking for the current index does nothing and reports no animation time.
		if(selectedIndex == index)
			return 0f;
		
		// An index of -1 is treated as the first item.
		index = (index == -1) ? 0 : index;
		
		if (animated)
		{
			// Time grows with the distance jumped: moving from item 0 to item 3 takes 0.2 + 0.3 =
			// 0.5 s, which is returned so callers can wait for it.
			float length = 0.2f + Mathf.Abs(index - selectedIndex)*0.1f;
			
			StartCoroutine(animateToItem(index, length));
			
			
			return length;
		}
		
		// Clamping and rescaling for the jump happen on the next Update.
		currentPosition = index * (-SnapSize);
		selectedIndex = index;
		return 0f;
	}
	
	public void Release ()
	{
		if(interactive)
		{
			dragging = false;
            StartCoroutine(snapToPosition());
            
			dragDistance = Vector2.zero;
			dragClick = true;
		}
	}
	
	public void Drag(Vector2 delta)
	{
		if(Interactive)
		{
			dragging = true;
            
			// Screen-pixel deltas are scaled into game units by CameraAdjusterNGUI.GameHeight over
			// the screen height.
			delta *= CameraAdjusterNGUI.GameHeight/Screen.height;
			
			currentPosition += delta.x;
			previousDelta = delta.x;
			dragDistance += delta;
			
			// The thresholds apply to the whole drag since the last release, not to single frames.
			if (Mathf.Abs(dragDistance.x) < DragClickTresholdH && Mathf.Abs(dragDistance.y) < DragClickTresholdV)
			{
				dragClick = true;
			}
			else
			{
				dragClick = false;
				selectedIndex = -1;
			}
			
		}
	}
	
	#region Movement Coroutines
	private IEnumerator snapToPosition()
	{
		if(!dragging && !animating)
		{
			float time = 0f;
			// Speed is the last frame's drag delta divided by the current frame time, in units per
			// second.
			float speed = Mathf.Abs(previousDelta/Time.deltaTime);
			float originalPosition = currentPosition;
			float snapPosition;
			
			// A slow release rounds to the nearest item, while a fast one goes to the next snap in
			// the flick's direction. At -1200 with SnapSize 500, a slow release gives -1000, a
			// fast positive flick ceil(-2.4) gives -1000, and a fast negative flick gives -1500.
			if(speed < 500f)
			{
				snapPosition = Mathf.RoundToInt(currentPosition/SnapSize)*SnapSize;
			}
			else
			{
				int direction;
				if (previousDelta > 0f) 
				{
					snapPosition = Mathf.CeilToInt(currentPosition/SnapSize)*SnapSize;
					direction = 1;
				}
				else
				{
					snapPosition = Mathf.FloorToInt(currentPosition/SnapSize)*SnapSize;
					direction = -1;
				}
				// The longest flicks are checked first, in either direction.
				if (Mathf.Abs(dragDistance.x) > 2.5f*SnapSize)
				{
					snapPosition += SnapSize * direction*5;
				}
				else if (Mathf.Abs(dragDistance.x) > 2*SnapSize)
				{
					snapPosition += SnapSize * direction*4;
				}
				else if (Mathf.Abs(dragDistance.x) > 1.5f*SnapSize)
				{
					snapPosition += SnapSize * direction*3;
				}
				else if (Mathf.Abs(dragDistance.x) > 1*SnapSize)
				{
					// A drag of one to 1.5 snaps adds a single extra step; a drag of up to one
					// snap adds none.
					snapPosition += SnapSize * direction;
				}
			}

			// Clamping keeps the target on a real item; -1500 over SnapSize 500 then selects index
			// 3.
			snapPosition = Mathf.Clamp(snapPosition, -carouselLength, 0f);
			
			selectedIndex = Mathf.Abs(Mathf.RoundToInt(snapPosition/SnapSize));
			
			// Each snap width travelled takes 0.3 s, with a minimum of 0.2 s.
			float length = Mathf.Abs(snapPosition - originalPosition)/SnapSize*0.3f;
			length = (length < 0.2f)? 0.2f : length;
			// A new drag or animateToItem ends the loop, and the snap position is still assigned
			// afterwards.
			while (time < length && !dragging && !animating)
			{
				currentPosition = Mathf.Lerp(originalPosition, snapPosition, easeOut.Evaluate(time/length));
				
				time += Time.deltaTime;
				yield return new WaitForEndOfFrame();
			}
			currentPosition = snapPosition;
		}
	}
	
	private IEnumerator animateToItem(int itemIndex, float length)
	{
		// While this flag is set, snapToPosition neither starts nor continues.
		animating = true;
		
		float time = 0f;
		float originalPosition = currentPosition;
		float snapPosition = itemIndex*(-SnapSize);
		
		selectedIndex = itemIndex;
		
		// If a drag passes the thresholds, the loop stops and the position jumps straight to the
		// target.
		while (time < length && dragClick)
		{
			currentPosition = Mathf.Lerp(originalPosition, snapPosition, easeInOut.Evaluate(time/length));
			
			time += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		currentPosition = snapPosition;
		animating = false;
	}
	#endregion
	
	private void setItemScale()
	{
		foreach (GameObject item in itemGOs)
		{
			//distance(x - (-x)) between item and center = item position + transform position
			//      |---|
			//    -x   0   +x
			
			
			float scale = scaleCurve.Evaluate(Mathf.Abs(-clampedCurrentPosition - item.transform.localPosition.x));
			
			item.transform.localScale = Vector3.one * scale;
		}
	}
	
	private float ClampPosition()
	{
		if (clampCurve != null)
		{
			return clampCurve.Evaluate(currentPosition);
		}
		// Until SetItems builds the curve, the carousel stays at its original position.
		return 0f;
	}
	
	#region Access Methods
	public GameObject SelectedObject()
	{
		// selectedIndex must be a valid item index here.
		return itemGOs[selectedIndex];
	}
	
	public GameObject LeftOfSelectedObject()
	{
		int leftIndex = selectedIndex - 1;
		// At either edge the clamp returns the edge item itself; at index 0 this gives item 0.
		leftIndex = Mathf.Clamp(leftIndex, 0, itemGOs.Count -1);
		return itemGOs[leftIndex];
	}
	
	public GameObject RightOfSelectedObject()
	{
		int rightIndex = selectedIndex + 1;
		rightIndex = Mathf.Clamp(rightIndex, 0, itemGOs.Count -1);
		return itemGOs[rightIndex];
	}
	#endregion
	
	private void OnSelect(bool b)
	{
		// When the carousel gains focus, the focus passes to the first child of the selected item.
		if (b)
		UICamera.selectedObject = itemGOs[selectedIndex].gameObject.transform.GetChild(0).gameObject;
	}
}
