// Stands in for the NGUI toolkit: buttons, toggles, inputs and bars (UIButtonColor, UIButton,
// UIButtonScale, UIToggle, UIInput, UIProgressBar, UISlider, UIScrollBar). They keep what is set and run
// their EventDelegate lists when a click (the OnClick message) or a change of value reaches them.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	/// <summary>
	/// Only Normal and Disabled exist here, while NGUI's State also has Hover and Pressed, so no
	/// hover or press colour is ever taken on.
	/// </summary>
	public enum State { Normal, Disabled }

	public GameObject tweenTarget;
	public Color hover = Color.white;
	public Color pressed = Color.gray;
	public Color disabledColor = Color.gray;

	protected State mState = State.Normal;
	protected UIWidget mWidget;
	Color mDefaultColor = Color.white;
	bool mInitDone = false;

	public Color defaultColor
	{
		get { Init(); return mDefaultColor; }
		set { Init(); mDefaultColor = value; }
	}

	public State state { get { return mState; } }

	public virtual bool isEnabled { get { return enabled; } set { enabled = value; } }

	/// <summary>Takes the colour of the state onto the target widget (at once: nothing is drawn).</summary>
	public virtual void SetState(State state, bool immediate)
	{
		Init();
		mState = state;
		if (mWidget == null) return;
		switch (state)
		{
			case State.Disabled: mWidget.color = disabledColor; break;
			default: mWidget.color = mDefaultColor; break;
		}
	}

	protected void Init()
	{
		if (mInitDone) return;
		mInitDone = true;
		if (tweenTarget == null) tweenTarget = gameObject;
		mWidget = tweenTarget.GetComponent<UIWidget>();
		if (mWidget != null) mDefaultColor = mWidget.color;
	}

	protected virtual void Awake() { Init(); }
}

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public string disabledSprite;

	string mNormalSprite;
	bool mIsEnabled = true;

	/// <summary>Off: the button's collider (if any) is off and clicks are not passed on.</summary>
	public override bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider col = GetComponent<Collider>();
			return col != null ? col.enabled : mIsEnabled;
		}
		set
		{
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			mIsEnabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			Init();
			mNormalSprite = value;
			if (mState == State.Normal) SetSprite(value);
		}
	}

	public override void SetState(State state, bool immediate)
	{
		base.SetState(state, immediate);
		if (state == State.Disabled && !string.IsNullOrEmpty(disabledSprite)) SetSprite(disabledSprite);
		else SetSprite(mNormalSprite);
	}

	protected override void Awake()
	{
		base.Awake();
		UISprite sp = tweenTarget.GetComponent<UISprite>();
		if (sp != null && mNormalSprite == null) mNormalSprite = sp.spriteName;
	}

	void SetSprite(string name)
	{
		UISprite sp = tweenTarget != null ? tweenTarget.GetComponent<UISprite>() : null;
		if (sp != null && !string.IsNullOrEmpty(name)) sp.spriteName = name;
	}

	void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}

/// <summary>
/// The hover and pressed scales are kept but never applied, unlike NGUI, where this component
/// tweens its target's scale on hover and press.
/// </summary>
public class UIButtonScale : MonoBehaviour
{
	public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
	public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
}

public class UIToggle : MonoBehaviour
{
	public static BetterList<UIToggle> list = new BetterList<UIToggle>();

	public int group = 0;
	public bool startsActive = false;
	public bool optionCanBeNone = false;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mIsActive = false;
	bool mStarted = false;

	/// <summary>Before Start only startsActive is set; a toggle of a group is not turned off directly
	/// (unless optionCanBeNone): turning another one of the group on turns it off.</summary>
	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted) startsActive = value;
			else if (group == 0 || value || optionCanBeNone) Set(value);
		}
	}

	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }

	void Start()
	{
		mIsActive = !startsActive;
		mStarted = true;
		Set(startsActive);
	}

	void OnClick() { if (enabled) value = !value; }

	void Set(bool state)
	{
		if (mIsActive == state) return;
		if (state && group != 0)
		{
			foreach (UIToggle other in list.ToArray())
				if (other != this && other.group == group) other.Set(false);
		}
		mIsActive = state;
		EventDelegate.Execute(onChange);
	}
}

public class UIInput : MonoBehaviour
{
	public delegate char OnValidate(string text, int charIndex, char addedChar);

	public UILabel label;
	public int characterLimit = 0;
	public OnValidate onValidate;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	string mValue = string.Empty;
	string mDefaultText = string.Empty;

	/// <summary>Shown by the label while the value is empty.</summary>
	public string defaultText
	{
		get { return mDefaultText; }
		set { mDefaultText = value; UpdateLabel(); }
	}

	public string value
	{
		get { return mValue; }
		set
		{
			if (value == null) value = string.Empty;
			if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
			if (mValue == value) return;
			mValue = value;
			UpdateLabel();
			EventDelegate.Execute(onChange);
		}
	}

	void UpdateLabel()
	{
		if (label != null) label.text = string.IsNullOrEmpty(mValue) ? mDefaultText : mValue;
	}
}

public class UIProgressBar : MonoBehaviour
{
	public delegate void OnDragFinished();

	public UIWidget foregroundWidget;
	public UIWidget backgroundWidget;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public OnDragFinished onDragFinished;

	float mValue = 1f;
	float mAlpha = 1f;

	/// <summary>0 to 1; a change runs onChange.</summary>
	public float value
	{
		get { return mValue; }
		// This only clamps, stores and runs onChange, whereas NGUI's progress bar also resizes or
		// fills the foreground widget to show the new value.
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v) return;
			mValue = v;
			EventDelegate.Execute(onChange);
		}
	}

	public float alpha
	{
		get { return mAlpha; }
		set
		{
			mAlpha = value;
			if (foregroundWidget != null) foregroundWidget.alpha = value;
			if (backgroundWidget != null) backgroundWidget.alpha = value;
		}
	}
}

public class UISlider : UIProgressBar
{
}

public class UIScrollBar : UISlider
{
	float mSize = 1f;

	public float barSize { get { return mSize; } set { mSize = Mathf.Clamp01(value); } }
}
