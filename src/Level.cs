/*
 * Serializable component describing one level: scene names, identity, type, lock state, levels it
 * lists as unlocks and tutorial flags. GameManager reads it to find, order and start levels.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[System.Serializable]
public class Level : MonoBehaviour
{
    public string Scene = string.Empty;
    public string IntroScene = string.Empty;
    public string Name;
    public string Description;
    public LevelName UniqueID;
    public bool Locked = true;
    public LevelType LevelType;
    public int LevelNumber;
    public string MusicString;
    public string AmbientString;

    public bool IsFirstLevel;
    public bool PlayedUnlockAnim = false;

    public bool BeenPlayed = false;

    public Level[] Unlocks;

    public bool ShowFlipperTutorial;
    public bool ShowFlyTutorial;
}
