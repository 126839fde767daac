using System;
using UnityEngine;

/// <summary>
/// Touch input: the left quarter of the screen is the left flipper, the right quarter the right
/// flipper, and the middle half counts as a centre touch.
/// </summary>
public class MobileGameInput : IGameInput
{
    // flipper state variables
    private bool _flipperLeftDown = false;
    private bool _flipperLeft = false;
    private bool _flipperLeftUp = false;

    private bool _flipperRightDown = false;
    private bool _flipperRight = false;
    private bool _flipperRightUp = false;

    private bool _touchedCenterScreen = false;
    private Vector3 _floatAxis = Vector3.zero;
    private Vector3 SmoothDampCurrentVelocity = Vector3.zero;

	// store the orientation so we don't kill the GC by calling
	// Input.deviceOrientation every frame
	private DeviceOrientation orientation = DeviceOrientation.LandscapeRight;

    private KeyCode JoystickLeftFlipperKeycode = KeyCode.Joystick1Button4;
    private KeyCode JoystickRightFlipperKeycode = KeyCode.Joystick1Button5;
    private KeyCode JoystickPauseKeycode = KeyCode.Joystick1Button7;

    // Update is called once per frame
    protected override void UpdateInput()
    {
        // if any of the flippers were let go last frame, they
        // are Up and no longer Down
        if (_flipperLeftDown)
        {
            // Down and Up are one-frame edges, so they are cleared at the start of each update
            // before new touches are read.
            _flipperLeftDown = false;
        }

        if (_flipperLeftUp)
        {
            _flipperLeftUp = false;
        }

        if (_flipperRightDown)
        {
            _flipperRightDown = false;
        }

        if (_flipperRightUp)
        {
            _flipperRightUp = false;
        }



        // temporary flipper state variables
        bool goingLeft = false;
        bool goingRight = false;

        _touchedCenterScreen = false; // set this to false as soon as we update input

        // for each touch...
        for (int i = 0; i < Input.touchCount; i++)
        {
            // get the touch
            Touch t = Input.GetTouch(i);

            // if the touch crosses the center
            if ((t.position.x > (Screen.width * 0.25f)) && (t.position.x < (Screen.width * 0.75f)))
            {
                // touch center screen
                _touchedCenterScreen = true;
            }

            // if the touch is in the left quarter...
            if (t.position.x < (Screen.width * 0.25f))
            {
                // this is a left flip!
                goingLeft = true;

                // if the Left Flipper is not already pressed, this is a Down
                if (!_flipperLeftDown && !_flipperLeft)
                {
                    // Only the first frame of a hold is a Down; later frames with the flipper
                    // already held leave it false.
                    _flipperLeftDown = true;
                }

                // this is definitely an Active left flipper
                _flipperLeft = true;
            }

            // if the touch is in the right quarter...
            else if (t.position.x > (Screen.width * 0.75f))
            {
                goingRight = true;

                // if the Right Flipper is not already pressed, this is a Down
                if (!_flipperRightDown && !_flipperRight)
                {
                    _flipperRightDown = true;
                }

                // this is definitely an Active right flipper
                _flipperRight = true;
            }
        }

        // if not going left and the left flipper was previously pressed...
        if (!goingLeft && _flipperLeft)
        {
            // release the left flipper
            _flipperLeft = false;
            _flipperLeftUp = true;
        }

        // if its not going right and the right flipper was previously pressed...
        if (!goingRight && _flipperRight)
        {
            // release the right flipper
            _flipperRight = false;
            _flipperRightUp = true;
        }

        // Tilt is used only when the device supports it and tap-to-fly is off; otherwise holding
        // one side steers the float.
        if (!TapToFly && supportsTiltControl)
        { 
            TiltFloatControls();
        }
        else
        {
            PressFloatControls(goingLeft, goingRight);
        }
    }

    private void PressFloatControls (bool goLeft, bool goRight)
    {
        Vector3 targetFloatAxis = Vector3.zero;

        // Both sides held, or neither, moves the axis back toward zero.
        if (goLeft && !goRight)
            targetFloatAxis.x = -tiltPressAxisStrength;
        else if (goRight && !goLeft)
            targetFloatAxis.x = tiltPressAxisStrength;
        else
            targetFloatAxis.x = 0;

        // Eases toward the target over about 0.32 s instead of jumping, using the frame delta
        // time.
        _floatAxis = Vector3.SmoothDamp (_floatAxis, targetFloatAxis, ref SmoothDampCurrentVelocity, tiltPressDampTime);
    }

