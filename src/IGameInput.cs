/*
 * Base class for platform input: subclasses fill per-frame state in UpdateInput and answer the
 * abstract queries, while the public flipper, center-touch and float-axis properties refresh that
 * state at most once per frame before reading it. The plunger, pause, back and quit queries go
 * through GetInputFromType without that refresh. Subclasses keep a vertical-axis value in
 * currentVertical to detect plunger edges, and the tap-to-fly choice is persisted in PlayerPrefs
 * under UseTiltControl.
 */
using UnityEngine;

public abstract class IGameInput
{
    private const bool TiltControlIsDefault = true;

    /// <summary>
    /// Shared by subclasses: the float-axis target for a one-sided press, and the SmoothDamp time
    /// in seconds used to reach it.
    /// </summary>
    protected const float tiltPressAxisStrength = 0.92f;
    protected const float tiltPressDampTime = 0.32f;

    public bool supportsTiltControl = false;
    protected float currentVertical;
    /// <summary>
    /// Frame number of the last UpdateInput run; it starts at 0, so the first read in any later
    /// frame triggers an update.
    /// </summary>
    private int lastFrameUpdated = 0;

    public IGameInput()
    {
        // If needed, store the default value for the player.
        PlayerPrefsX.SetBool("UseTiltControl", PlayerPrefsX.GetBool("UseTiltControl", TiltControlIsDefault));
        // The line above writes the stored value back, or true if none was saved, so the key
        // always exists; tapToFly starts from that value.
        tapToFly = PlayerPrefsX.GetBool("UseTiltControl");
    }

    // MUST be called at the start of every virtual function below.
    // No, seriously! If you don't, you'll create a subtle bug :(
    private void UpdateIfNecessary ()
    {
        // Example: if FlipperLeft and FlipperRight are both read in frame 100, the first read runs
        // UpdateInput and stores 100, and the second sees 100 < 100 fail and reuses the state.
        // While GameManager reports not playing, no update runs and the last state is kept.
        if (lastFrameUpdated < Time.frameCount && SingletonMonoBehaviour<GameManager>.Instance.IsPlaying) {
            UpdateInput ();
            lastFrameUpdated = Time.frameCount;
        }
    }

    protected abstract void UpdateInput ();


    // OVERRIDES for private functions
    protected abstract bool flipperLeftDown();
    protected abstract bool flipperLeft();
    protected abstract bool flipperLeftUp();

    protected abstract bool flipperRightDown();
    protected abstract bool flipperRight();
    protected abstract bool flipperRightUp();
    protected abstract bool activateFloatDown();

    protected abstract bool touchedCenterScreen();
    protected abstract bool PauseDown();
    protected abstract bool PauseUp();
    protected abstract bool PlungerDown();
    protected abstract bool PlungerUp();
    protected abstract bool Plunger();
    protected abstract bool BackButtonDown();
    protected abstract bool BackButtonUp();
    protected abstract bool QuitDown();
    protected abstract bool QuitUp();
    protected abstract Vector3 floatAxis ();


    // PUBLIC functions meant for test calls
    public bool FlipperLeftDown { get { UpdateIfNecessary (); return flipperLeftDown(); } }
    public bool FlipperLeft { get { UpdateIfNecessary (); return flipperLeft(); } }
    public bool FlipperLeftUp { get { UpdateIfNecessary (); return flipperLeftUp(); } }

    public bool FlipperRightDown { get { UpdateIfNecessary (); return flipperRightDown(); } }
    public bool FlipperRight { get { UpdateIfNecessary (); return flipperRight(); } }
    public bool FlipperRightUp { get { UpdateIfNecessary (); return flipperRightUp(); } }

    public bool ActivateFloat { get { return activateFloatDown(); } }

    public bool TouchedCenterOfScreen { get { UpdateIfNecessary(); return touchedCenterScreen(); } }

    private bool tapToFly = false;
    public bool TapToFly { 
        get { return tapToFly; } 
        set {
            // The choice is saved to PlayerPrefs before the field changes, so it survives
            // restarts.
            PlayerPrefsX.SetBool("UseTiltControl", value);
            tapToFly = value;
        }
    }

    public bool GetInputFromType(InputType inputType)
    {
        // Any InputType without a case here returns false.
        switch(inputType)
        {
            case InputType.PauseUp:
                return PauseUp();
            case InputType.PauseDown:
                return PauseDown();
            case InputType.BackButtonDown:
                return BackButtonDown();
            case InputType.BackButtonUp:
                return BackButtonUp();
            case InputType.PlungerDown:
                return PlungerDown();
            case InputType.PlungerUp:
                return PlungerUp();
            case InputType.Plunger:
                return Plunger();
            case InputType.QuitDown:
                return QuitDown();
            case InputType.QuitUp:
                return QuitUp();
            default:
                return false;
        }
    }

    public Vector3 FloatAxis { get { UpdateIfNecessary (); return floatAxis(); } }
    public abstract void ResetFloatAxis();
    public abstract void SetFloatAxisLeft();
    public abstract void SetFloatAxisRight();
    public abstract void UpdateAxis();
}
