/*
 * A guard that throws one reusable ninja star at Momo on a timer, facing Momo normally and Momo's
 * last known position while a throw runs. UpdateGuard advances knifeTimer and calls throwKnife
 * once it passes TimeBetweenNinjaStars. OnThrow then sequences the animation, and a hit or removal
 * stops the throw and hides the star.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TurretGuard : Guard
{
    public GameObject NinjaStarPrefab;
  
    public float TimeBetweenNinjaStars = 3;
    public float NinjaStarSpeed = 220f;
    private NinjaStar ninjaStar;
    public bool UseRandomTimer = true;
    protected float knifeTimer = 0;
    protected bool throwing = false;

    protected override void Start()
    {
        GameObject go = (GameObject)Instantiate(NinjaStarPrefab, transform.position, Quaternion.identity);
        ninjaStar = go.GetComponentInChildren<NinjaStar>();

        go.SetRecursivelyActive(false);

        // With TimeBetweenNinjaStars 3, a random start between 1.5 and 3 makes the first throw
        // come within about 1.5 seconds instead of after a full 3.
        if(UseRandomTimer)
            knifeTimer = UnityEngine.Random.Range(TimeBetweenNinjaStars * .5f, TimeBetweenNinjaStars);
        else
            knifeTimer = 0;

        base.Start();
    }

    protected override void UpdateGuard()
    {
        if (!throwing)
        {
            lookAt(momo);
        }
        else
        {
            if (!anim.IsPlaying("idle knife throw") && !anim.IsPlaying("knife throw"))
            {
                anim.CrossFade("idle knife throw", .2f);
                
            }
            lookAt(lastKnownPositionOfMomo);
            
        }

        if (knifeTimer > TimeBetweenNinjaStars)
        {
            knifeTimer = 0;
            throwKnife();
        }
        else
        {
            knifeTimer += Time.deltaTime;
        }

        base.UpdateGuard();
    }
    protected virtual void throwKnife()
    {
        // Angle in radians in the XZ plane from this guard to Momo.
        float rad = Mathf.Atan2(momo.transform.position.z - transform.position.z, momo.transform.position.x - transform.position.x);

        ninjaStar.gameObject.SetRecursivelyActive(true);
        ninjaStar.transform.position = transform.position + Vector3.up * 7;
        // The throw runs as a coroutine on the star, so stopping the star's coroutines ends it.
        ninjaStar.StartCoroutine(ninjaStar.Throw(rad, NinjaStarSpeed));

        StartCoroutine(OnThrow());
    }
    protected virtual void knifeThrown()
    {

    }
    IEnumerator OnThrow()
    {
        lastKnownPositionOfMomo = momo.transform.position;
        throwing = true;
        // Timeline: a 1.05 s wind-up, a switch to the throw clip, 0.2 s until knifeThrown, then
        // 0.7 s before returning to Idle, about 1.95 s in all.
        yield return new WaitForSeconds(1.05f);
        anim.CrossFade("knife throw", .2f);
        yield return new WaitForSeconds(.2f);
        knifeThrown();
        yield return new WaitForSeconds(.7f - .0f);
        throwing = false;
        anim.CrossFade(Idle, .2f);

    }

    protected override void stopAttacksAndCoroutines()
    {
        throwing = false;
        if (ninjaStar)
        {
            ninjaStar.StopAllCoroutines();
            ninjaStar.gameObject.SetRecursivelyActive(false);
        }
        base.stopAttacksAndCoroutines();
    }

    public void Remove()
    {
        stopAttacksAndCoroutines();
    }

    public IEnumerator HoldFire(float time)
    {
        float timer = 0;
        while (timer < time)
        {
            // Resetting the timer every frame blocks throws for the given time plus one full
            // interval afterwards.
            knifeTimer = 0;
            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame();

        }
    }
    protected override void OnMomoHit()
    {
        throwing = false;
        ninjaStar.gameObject.SetRecursivelyActive(false);
        // Coroutines can only start on an active object.
        if (gameObject.activeInHierarchy && !Defeated)
        {
            StartCoroutine(HoldFire(2));
        }
        base.OnMomoHit();
    }
}
