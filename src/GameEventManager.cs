/*
 * Relays drain-cannon and Momo-hit notifications as a singleton hub: callers invoke a Trigger
 * method and every subscriber of the matching event runs.
 */
using UnityEngine;

public class GameEventManager : SingletonMonoBehaviour<GameEventManager>
{
    public delegate void OnEnterDrainCannon(Rigidbody ballRigidBody);

    public delegate void OnExitDrainCannon(Rigidbody ballRigidBody);

    public delegate void OnMomoHit();

    public event OnEnterDrainCannon EnterDrainCannonEvent;
    public event OnExitDrainCannon ExitDrainCannonEvent;
    public event OnMomoHit MomoHitEvent;

    /// <summary>
    /// The rigidbody is handed to each subscriber unchanged, and nothing happens when no handler is
    /// subscribed.
    /// </summary>
    public void TriggerEnterDrainCannon(Rigidbody rb)
    {
        if (this.EnterDrainCannonEvent != null)
        {
            this.EnterDrainCannonEvent(rb);
        }
    }

    public void TriggerExitDrainCannon(Rigidbody rb)
    {
        if (this.ExitDrainCannonEvent != null)
        {
            this.ExitDrainCannonEvent(rb);
        }
    }

    /// <summary>
    /// Like the other triggers, this is skipped when there are no subscribers.
    /// </summary>
    public void TriggerMomoHit()
    {
        if (this.MomoHitEvent != null)
        {
            this.MomoHitEvent();
        }
    }
}
