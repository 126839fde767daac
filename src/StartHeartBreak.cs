/*
 * StartAnim plays the assigned animation, waits one clip length in seconds, then deactivates this
 * object and its children.
 */
using UnityEngine;
using System.Collections;

public class StartHeartBreak : MonoBehaviour {

    public Animation anim;
    
    public void StartAnim()
    {
        StartCoroutine(PlayAnimAndRemove());
    }

    IEnumerator PlayAnimAndRemove()
    {
        anim.Play();
        yield return new WaitForSeconds(anim.clip.length);
        gameObject.SetRecursivelyActive(false);
    }
}
