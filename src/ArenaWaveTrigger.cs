/*
 * PlayMaker action that turns the end of a wave reported by the ArenaWaveGenerator singleton into
 * an FSM event: Failed sends Failed, and Completed sends Endlevel on the final wave and Completed
 * otherwise. It never calls Finish, so the state is left only through those events or another
 * transition.
 */
using HutongGames.PlayMaker;
using System;
using UnityEngine;
using Action = HutongGames.PlayMaker.FsmStateAction;
using Hashtable = System.Collections.Hashtable; //To friggin add a key-value pair, you really need the full name because Hashtable is fking ambiguous.

[ActionCategory("_Paladin")]
public class ArenaWaveTrigger : FsmStateAction
{
    public override void OnEnter()
    {
        if (SingletonMonoBehaviour<ArenaWaveGenerator>.Instance)
        {
            // Both handlers are added here; each one removes only itself, and OnExit removes both
            // so a leftover handler cannot send events into a later state.
            SingletonMonoBehaviour<ArenaWaveGenerator>.Instance.Failed += Instance_Failed;
            SingletonMonoBehaviour<ArenaWaveGenerator>.Instance.Completed += Instance_Completed;
        }
    }

    void Instance_Completed(EventArgs args)
    {
        if (SingletonMonoBehaviour<ArenaWaveGenerator>.Instance)
        {
            SingletonMonoBehaviour<ArenaWaveGenerator>.Instance.Completed -= Instance_Completed;
            if (SingletonMonoBehaviour<ArenaWaveGenerator>.Instance.IsFinalWave)
            {
                Fsm.Event("Endlevel");
            }
            else
            {
                Fsm.Event("Completed");
            }
            
        }
    }

    void Instance_Failed(EventArgs args)
    {
        if (SingletonMonoBehaviour<ArenaWaveGenerator>.Instance)
        {
            SingletonMonoBehaviour<ArenaWaveGenerator>.Instance.Failed -= Instance_Failed;
        }
        // Sent outside the instance check, unlike the Completed events, which are skipped when the
        // generator is gone.
        Fsm.Event("Failed");
    }

    public override void OnExit()
    {
        if (SingletonMonoBehaviour<ArenaWaveGenerator>.Instance)
        {
            SingletonMonoBehaviour<ArenaWaveGenerator>.Instance.Completed -= Instance_Completed;
            SingletonMonoBehaviour<ArenaWaveGenerator>.Instance.Failed -= Instance_Failed;
        }
    }

    public override void Reset()
    {
        base.Reset();
    }
}
