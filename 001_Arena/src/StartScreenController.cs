using UnityEngine;

/// <summary>
/// The title screen. Its Game Center button stays hidden until the player is signed in:
/// SocialProvider shows it when authentication succeeds while this screen is up.
/// </summary>
public class StartScreenController : UIPanelController<StartScreenController>
{
	public GameObject GameCenterBtn;

	void Start()
	{
		// Signed in before this screen was loaded: SocialProvider has nothing left to show, so the
		// button is set from the current state here.
		if (GameCenterBtn != null)
		{
			GameCenterBtn.SetRecursivelyActive(Social.localUser.authenticated);
		}
	}
}
