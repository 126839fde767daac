using UnityEngine;
using System.Collections;

/// <summary>
/// Launch slider; turns drag or key input into OutputValue in 0..1 and moves the handle and fill to
/// match.
/// </summary>
public class PlungerSlider : MonoBehaviour {

    public float OutputValue;

    public float Lenght = 400;

    public float SlideSpeed = 1f;

    public AnimationCurve SlideBackCurve = null;
	
    public UITiledSprite fill;
    /// <summary>
    /// Fill height when OutputValue is 1.
    /// </summary>
    private int fillHeight = 594;

    /// <summary>
    /// Drag distance per second while the plunger key is held.
    /// </summary>
    private float keySpeed = 200;
	
    private bool xAxis;
    private bool positiveDirection;
	
    private float startValue;
    private float endValue;
	
    private Vector2 dragDistance;

    Plunger plunger;

    // Use this for initialization
    void Start () {
        // The handle's start position is the top of its travel; the bottom is Lenght below it.
        startValue = transform.localPosition.y - Lenght;
        endValue = transform.localPosition.y;

        plunger = FindObjectOfType(typeof(Plunger)) as Plunger;
    }
	
    // Update is called once per frame
    void Update () {

        
        // Press and release are checked before hold, so a frame with both runs only OnPress.
        if(GameInput.Instance.GetInputFromType(InputType.PlungerDown))
        {
            OnPress(true);
        }
        else if(GameInput.Instance.GetInputFromType(InputType.PlungerUp))
        {
            OnPress(false);
        }
        else if(GameInput.Instance.GetInputFromType(InputType.Plunger))
        {
            OnDrag(new Vector2(0, keySpeed * -Time.deltaTime));
        }

        // Runs every frame, so the handle follows OutputValue even while slideBack sets it.
        updateSliderPosition();

    }
	
    private void OnPress(bool isPressed)
    {
        // Drag starts at the handle's current position, so grabbing again does not jump it. A
        // slide-back still running stops, so only the new drag or let-go moves the handle.
        StopAllCoroutines();
        dragDistance = transform.localPosition;
        // Save the distance on release so the handle is 
        // not repositioned when grabbed again


        // Slider is released here
        if(!isPressed)
        {
            StartCoroutine(slideBack());
            // Released on every let-go, whatever the pull.
            plunger.Release();
        }
    }
	
    private void OnDrag(Vector2 delta)
    {
        // Turns screen pixels into a 1536 high reference space. On a 768 high screen one pixel
        // moves 2 units.
        dragDistance += delta * (1536f / Screen.height);
		
        // Clamp keeps OutputValue in 0..1 however far the drag goes.
        float pos = Mathf.Clamp(xAxis ? dragDistance.x : dragDistance.y, startValue, endValue);
        // With Lenght 400, a position 100 above startValue gives 0.25.
        OutputValue = (pos - startValue) / Lenght;
        // positiveDirection is never set here, so it stays false and pulling down raises
        // OutputValue.
        OutputValue = positiveDirection ? OutputValue : 1 - OutputValue;
    }
	
    private void updateSliderPosition()
    {
        // Inverse of OnDrag: turns OutputValue back into a local position.
        float pos = startValue + (positiveDirection ? OutputValue : 1 - OutputValue) * Lenght;
        if(xAxis)
        {
            transform.localPosition = new Vector3(pos,transform.localPosition.y, transform.localPosition.z);
        }
        else
        {
            transform.localPosition = new Vector3(transform.localPosition.x, pos, transform.localPosition.z);
        }
		
		
        Vector3 scale = fill.transform.localScale;
        // Fill grows with the pull: at 0.5 it is 297 high.
        scale.y = OutputValue * fillHeight;
        fill.transform.localScale = scale;
    }

    IEnumerator slideBack()
    {
        // Timer starts at 1 minus the pull, so a full pull runs the whole curve and a small pull
        // only its tail.
        float timer = 1 - OutputValue;

        while( timer < 1 ) 
        {
            timer += Time.deltaTime * SlideSpeed;

            // The curve sets OutputValue while it moves back.
            OutputValue = SlideBackCurve.Evaluate( timer );

            yield return new WaitForEndOfFrame();
        }

        // Forces rest at zero whatever the curve's last value.
        OutputValue = 0;
    }

}
