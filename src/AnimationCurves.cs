/*
 * Singleton that holds shared ease-in and ease-out curves and hover scale settings, and is kept
 * across scene loads from Awake.
 */
using UnityEngine;

public class AnimationCurves : SingletonMonoBehaviour<AnimationCurves>
{
    public AnimationCurve EaseIn;
    public AnimationCurve EaseOut;

    public float HoverStart = 1.02f;
    public float HoverEnd = 1.09f;
    public float HoverDuration = 0.35f;

    void Awake()
    {
        DontDestroyOnLoad(this);
    }

    void OnDestroy()
    {
        Debug.Log("destroy animationcurves");
    }


}
