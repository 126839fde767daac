/*
 * Tracks the panda's remaining lives and drives its blink effects, where the renderer flickers by
 * BlinkInCurve. Blink runs a sequence that blinks in, waits, then blinks out while briefly showing
 * one of the DissapearObjects and playing its animation, with StickLeft true while it shows.
 * StopBlink cancels all of this and restores the visible, idle state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Panda : SingletonMonoBehaviour<Panda>
{
    [HideInInspector]
    public bool StickLeft = false;

    public int initLifeCount = 9;
    private int _lifeCount;

    public float DissapearObjectDelay = 0.2f;
    public GameObject[] DissapearObjects;
    private Renderer pandaRenderer;
    public AnimationCurve BlinkInCurve;
    // Use this for initialization
    void Start()
    {
        _lifeCount = initLifeCount;
        pandaRenderer = GetComponentInChildren<Renderer>();
        deactivateDissapearObjects();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Each stick hit costs one life and makes PandaStick drop a star.
    /// </summary>
    public void StickHit()
    {
        LoseLife();
        PandaStick.Instance.DropStar();
    }

    public int LivesLeft
    {
        get
        {
            return _lifeCount;
        }
    }
    public void SetLifeCount(int numberOfLives)
    {
        _lifeCount = numberOfLives;
    }

    /// <summary>
    /// There is no lower bound, so the count can go below zero.
    /// </summary>
    public void LoseLife()
    {
        _lifeCount--;
    }

    public void BlinkInPlace()
    {
        StartCoroutine(blink(true, 0.25f));
        StartCoroutine(blink(true, 0.25f));
    }

    public void Blink(float blinkDuration, float totalDuration, int poleNR)
    {
        StartCoroutine(blinkSequence(blinkDuration, totalDuration, poleNR));
    }
    public void StopBlink()
    {
        StopAllCoroutines();
        pandaRenderer.enabled = true;
        deactivateDissapearObjects();
    }
    private void deactivateDissapearObjects()
    {
        for (int i = 0; i < DissapearObjects.Length; ++i)
        {
            DissapearObjects[i].SetRecursivelyActive(false);
        }
        StickLeft = false;
    }
    /// <summary>
    /// For example, blinkDuration 0.5 and totalDuration 2: blink in for 0.5 (1.5 left), wait 1.0
    /// (the final blink is subtracted first), then blink out for 0.5, so the whole sequence takes 2
    /// seconds.
    /// </summary>
    private IEnumerator blinkSequence(float blinkDuration, float totalDuration, int poleNR)
    {
        if (totalDuration >= 2 * blinkDuration)
        {
            totalDuration -= blinkDuration;
            yield return StartCoroutine(blink(true, blinkDuration));
        }

        if (totalDuration > blinkDuration)
        {
            totalDuration -= blinkDuration;
            yield return new WaitForSeconds(totalDuration);
        }

        StartCoroutine(dissapearObject(poleNR));
        yield return StartCoroutine(blink(false, blinkDuration));   
    }

    private IEnumerator blink(bool blinkIn, float duration)
    {
       
        pandaRenderer.enabled = !blinkIn;
        float timer = 0;
        while (timer < duration)
        {
            timer += Time.deltaTime;
            float ratio = blinkIn ? timer / duration : 1 - timer / duration;
            // The renderer is visible while the curve value is below 0.5; it ends visible after a
            // blink in and hidden after a blink out.
            pandaRenderer.enabled = BlinkInCurve.Evaluate(ratio) < 0.5f;
            yield return new WaitForEndOfFrame();
        }

        pandaRenderer.enabled = blinkIn;
    }

    private IEnumerator dissapearObject(int poleNR)
    {
        yield return new WaitForSeconds(DissapearObjectDelay);
        // poleNR must be a valid index into DissapearObjects, and that object needs a child
        // Animation with a clip.
        GameObject go = DissapearObjects[poleNR];
        go.SetRecursivelyActive(true);
        StickLeft = true;
        Animation anim = go.GetComponentInChildren<Animation>();
        anim.Play();
        yield return new WaitForSeconds(anim.clip.length);
        go.SetRecursivelyActive(false);
        StickLeft = false;
    }
}
