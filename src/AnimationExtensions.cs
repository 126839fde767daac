/*
 * Extension methods on Unity's legacy Animation component that play clips even when time is
 * scaled, add a clip before playing it if needed, and pause and resume a clip. The coroutine Play
 * has to be started with StartCoroutine. In unscaled mode it moves the clip forward itself from
 * real time. Pause and Resume share one static saved speed.
 */
using UnityEngine;
using System.Collections;

public static class AnimationExtensions {

    /// <summary>
    /// Shared by every animation. It holds the speed that the most recent effective Pause saved.
    /// </summary>
    private static float pausedAnimationSpeed = 1f;

    public static IEnumerator Play(this Animation animation, string clipName, bool useTimeScale, System.Action onComplete)
    {
        // Real time is used so the clip keeps moving while Time.timeScale is 0.
        if (!useTimeScale)
        {
            AnimationState _currState = animation[clipName];
            bool isPlaying = true;
            float _progressTime = 0F;
            float _timeAtLastFrame = 0F;
            float _timeAtCurrentFrame = 0F;
            float deltaTime = 0F;

            animation.Play(clipName);
            _timeAtLastFrame = Time.realtimeSinceStartup;
            while (isPlaying)
            {
                _timeAtCurrentFrame = Time.realtimeSinceStartup;
                deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
                _timeAtLastFrame = _timeAtCurrentFrame;

                _progressTime += deltaTime;
                // For example, 0.5 s into a 2 s clip gives a normalizedTime of 0.25.
                _currState.normalizedTime = _progressTime / _currState.length;
                animation.Sample();

                if (_progressTime >= _currState.length)
                {
                    // A looping clip starts again from zero and never ends the coroutine. Any
                    // other wrap mode stops after one full length.
                    if (_currState.wrapMode != WrapMode.Loop)
                    {
                        isPlaying = false;
                    }
                    else
                    {
                        _progressTime = 0.0f;
                    }
                }



                yield return new WaitForEndOfFrame();

            }

            // One more frame passes before onComplete runs.
            yield return null;
            if (onComplete != null)
            {
                onComplete();
            }
        }
        else
        {
            animation.Play(clipName);
        }
    }

    public static void Play(this Animation animation, AnimationClip animationClip)
    {
        // The clip is looked up by its own name, so adding it is skipped when it is already
        // registered.
        if (animation.GetClip(animationClip.name) == null)
        {
            animation.AddClip(animationClip, animationClip.name);
        }

        animation.Play(animationClip.name);
    }

    public static IEnumerator PlayRoutine(this Animation animation, AnimationClip animationClip)
    {
        Play(animation, animationClip);
        // The wait uses scaled time, so a timeScale of 0 holds the routine.
        yield return new WaitForSeconds(animationClip.length);
    }

    public static void Pause(this Animation animation, AnimationClip animationClip)
    {
        // The check for speed above 0 stops a second Pause from saving 0 over the real speed.
        if (animation[animationClip.name].speed > 0f)
        {
            pausedAnimationSpeed = animation[animationClip.name].speed;
            animation[animationClip.name].speed = 0f;
        }
    }

    public static void Resume(this Animation animation, AnimationClip animationClip)
    {
        animation[animationClip.name].speed = pausedAnimationSpeed;
    }
	

}
