// Stand-in for NGUI: UICheckbox, a toggle (or one of a radio group) that reports its changes.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	// The checkbox whose change is being reported, while its message is sent.
	public static UICheckbox current;

	public UISprite checkSprite;
	public bool startsChecked = true;
	// When set, the checkboxes below this root form a group with one checked at a time.
	public Transform radioButtonRoot;
	public bool optionCanBeNone = false;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";

	bool mChecked = true;
	bool mStarted = false;

	public bool isChecked
	{
		get { return mChecked; }
		set
		{
			if (radioButtonRoot == null || value || optionCanBeNone || !mStarted)
			{
				Set(value);
			}
		}
	}

	void Awake()
	{
		mChecked = startsChecked;
		if (checkSprite != null)
		{
			checkSprite.alpha = mChecked ? 1f : 0f;
		}
	}

	// The starting state is reported once, as a change would be.
	void Start()
	{
		if (eventReceiver == null)
		{
			eventReceiver = gameObject;
		}
		mChecked = !startsChecked;
		mStarted = true;
		Set(startsChecked);
	}

	void OnClick()
	{
		if (enabled)
		{
			isChecked = !isChecked;
		}
	}

	void Set(bool state)
	{
		if (!mStarted)
		{
			mChecked = state;
			startsChecked = state;
			if (checkSprite != null)
			{
				checkSprite.alpha = state ? 1f : 0f;
			}
			return;
		}
		if (mChecked == state)
		{
			return;
		}

		if (radioButtonRoot != null && state)
		{
			UICheckbox[] group = radioButtonRoot.GetComponentsInChildren<UICheckbox>(true);
			for (int i = 0; i < group.Length; i++)
			{
				UICheckbox cb = group[i];
				if (cb != this && cb.radioButtonRoot == radioButtonRoot)
				{
					cb.Set(false);
				}
			}
		}

		mChecked = state;
		if (checkSprite != null)
		{
			checkSprite.alpha = state ? 1f : 0f;
		}

		UICheckbox previous = current;
		current = this;
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
		{
			eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
		}
		current = previous;
	}
}
