/*
 * Delegate types for target, trigger and wave trigger events carrying EventArgs.
 */
using UnityEngine;

public delegate void TargetEvent(System.EventArgs args);

public delegate void TriggerEvent(GameTrigger trigger, System.EventArgs args);

public delegate void WaveTriggerEvent(System.EventArgs args);