    private void TiltFloatControls ()
    {
        Vector3 acceleration = Input.acceleration;
        // Horizontal tilt is scaled by 1.5, so 0.5 of tilt gives 0.75 and anything from about 0.67
        // upward clamps to 1.
        _floatAxis.x = acceleration.x * 1.5f;
        _floatAxis.y = acceleration.y;
        _floatAxis.z = acceleration.z;

        _floatAxis.x = Mathf.Clamp (_floatAxis.x, -1, 1);
        _floatAxis.y = Mathf.Clamp (_floatAxis.y, -1, 1);
        _floatAxis.z = Mathf.Clamp (_floatAxis.z, -1, 1);
    }

    protected override bool flipperLeftDown()
    {
        // The joystick shoulder buttons work alongside touch.
        return (_flipperLeftDown || Input.GetKeyDown (JoystickLeftFlipperKeycode));
    }

    protected override bool flipperLeft()
    {
        return (_flipperLeft || Input.GetKey (JoystickLeftFlipperKeycode));
    }

    protected override bool flipperLeftUp()
    {
        return (_flipperLeftUp || Input.GetKeyUp (JoystickLeftFlipperKeycode));
    }

    protected override bool flipperRightDown()
    {
        return (_flipperRightDown || Input.GetKeyDown (JoystickRightFlipperKeycode));
    }

    protected override bool flipperRight()
    {
        return (_flipperRight || Input.GetKey (JoystickRightFlipperKeycode));
    }

    protected override bool flipperRightUp()
    {
        return (_flipperRightUp || Input.GetKeyUp (JoystickRightFlipperKeycode));
    }

    protected override bool BackButtonDown()
    {
        return (Input.GetKeyDown(KeyCode.Escape));
    }

    protected override bool BackButtonUp()
    {
        return (Input.GetKeyUp(KeyCode.Escape));
    }

    protected override bool PlungerDown()
    {
        float v = Input.GetAxis ("Vertical");
        // A Down is the frame the stick first goes negative, measured against the value UpdateAxis
        // stored, so the edge holds only if UpdateAxis runs after this check.
        return Input.GetKeyDown (KeyCode.DownArrow) || (currentVertical >= 0f && v < 0f);
    }

    protected override bool PlungerUp()
    {
        float v = Input.GetAxis ("Vertical");
        // Mirror of PlungerDown: the frame the stick returns to zero or above.
        return Input.GetKeyUp (KeyCode.DownArrow) ||  (currentVertical < 0f && v >= 0f);
    }

    protected override bool Plunger()
    {
        float v = Input.GetAxis ("Vertical");
        return Input.GetKey (KeyCode.DownArrow) || (v < 0f);
    }

    protected override bool PauseDown()
    {
        // Escape drives pause, back and quit alike, so one key press can satisfy all three.
        return Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown (JoystickPauseKeycode);
    }

    protected override bool PauseUp()
    {
        return Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp (JoystickPauseKeycode);
    }

    protected override bool QuitDown()
    {
        return Input.GetKeyDown(KeyCode.Escape);
    }

    protected override bool QuitUp()
    {
        return Input.GetKeyUp(KeyCode.Escape);
    }

    protected override bool activateFloatDown()
    {
        // Holding both flipper zones at once triggers the float.
        return _flipperLeft && _flipperRight;
    }

    protected override Vector3 floatAxis()
    {
        return _floatAxis;
    }

    public override void ResetFloatAxis ()
    {
        _floatAxis.x = 0;
    }

    public override void SetFloatAxisLeft ()
    {
        // Unlike touch-driven values, these set the axis to full deflection with no smoothing; the
        // next smoothed update eases from here.
        _floatAxis.x = -1;
    }

    public override void SetFloatAxisRight ()
    {
        _floatAxis.x = 1;
    }

    protected override bool touchedCenterScreen()
    {
        return _touchedCenterScreen;
    }

    public override void UpdateAxis()
    {
        currentVertical = Input.GetAxis ("Vertical");
    }
}
