/*
 * Keeps one persistent AudioSource-backed player that survives scene loads and plays looping
 * background music chosen by MusicType. Clips are loaded by name from an Audio folder under
 * Resources. loadMusic, PlayDrama and PlayWinning each store the chosen clip in
 * currentPlayingMusic and then hand off to updateMute, the only place that calls Play. The mute
 * flag is read from PlayerPrefs in Awake and written back whenever Mute is set, so muting clears
 * the source and unmuting restarts the stored clip.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MusicPlayer : SingletonMonoBehaviour<MusicPlayer> {

    public enum MusicType {
        LevelMusic,
        Menu,
        Drama,
        Winning,
        Credits
    };

    #region sound assignment
    private const string PlayerprefsMuteKey = "com.paladin.momo.music.mute";

    public string MenuMusicString;
    public string DramaMusicString;
    public string WinningMusicString;
    public string CreditsMusicString;

    /// <summary>
    /// Backing field for Mute; a value set in the inspector is replaced in Awake, either by the
    /// stored preference or by false.
    /// </summary>
    public bool EditorMute = false;

    private AudioSource _localPlayer;

    private AudioClip currentPlayingMusic;
    public MusicType currentPlayingMusicType;
    #endregion

    void Awake()
    {
        //play DontDestroyOnLoad on gameMusic
        SetInstance();
        DontDestroyOnLoad(gameObject);

        // Looping is set and playOnAwake turned off before anything plays, so nothing sounds until
        // updateMute assigns a clip.
        LocalPlayer.loop = true;
        LocalPlayer.bypassEffects = true;
        LocalPlayer.playOnAwake = false;
        LocalPlayer.Stop();

        // Runs after the source is configured, because updateMute assigns to and plays the source.
        loadSettings();
        base.Awake();
    }


	// Use this for initialization
	void Start () 
	{
        //prevent 2 instances
		var musicPlayers = FindObjectsOfType(typeof(MusicPlayer));
		// When a scene brings its own copy while the kept player exists, the copy removes itself.
		if (musicPlayers.Length > 1) {
			foreach(var n in musicPlayers) 
			{ 
				if (n != this) 
				{ 
                    Destroy(gameObject);
					break; 
				} 
			} // foreach
		}

        // The copy that called Destroy above still reaches this line, because Unity delays
        // destruction until the end of the frame.
        loadMusic(MusicType.Menu);
	}

    public void loadMusic()
    {
        loadMusic(MusicType.LevelMusic);
    }

    /*================================================================================
    LOAD MUSIC
    ================================================================================*/
    public void loadMusic(MusicType type)
    {
        AudioClip clip = null;

        if (type == MusicType.LevelMusic)
        {
            // Without the game manager or its level list there is no scene to match, so the call
            // returns and leaves the current music untouched.
            if (GameManager.Instance == null || GameManager.Instance.Levels == null)
            {
				Debug.Log("GameManager not found. Are you android?");
                return;
            }

            LocalPlayer.loop = true;

            //load musicstring associated to scene
            foreach (Level l in GameManager.Instance.Levels)
            {
                // The first level whose Scene equals the current one supplies the clip name. If
                // none matches, clip stays null and play leaves the current music running.
                if (l.Scene == GameManager.Instance.CurrentScene)
                {
                    clip = LoadMusicFromResources(l.MusicString);
                    currentPlayingMusicType = MusicType.LevelMusic;
                    break;
                }
            }
        }

        if (type == MusicType.Menu)
        {
            clip = LoadMusicFromResources(MenuMusicString);
            currentPlayingMusicType = MusicType.Menu;
        }

        if (type == MusicType.Credits)
        {
            clip = LoadMusicFromResources(CreditsMusicString);
        }

        play(clip);
    }

    public void StopMusic()
    {
        LocalPlayer.Stop();
    }

    private void play(AudioClip music)
    {
        // A null clip, from a missing resource or an unmatched level, is ignored, so the previous
        // track keeps playing.
        if (music != null)
        {
            currentPlayingMusic = music;
            updateMute();
        }
    }

    public void PlayDrama()
    {
        currentPlayingMusic = null;
        // The old track is stopped before the new clip loads. updateMute then starts the drama
        // clip, or leaves the source silent when muted.
        LocalPlayer.Stop();
        LocalPlayer.loop = true;
        
        currentPlayingMusic = LoadMusicFromResources(DramaMusicString);
        currentPlayingMusicType = MusicType.Drama;
        updateMute();
        AudioManager.Instance.StopAmbient();
    }

    public void PlayWinning()
    {
        currentPlayingMusic = null;
        LocalPlayer.Stop();
        LocalPlayer.loop = true;

        currentPlayingMusic = LoadMusicFromResources(WinningMusicString);
        currentPlayingMusicType = MusicType.Winning;
        updateMute();
        AudioManager.Instance.StopAmbient();
    }

    //if we mute, sets music to null, otherwise plays the current music
    private void updateMute()
    {
        // Muting only clears the source's clip. The chosen track stays in currentPlayingMusic, so
        // unmuting can assign it again and restart it with Play.
        if (Mute)
        {
            LocalPlayer.clip = null;
        }
        else
        {
            LocalPlayer.clip = currentPlayingMusic;
            LocalPlayer.Play();
        }
    }

    /*================================================================================
    SETTINGS
    ================================================================================*/
    private void loadSettings() 
    {
        // With no stored key the player defaults to unmuted.
        if (PlayerPrefs.HasKey(PlayerprefsMuteKey))
            EditorMute = PlayerPrefsX.GetBool(PlayerprefsMuteKey);
        else EditorMute = false;
        
        updateMute();
    }

    private void saveSettings() 
    {
        PlayerPrefsX.SetBool(PlayerprefsMuteKey, Mute);
    }

    public bool Mute
    {
        get 
        {
            return EditorMute;
        }
        set 
        {
            // The value is stored first so that saveSettings writes the new flag; updateMute then
            // applies it.
            EditorMute = value;
            saveSettings();
            updateMute();
        }
    }

    public AudioSource LocalPlayer
    {
        get
        {
            // Looks the AudioSource up once and caches it; RequireComponent makes sure one is on
            // the object.
            if (_localPlayer == null){
                _localPlayer = audio;
            }
            return _localPlayer;
        }
    }

    /*================================================================================
    LOADMUSIC HELPER
    ================================================================================*/
    private AudioClip LoadMusicFromResources(string s)
    {
        // Names resolve under a Resources folder, so a name X loads Resources/Audio/X;
        // Resources.Load returns null when nothing is there.
        return (AudioClip)Resources.Load("Audio/" + s);
    }

    /*================================================================================
    UNLOAD ASSET
    ================================================================================*/
    
    public void UnloadMusic() {
        // Frees the data of the clip now on the source and detaches it from the source.
        Resources.UnloadAsset(LocalPlayer.clip);
        LocalPlayer.clip = null;
    }
}
