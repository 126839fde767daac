// Stand-in for NGUI: UITweener, the base of tweens; runs once from 0 to 1 over its duration.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	// NGUI tweens run on the real clock by default, so they also play while the game is paused.
	public bool ignoreTimeScale = true;

	float mFactor = 0f;
	float mLastRealTime = -1f;

	void OnEnable()
	{
		mLastRealTime = -1f;
	}

	void Update()
	{
		float delta;
		if (ignoreTimeScale)
		{
			float now = Time.realtimeSinceStartup;
			delta = (mLastRealTime < 0f) ? 0f : now - mLastRealTime;
			mLastRealTime = now;
		}
		else
		{
			delta = Time.deltaTime;
		}

		mFactor = (duration > 0f) ? mFactor + delta / duration : 1f;
		if (mFactor >= 1f)
		{
			mFactor = 1f;
			OnUpdate(1f);
			enabled = false;
		}
		else
		{
			OnUpdate(mFactor);
		}
	}

	protected abstract void OnUpdate(float factor);
}
