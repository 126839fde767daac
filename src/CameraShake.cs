/*
 * Asks the MomoCam singleton to shake once on entering the state, then finishes immediately.
 */
using HutongGames.PlayMaker;

[ActionCategory("_Paladin_Camera")]
public class CameraShake : FsmStateAction
{
    public override void OnEnter()
    {
        SingletonMonoBehaviour<MomoCam>.Instance.CameraShake();
        Finish();
    }

    public override void Reset()
    {
    }
}
