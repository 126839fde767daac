/*
 * PlayMaker action that stays active until the ArenaWaveGenerator singleton raises RewardPickedUp,
 * then unhooks its handler and finishes the state.
 */
using HutongGames.PlayMaker;
using System;
using UnityEngine;
using Action = HutongGames.PlayMaker.FsmStateAction;
using Hashtable = System.Collections.Hashtable; //To friggin add a key-value pair, you really need the full name because Hashtable is fking ambiguous.

[ActionCategory("_Paladin")]
public class ArenaLootTrigger : FsmStateAction
{
    public override void OnEnter()
    {
        // If no generator exists on entry, nothing is subscribed and the action never finishes on
        // its own.
        if (SingletonMonoBehaviour<ArenaWaveGenerator>.Instance)
        {
            SingletonMonoBehaviour<ArenaWaveGenerator>.Instance.RewardPickedUp += OnRewardPickedUp;
        }
    }

    private void OnRewardPickedUp(EventArgs args)
    {
        if (SingletonMonoBehaviour<ArenaWaveGenerator>.Instance)
        {
            SingletonMonoBehaviour<ArenaWaveGenerator>.Instance.RewardPickedUp -= OnRewardPickedUp;
        }

        // Finish runs even when the generator is gone by then, so the state still completes.
        Finish();
    }

    public override void OnExit()
    {
        if (SingletonMonoBehaviour<ArenaWaveGenerator>.Instance)
        {
            SingletonMonoBehaviour<ArenaWaveGenerator>.Instance.RewardPickedUp -= OnRewardPickedUp;
        }
    }

    public override void Reset()
    {
        base.Reset();
    }
}
