/*
 * Keyboard, mouse and joystick input. UpdateInput only eases the float axis toward a target chosen
 * from the mouse or the arrow and shoulder buttons. The flipper queries read Unity Input directly,
 * treating a left-button mouse press on the left or right half of the screen as that flipper
 * before falling back to the arrow keys and joystick buttons 4 and 5. Plunger queries compare the
 * live Vertical axis with the value UpdateAxis stored, so UpdateAxis must run for those edges to
 * be found.
 */
using UnityEngine;

public class PcInput : IGameInput
{
    private Vector3 _floatAxis = Vector3.zero;
    private Vector3 _targetFloatAxis = Vector3.zero;
    private Vector3 SmoothDampCurrentVelocity = Vector3.zero;

    private KeyCode JoystickLeftFlipperKeycode = KeyCode.Joystick1Button4;
    private KeyCode JoystickRightFlipperKeycode = KeyCode.Joystick1Button5;
    private KeyCode JoystickPauseKeycode = KeyCode.Joystick1Button7;

    // Update is called once per frame
    protected override void UpdateInput ()
    {
        // A side counts as held if either its arrow key or the matching joystick button is down.
        bool leftHeld = Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(JoystickLeftFlipperKeycode);
        bool rightHeld = Input.GetKey(KeyCode.RightArrow) || Input.GetKey(JoystickRightFlipperKeycode);

        if(Input.GetMouseButton(0))
        {
            // Mouse position takes priority and maps the screen to -1..1 around its center: width
            // 1000 and mouse x 750 give (750 - 500) / 500 = 0.5, and x 0 gives -1.
            _targetFloatAxis.x = (Input.mousePosition.x - (Screen.width * 0.5f)) / (Screen.width * 0.5f);
        }
        else if(leftHeld && !rightHeld)
        {
            _targetFloatAxis.x = -tiltPressAxisStrength;
        }
        else if(rightHeld && !leftHeld)
        {
            _targetFloatAxis.x = tiltPressAxisStrength;
        }
        else
        {
            // Both sides or neither side held gives 0, so the axis eases back to center.
            _targetFloatAxis.x = 0;
        }

        // SmoothDamp needs SmoothDampCurrentVelocity kept between calls; with a damp time of 0.32
        // the axis moves toward the target over several frames instead of jumping.
        _floatAxis = Vector3.SmoothDamp (_floatAxis, _targetFloatAxis, ref SmoothDampCurrentVelocity, tiltPressDampTime);
    }

    protected override bool flipperLeftDown()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // A click exactly at x = width * 0.5 is on neither half and falls through to the keys.
            if (Input.mousePosition.x < Screen.width * 0.5f)
            {
                checkIfTutorialHelpIsNeeded();
                return true;
            }
        }
        return (Input.GetKeyDown (KeyCode.LeftArrow) || Input.GetKeyDown (JoystickLeftFlipperKeycode));
    }

    protected override bool flipperLeft()
    {
        if (Input.GetMouseButton(0))
        {
            if (Input.mousePosition.x < Screen.width * 0.5f)
            {
                checkIfTutorialHelpIsNeeded();
                return true;
            }
        }
        return (Input.GetKey (KeyCode.LeftArrow) || Input.GetKey (JoystickLeftFlipperKeycode));
    }

    protected override bool flipperLeftUp()
    {
        if (Input.GetMouseButtonUp(0))
        {
            if (Input.mousePosition.x < Screen.width * 0.5f)
            {
                checkIfTutorialHelpIsNeeded();
                return true;
            }
        }
        return (Input.GetKeyUp (KeyCode.LeftArrow) || Input.GetKeyUp (JoystickLeftFlipperKeycode));
    }

    protected override bool flipperRightDown()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (Input.mousePosition.x > Screen.width * 0.5f)
            {
                checkIfTutorialHelpIsNeeded();
                return true;
            }
        }
        return (Input.GetKeyDown (KeyCode.RightArrow) || Input.GetKeyDown (JoystickRightFlipperKeycode));
    }

    protected override bool flipperRight()
    {
        if (Input.GetMouseButton(0))
        {
            if (Input.mousePosition.x > Screen.width * 0.5f)
            {
                checkIfTutorialHelpIsNeeded();
                return true;
            }
        }
        return (Input.GetKey (KeyCode.RightArrow) || Input.GetKey (JoystickRightFlipperKeycode));
    }

    protected override bool flipperRightUp()
    {
        if (Input.GetMouseButtonUp(0))
        {
            if (Input.mousePosition.x > Screen.width * 0.5f)
            {
                checkIfTutorialHelpIsNeeded();
                return true;
            }
        }
        return (Input.GetKeyUp (KeyCode.RightArrow) || Input.GetKeyUp (JoystickRightFlipperKeycode));
    }

    protected override bool PauseDown()
    {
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

    protected override bool BackButtonDown()
    {
        // Besides Escape, joystick button 1 also counts as back.
        return Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Joystick1Button1);
    }

    protected override bool BackButtonUp()
    {
        return Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Joystick1Button1);
    }

    protected override bool PlungerDown()
    {
        float v = Input.GetAxis ("Vertical");
        // Edge test: with currentVertical at 0 from the last UpdateAxis call and the axis now at
        // -0.4, this reports a press; if UpdateAxis is not called, currentVertical keeps its old
        // value.
        return Input.GetKeyDown (KeyCode.DownArrow) || (currentVertical >= 0f && v < 0f);
    }

    protected override bool PlungerUp()
    {
        float v = Input.GetAxis ("Vertical");
        // Mirror of PlungerDown: a release is the axis rising from below 0 to 0 or above.
        return Input.GetKeyUp (KeyCode.DownArrow) ||  (currentVertical < 0f && v >= 0f);
    }

    protected override bool Plunger()
    {
        float v = Input.GetAxis ("Vertical");
        return Input.GetKey (KeyCode.DownArrow) || (v < 0f);
    }

    protected override bool activateFloatDown()
    {
        return Input.GetKeyDown(KeyCode.Space);
    }

    protected override Vector3 floatAxis()
    {
        return _floatAxis;
    }

    private void checkIfTutorialHelpIsNeeded()
    {
        if (!SingletonMonoBehaviour<GameManager>.Instance.IsPlaying || SingletonMonoBehaviour<PointsManager>.Instance.IsTimerPaused)
        {
            return;
        }
    }

    public override void ResetFloatAxis ()
    {
        _floatAxis.x = 0;
    }

    public override void SetFloatAxisLeft ()
    {
        // These set the current value directly; the next UpdateInput eases it from here toward its
        // target.
        _floatAxis.x = -0.3f;
    }

    public override void SetFloatAxisRight ()
    {
        _floatAxis.x = 0.3f;
    }

    protected override bool touchedCenterScreen()
    {
        // in the editor, use the 't' key as a stand in for touching
        // the screen at the center
        if (Application.isEditor)
        {
            // Editor only; GetKeyDown makes this true just for the frame in which T goes down.
            return Input.GetKeyDown(KeyCode.T);
        }
        else
        {
            return false;
        }
    }

    public override void UpdateAxis()
    {
        currentVertical = Input.GetAxis ("Vertical");
    }
}
