/*
 * Pauses the level when shown, fades in a level-specific background, plays two character animation
 * clips back to back and selects the default button. The fade-in tweens are held at their start
 * colour until the background fade and a following 1.3 s wait have both ended.
 */
using UnityEngine;
using System.Collections;

public class GameOverPanelController : UIPanelController<GameOverPanelController> {

    public Animation MomoAnimation;
    public AnimationClip clip;
    public AnimationClip clip2;
    public UITexture BlurryBackground;
    public TweenColor[] fadeInObjects;
    public GameObject ButtonToSelect;


	// Use this for initialization
	void Start () {
        for (int i = 0; i < fadeInObjects.Length; i++)
        {
            fadeInObjects[i].color = fadeInObjects[i].from;
            fadeInObjects[i].enabled = false;
        }
        
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    private IEnumerator fadeInBackground() {

        string levelName = SingletonMonoBehaviour<GameManager>.Instance.CurrentLevel.Scene.ToLower();
        Object loadedAsset = Resources.Load("Materials/" + levelName);
        
        // The material is copied on each show, and the source asset is unloaded.
        Material m = (Material)Instantiate(loadedAsset);
        Resources.UnloadAsset(loadedAsset);
        Color c = new Color(0.15f, 0.15f, 0.15f, 0);

        BlurryBackground.material = m;
        
        while (c.a < 0.99f)
        {
            // Each frame, Lerp closes a fraction RealTime.deltaTime*8 of the gap. At 60 fps that
            // is about 0.133, so alpha reaches 0.99 after about 33 frames, roughly 0.55 s.
            c.a = Mathf.Lerp(c.a, 1f, RealTime.deltaTime * 8f);
            m.color = c;
            yield return new WaitForEndOfFrame();
        }

        float timer = 0f;

        while (timer < 1.3f)
        {
            timer += RealTime.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        for(int i=0; i<fadeInObjects.Length ; i++) {
            fadeInObjects[i].enabled = true;
        }
    }

    public override void Show() {
        SingletonMonoBehaviour<GameManager>.Instance.PauseLevel();
        
        StartCoroutine (fadeInBackground());
        // clip2 starts from OnAnimation1Complete, so the two clips play in sequence.
        StartCoroutine(MomoAnimation.Play(clip.name, false, OnAnimation1Complete));
        UICamera.selectedObject = ButtonToSelect;
        base.Show();
    }

    private void OnAnimation1Complete()
    {
        StartCoroutine(MomoAnimation.Play(clip2.name, false, OnAnimation2Complete));
    }

    private void OnAnimation2Complete()
    {
    }
}
