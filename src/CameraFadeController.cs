using UnityEngine;

/// <summary>
/// A black layer in front of the camera that fades out when the level scene starts. Remove takes
/// it away at once, as at the end of a level when the result panel is shown.
/// </summary>
public class CameraFadeController : SingletonMonoBehaviour<CameraFadeController>
{
	public float FadeDuration = 1f;

	float _alpha = 1f;

	void Update()
	{
		if (_alpha <= 0f)
		{
			return;
		}
		_alpha = FadeDuration > 0f ? Mathf.Max(_alpha - Time.deltaTime / FadeDuration, 0f) : 0f;
		if (renderer != null)
		{
			Color c = renderer.material.color;
			c.a = _alpha;
			renderer.material.color = c;
			renderer.enabled = _alpha > 0f;
		}
	}

	public void Remove()
	{
		_alpha = 0f;
		if (renderer != null)
		{
			renderer.enabled = false;
		}
		Destroy(this);
	}
}
