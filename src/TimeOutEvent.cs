/*
 * Parameterless delegate for handlers run when a timeout fires.
 */
using UnityEngine;

public delegate void TimeOutEventHandler();
