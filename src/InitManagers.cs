/*
 * Instantiates the game manager, achievement manager and animation-curve prefabs only when no
 * GameManager instance exists, so scenes loaded later with this component create no duplicates.
 */
using UnityEngine;

public class InitManagers : MonoBehaviour
{ 
	public GameObject GameMngr;
	public GameObject AchievementManager;
	public GameObject AnimationCurves;
	
    void Awake()
    {
        if (SingletonMonoBehaviour<GameManager>.Instance == null)
        {
            Instantiate(GameMngr);
            Instantiate(AchievementManager);
            Instantiate(AnimationCurves);
        }
    }
}
