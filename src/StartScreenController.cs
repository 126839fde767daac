using UnityEngine;

/// <summary>
/// The title screen. Its Game Center button stays hidden until the player is signed in:
/// SocialProvider shows it when authentication succeeds while this screen is up. Its options hold
/// the music and sound toggles, which show and switch the kept mute flags.
/// </summary>
public class StartScreenController : UIPanelController<StartScreenController>
{
	public GameObject GameCenterBtn;
	public UIToggle MusicToggle;
	public UIToggle SoundToggle;

	void Start()
	{
		// Signed in before this screen was loaded: SocialProvider has nothing left to show, so the
		// button is set from the current state here.
		if (GameCenterBtn != null)
		{
			GameCenterBtn.SetRecursivelyActive(Social.localUser.authenticated);
		}
		MusicToggle.LoadState(MusicPlayer.Instance.Mute);
		SoundToggle.LoadState(AudioManager.Instance.Mute);
	}

	/// <summary>
	/// Sent by the music toggle's button (NGUI's UIButtonMessage) when it is clicked.
	/// </summary>
	public void OnMusicClicked()
	{
		MusicPlayer.Instance.Mute = MusicToggle.ToggleBoolClick();
	}

	/// <summary>
	/// Sent by the sound toggle's button (NGUI's UIButtonMessage) when it is clicked.
	/// </summary>
	public void OnSoundClicked()
	{
		AudioManager.Instance.Mute = SoundToggle.ToggleBoolClick();
	}
}
