/*
 * Runs a multi-state sprite button in which toggleValue indexes ButtonSprites for pressed and
 * unpressed names; clicks cycle the value and presses swap the sprite.
 */
using System;
using UnityEngine;

[Serializable]
public class ButtonSprite
{
    public string PressedName;
    public string UnpressedName;
}

public class UIToggle : MonoBehaviour
{
    public UISprite Target;
    public ButtonSprite[] ButtonSprites;
    public int toggleValue;

    public bool toggleBool
    {
        get
        {
            // Any state above 0 counts as true.
            return toggleValue > 0;
        }
        set
        {
            toggleValue = Convert.ToInt32(value);
        }
    }

    void OnEnable()
    {
        updateSprite(false);
    }

    void OnPress(bool isPressed)
    {
        updateSprite(isPressed);
    }

    public bool ToggleBoolClick()
    {
        return ToggleIntClick() > 0;
    }

    public virtual int ToggleIntClick()
    {
        // The value wraps to 0 after the last state, so two sprites alternate between 0 and 1.
        toggleValue = (toggleValue + 1) % ButtonSprites.Length;
        return toggleValue;
    }

    private void updateSprite(bool isPressed)
    {
        if (isPressed)
            Target.spriteName = ButtonSprites[toggleValue].PressedName;
        else
            Target.spriteName = ButtonSprites[toggleValue].UnpressedName;
    }

    public void LoadState(bool pressed)
    {
        // The state becomes 0 or 1, and the pressed sprite shows when true.
        toggleValue = Convert.ToInt32(pressed);
        updateSprite(pressed);
    }
}
