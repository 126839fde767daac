/*
 * Plays sound clips through a fixed pool of child AudioPlayer components. Each playback is tracked
 * by its clip and by the sender object that asked for it, so a caller can later stop, pause,
 * resume or retune its own sound. Play uses the first player that is neither playing nor paused.
 * StartAmbient loads the level's looping clip, and _currentAmbient keeps it so unmuting can bring
 * it back. The mute flag is read in Start and saved to PlayerPrefs on every change.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : SingletonMonoBehaviour<AudioManager>
{
    #region Private variables
	
	private const string PlayerprefsMuteKey = "com.paladin.momo.soundfx.mute";
    private AudioClip _currentAmbient;
    private bool _mute;
    /// <summary>
    /// Filled once in Start from child AudioPlayers; its size caps how many sounds can play at
    /// once.
    /// </summary>
    private List<AudioPlayer> _playerBuffer = new List<AudioPlayer>();
    
    #endregion
    
    
    #region properties

	public bool Mute {
		get {
			return _mute;
		}
		// Muting stops every player. Leaving a muted state replays the ambient clip and pauses it
		// at once, so it holds a paused player slot until resumed. Every assignment saves, even an
		// unchanged value.
		set {
			bool wasMuted = _mute;
			_mute = value;

			if (value) {
				StopAllSounds();
			}
			else if (wasMuted)
			{
				Play (_currentAmbient, true, this);
				Pause (_currentAmbient, this);
			}
				
			saveSettings();
		}
	}

    #endregion
    
    
    #region Unity methods

    private void Start()
    {
	    // Runs before the pool is filled; its fallback path only sets Mute to false, which never
	    // walks the pool.
	    loadSettings();
        AudioPlayer[] audioPlayers = GetComponentsInChildren<AudioPlayer>();
        foreach (AudioPlayer singleplayer in audioPlayers)
            _playerBuffer.Add(singleplayer);
    }
	
	/// <summary>
	/// Uses the first level whose Scene equals the current scene. Stops the previous ambient, loads
	/// the new one and plays it looping with this manager as sender. Does nothing without a
	/// GameManager or a match.
	/// </summary>
	public void StartAmbient() {
		if (GameManager.Instance) {
	        foreach (Level _level in GameManager.Instance.Levels) {
	            if (string.Equals(_level.Scene, GameManager.Instance.CurrentScene)) {
					if (_currentAmbient)
	                	Stop(_currentAmbient, this);
	                
					_currentAmbient = LoadAudioFromResources(_level.AmbientString);

	                Play(_currentAmbient, true, this);
	                break;
	            }
	        }
		}
	}
	
	public void StopAmbient() {
		Stop(_currentAmbient, this);
	}

    #endregion
    
    
    #region Play/Stop/Pause/Resume

    public AudioPlayer Play(AudioClip audio, bool looping, Object sender)
    {
        return Play(audio, looping, sender, 1);
    }
    
    public AudioPlayer Play(AudioClip audio, bool looping, Object sender, float volume)
    {
        // Returns null silently for a null clip or while muted; logs and returns null when every
        // pooled player is busy.
        if (audio && !Mute )
        {
            AudioPlayer audioPlayer = getFirstAvailablePlayer();
            if (audioPlayer != null)
            {
                audioPlayer.Play(audio, looping, sender, volume);
                return audioPlayer;
            }
            
            Debug.Log("There are not enough audio players for " + audio + "!");
        }
        
        return null;
    }

    public void Play(AudioClip audio)
    {
        Play(audio, false, null);
    }

    public void Stop(AudioPlayer player)
    {
        player.Stop();
    }

    public bool Stop(AudioClip audio, Object sender)
    {
        AudioPlayer audioPlayer = GetAudioPlayer(audio, sender);
        if (audioPlayer != null)
        {
            audioPlayer.Stop();
            return true;
        }

        return false;
    }

    public bool Stop(Object sender)
    {
        AudioPlayer audioPlayer = getAudioPlayer(sender);
        if (audioPlayer != null)
        {
            audioPlayer.Stop();
            return true;
        }

        return false;
    }
    
    public void Pause(AudioPlayer player)
    {
        player.Pause();
    }
    
    public bool Pause(AudioClip audio, Object sender)
    {
        AudioPlayer audioPlayer = GetAudioPlayer(audio, sender);
        if (audioPlayer != null)
            audioPlayer.Pause();
        else
            return false;
        return true;
    }

    public void Resume(AudioPlayer player)
    {
        player.Resume();
    }

    public bool Resume(AudioClip audio, Object sender)
    {
        AudioPlayer audioPlayer = GetAudioPlayer(audio, sender);
        if (audioPlayer != null)
            audioPlayer.Resume();
        else
            return false;
        return true;
    }

    public void PauseSounds()
    {
        // Idle players are stopped rather than paused, so a later ResumeSounds only targets sounds
        // that were audible.
        foreach (AudioPlayer audioPlayer in _playerBuffer)
        {
			if (audioPlayer.IsPlaying())
            	audioPlayer.Pause();
			else
				audioPlayer.Stop (); //stop non-audible sounds
        }
    }
    
    public void ResumeSounds()
    {
        foreach (AudioPlayer audioPlayer in _playerBuffer)
        {
            audioPlayer.Resume();
        }
    }
    
    public void StopAllSounds()
    {
        foreach (AudioPlayer audioPlayer in _playerBuffer)
            audioPlayer.Stop();
    }
    
    #endregion
    
    
    #region Query
    
    public bool IsPlaying(AudioClip clip, Object sender)
	{
        AudioPlayer audioPlayer = GetAudioPlayer(clip, sender);
        if (audioPlayer && audioPlayer.IsPlaying())
            return true;
        
        return false;
	}

    /// <summary>
    /// Paused players count as busy, so a paused sound keeps its slot until stopped.
    /// </summary>
    private AudioPlayer getFirstAvailablePlayer()
    {
        foreach (AudioPlayer audioPlayer in _playerBuffer)
        {
            if (audioPlayer.IsPlaying() == false && audioPlayer.IsPaused() == false)
            {
                return audioPlayer;
            }
        }
        return null;
    }

    /// <summary>
    /// Both clip and sender must match; if a sender plays the same clip twice, only the first
    /// player is found.
    /// </summary>
    public AudioPlayer GetAudioPlayer(AudioClip audio, Object sender)
    {
        foreach (AudioPlayer audioPlayer in _playerBuffer)
        {
            if (audioPlayer.IsPlaying(audio) && audioPlayer.IsPlayingFor(sender))
            {
                return audioPlayer;
            }
        }

        return null;
    }

    /// <summary>
    /// Matches by sender alone, so Stop(sender) ends only that sender's first playing sound.
    /// </summary>
    private AudioPlayer getAudioPlayer(Object sender)
    {
        foreach (AudioPlayer audioPlayer in _playerBuffer)
        {
            if (audioPlayer.IsPlaying() && audioPlayer.IsPlayingFor(sender))
            {
                return audioPlayer;
            }
        }

        return null;
    }

    #endregion


    #region Efffects

    public void SetPitch(AudioClip audio, Object sender, float pitch)
    {
		// Pitch and volume changes are dropped while muted.
		if (Mute)
			return;

        AudioPlayer audioPlayer = GetAudioPlayer(audio, sender);

        if (audioPlayer != null)
            audioPlayer.SetPitch(pitch);
    }

    public void SetVolume(AudioClip audio, Object sender, float volume)
    {
		if (Mute)
			return;

        AudioPlayer audioPlayer = GetAudioPlayer(audio, sender);

        if (audioPlayer != null)
            audioPlayer.SetVolume(volume);
    }

    #endregion
	
	#region Settings
	
	private void loadSettings() {
		// A stored value goes straight into the field, so nothing is stopped or saved; the default
		// goes through the setter and is written back.
		if (PlayerPrefs.HasKey(PlayerprefsMuteKey))
			_mute = PlayerPrefsX.GetBool(PlayerprefsMuteKey);
		else
			Mute = false;
	}
	
	private void saveSettings() {
		
		PlayerPrefsX.SetBool(PlayerprefsMuteKey, Mute);
	}
	
	#endregion
	
	#region Misc

    private AudioClip LoadAudioFromResources(string s) {
		// Resources.Load gives null for a missing name, and Play then ignores the null clip.
		return (AudioClip)Resources.Load("Audio/" + s);
	}
		
	#endregion
}
