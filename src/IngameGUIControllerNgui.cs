/*
 * Manages the in-game UI panels. On Start it loads the victory panel prefab for the current level,
 * puts it under this object's child camera, and hides all the panels. The public handlers move
 * between HUD, pause, game over and victory panels and tell GameManager to pause, resume, restart
 * or load another scene. Both LoadVictoryPanel and ShowCompletedLevel pick the panel by the
 * level's UniqueID, so the two switches must map levels the same way.
 */
using UnityEngine;

using System;

public class IngameGUIControllerNgui : SingletonMonoBehaviour<IngameGUIControllerNgui>
{
    private string VictoryPanelPath = "GUI/VictoryPanel";
    private string VictoryPanelMagnetoPath = "GUI/VictoryPanelMagneto";
    private string VictoryPanelRiddlerPath = "GUI/VictoryPanelRiddler";
    private string VictoryPanelLokiPath = "GUI/VictoryPanelLoki";

    void Start()
    {
        // Loading comes before the hide calls, so the new victory panel exists when its controller
        // is looked up.
        LoadVictoryPanel();

        // hide everything on start (prefabbed)
        if (SingletonMonoBehaviour<GameOverPanelController>.Instance)
            SingletonMonoBehaviour<GameOverPanelController>.Instance.Hide();
        SingletonMonoBehaviour<PausePanelController>.Instance.Hide();
        SingletonMonoBehaviour<DialogPanelController>.Instance.Hide();
        if(SingletonMonoBehaviour<VictoryPanelController>.Instance)
            SingletonMonoBehaviour<VictoryPanelController>.Instance.Hide();
        if (SingletonMonoBehaviour<ArenaVictoryPanelController>.Instance)
            SingletonMonoBehaviour<ArenaVictoryPanelController>.Instance.Hide();
        if (SingletonMonoBehaviour<PandaVictoryPanelController>.Instance)
            SingletonMonoBehaviour<PandaVictoryPanelController>.Instance.Hide();
        if (SingletonMonoBehaviour<LokiVictoryPanelController>.Instance)
            SingletonMonoBehaviour<LokiVictoryPanelController>.Instance.Hide();
        SingletonMonoBehaviour<CutscenePanelController>.Instance.Hide();
        if (SingletonMonoBehaviour<AchievementPanelController>.Instance)
            SingletonMonoBehaviour<AchievementPanelController>.Instance.Hide();
        if (SingletonMonoBehaviour<ToBeContinuedPanelController>.Instance)
            SingletonMonoBehaviour<ToBeContinuedPanelController>.Instance.Hide();
    }

    /// <summary>
    /// Riddler uses the Panda panel, Magneto the arena panel, Loki the Loki panel, and any other
    /// level uses the default panel; ShowCompletedLevel shows the same controllers in the same
    /// order.
    /// </summary>
    private void LoadVictoryPanel()
    {
        string victoryPanelPath = string.Empty;

        switch (SingletonMonoBehaviour<GameManager>.Instance.CurrentLevel.UniqueID)
        {
            case LevelName.Riddler:
                victoryPanelPath = VictoryPanelRiddlerPath;
                break;
            case LevelName.Magneto:
                victoryPanelPath = VictoryPanelMagnetoPath;
                break;
            case LevelName.Loki:
                victoryPanelPath = VictoryPanelLokiPath;
                break;
            default:
                victoryPanelPath = VictoryPanelPath;
                break;
        }

        UnityEngine.Object victoryPanel = Resources.Load(victoryPanelPath);
        GameObject go = (GameObject)GameObject.Instantiate(victoryPanel);
        victoryPanel = null;
        // Parenting to the UI camera and resetting local position and scale makes the prefab
        // appear in that camera's UI space at its authored size.
        go.transform.parent = GetComponentInChildren<Camera>().transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
    }

    void Update()
    {
    }

    public void OnToBeContinued()
    {        
        SingletonMonoBehaviour<ToBeContinuedPanelController>.Instance.Show();
    }

    public void OnAchievementComplete(string ID)
    {
        SingletonMonoBehaviour<AchievementPanelController>.Instance.Show(ID);
    }

    public void OnGameOver()
    {
        SingletonMonoBehaviour<HUDController>.Instance.Hide();
        SingletonMonoBehaviour<GameOverPanelController>.Instance.Show();
        SingletonMonoBehaviour<GameManager>.Instance.DisableCamera();
    }

    public void OnPauseClick()
    {
        SingletonMonoBehaviour<HUDController>.Instance.Hide();
        SingletonMonoBehaviour<PausePanelController>.Instance.Show();
        SingletonMonoBehaviour<GameManager>.Instance.PauseLevel();
    }

    public void OnResumeClick()
    {
        SingletonMonoBehaviour<HUDController>.Instance.Show();
        SingletonMonoBehaviour<PausePanelController>.Instance.Hide();
        // Resume also hides the game over panel, so the same handler works from either panel.
        if (SingletonMonoBehaviour<GameOverPanelController>.Instance)
            SingletonMonoBehaviour<GameOverPanelController>.Instance.Hide();
        SingletonMonoBehaviour<GameManager>.Instance.ResumeLevel();
    }

    public void OnRestartClick()
    {
        // Restarts from the beginning only when ChallengeManager reports a challenge completed in
        // this level.
        bool startLevelFromBeginning = SingletonMonoBehaviour<ChallengeManager>.Instance.CompletedChallengeThisLevel != null;

        SingletonMonoBehaviour<GameManager>.Instance.RestartLevel(startLevelFromBeginning);
    }

    public void OnMenuClick()
    {
        // Time scale is set back to 1 before leaving so the next scene does not run paused or
        // slowed.
        Time.timeScale = 1;
        GoToMenu();
    }

    public void ShowCompletedLevel()
    {
        SingletonMonoBehaviour<HUDController>.Instance.Hide();
        if (SingletonMonoBehaviour<MusicPlayer>.Instance)
        { 
            SingletonMonoBehaviour<MusicPlayer>.Instance.PlayWinning();
        }

        switch (SingletonMonoBehaviour<GameManager>.Instance.CurrentLevel.UniqueID)
        {
            case LevelName.Riddler:
                SingletonMonoBehaviour<PandaVictoryPanelController>.Instance.Show();
                break;
            case LevelName.Magneto:
                SingletonMonoBehaviour<ArenaVictoryPanelController>.Instance.Show();
                break;
            case LevelName.Loki:
                SingletonMonoBehaviour<LokiVictoryPanelController>.Instance.Show();
                break;
            default:
                SingletonMonoBehaviour<VictoryPanelController>.Instance.Show();
                break;
        }
    }

    public void ShowFailedLevel()
    {
        SingletonMonoBehaviour<HUDController>.Instance.Hide();
        SingletonMonoBehaviour<GameOverPanelController>.Instance.Show();
        if (SingletonMonoBehaviour<MusicPlayer>.Instance)
        { 
            SingletonMonoBehaviour<MusicPlayer>.Instance.PlayDrama();
        }
    }
    public void OnOKClickFromVictory()
    {
        GoToMenu();
    }

    /// <summary>
    /// Both the menu button and the victory OK path come here, so ChallengeManager.OnLevelFailed
    /// runs before the level select loads in both cases.
    /// </summary>
    void GoToMenu()
    {
        SingletonMonoBehaviour<ChallengeManager>.Instance.OnLevelFailed();
        SingletonMonoBehaviour<GameManager>.Instance.LoadLevelSelect();
    }

    public void OnHighscoresClicked()
    {
        SingletonMonoBehaviour<GameManager>.Instance.LoadScene("Leaderboards");
    }
}
