/*
 * Names pause, back, plunger and quit input events, with plunger also held.
 */
using UnityEngine;

public enum InputType {
    PauseDown,
    PauseUp,
    BackButtonDown,
    BackButtonUp,
    PlungerDown,
    PlungerUp,
    Plunger,
    QuitDown,
    QuitUp
}
