// Stands in for the NGUI toolkit: UITweener and the Tween* classes, UIPlayTween, UIPlayAnimation and
// AnimatedAlpha. A tween moves its factor by the engine's (or real) frame time in Update, samples its
// value from it and, when a one-shot tween ends, runs its onFinished EventDelegates on the frame loop.
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseOut, EaseInOut }
	public enum Style { Once, PingPong }

	public Method method = Method.Linear;
	public Style style = Style.Once;
	/// <summary>Applied on top of method; none leaves the factor as it is.</summary>
	public AnimationCurve animationCurve;
	public bool ignoreTimeScale = true;
	public float delay = 0f;
	public float duration = 1f;
	public int tweenGroup = 0;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted = false;
	float mStartTime = 0f;
	float mDuration = 0f;
	float mAmountPerDelta = 1000f;
	float mFactor = 0f;

	/// <summary>Change of the factor per second; negative while playing in reverse.</summary>
	float amountPerDelta
	{
		get
		{
			if (mDuration != duration)
			{
				mDuration = duration;
				mAmountPerDelta = Mathf.Abs(duration > 0f ? 1f / duration : 1000f) * Mathf.Sign(mAmountPerDelta);
			}
			return mAmountPerDelta;
		}
	}

	public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); } }

	public Direction direction { get { return amountPerDelta < 0f ? Direction.Reverse : Direction.Forward; } }

	// ----

	void Update()
	{
		float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
		float time = ignoreTimeScale ? RealTime.time : Time.time;

		if (!mStarted)
		{
			mStarted = true;
			mStartTime = time + delay;
		}
		if (time < mStartTime) return;

		mFactor += amountPerDelta * delta;

		if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
				mAmountPerDelta = -mAmountPerDelta;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= Mathf.Floor(mFactor);
				mAmountPerDelta = -mAmountPerDelta;
			}
		}

		if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
		else Sample(mFactor, false);
	}

	public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, del); }
	public void SetOnFinished(EventDelegate del) { EventDelegate.Set(onFinished, del); }
	public void AddOnFinished(EventDelegate del) { EventDelegate.Add(onFinished, del); }
	public void RemoveOnFinished(EventDelegate del) { onFinished.Remove(del); }

	/// <summary>Takes the value for factor (0 start, 1 end) through the easing of method and animationCurve.</summary>
	public void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		if (method == Method.EaseOut) val = Mathf.Sin(0.5f * Mathf.PI * val);
		else if (method == Method.EaseInOut) val = val - Mathf.Sin(val * 2f * Mathf.PI) / (2f * Mathf.PI);
		if (animationCurve != null) val = animationCurve.Evaluate(val);
		OnUpdate(val, isFinished);
	}

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	public void Play(bool forward)
	{
		mAmountPerDelta = Mathf.Abs(amountPerDelta);
		if (!forward) mAmountPerDelta = -mAmountPerDelta;
		enabled = true;
	}

	/// <summary>Back to the start of the current direction; the delay counts again.</summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = (amountPerDelta < 0f) ? 1f : 0f;
		Sample(mFactor, false);
	}

	public virtual void SetStartToCurrentValue() { }

	protected abstract void OnUpdate(float factor, bool isFinished);

	/// <summary>The tween of type T on go (added when there is none), set to play once over duration from the start.</summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = null;
		foreach (T t in go.GetComponents<T>())
			if (t.tweenGroup == 0) { comp = t; break; }
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mAmountPerDelta = Mathf.Abs(comp.amountPerDelta);
		comp.style = Style.Once;
		comp.enabled = true;
		comp.SetStartToCurrentValue();
		return comp;
	}

	protected static void EndAtOnce(UITweener tw)
	{
		if (tw.duration > 0f) return;
		tw.Sample(1f, true);
		tw.enabled = false;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIRect mRect;
	float mAlpha = 1f;

	/// <summary>The alpha of the UIRect (widget or panel) on the object or below it.</summary>
	public float value
	{
		get { UIRect r = rect; return r != null ? r.alpha : mAlpha; }
		set { UIRect r = rect; if (r != null) r.alpha = value; else mAlpha = value; }
	}

	UIRect rect
	{
		get
		{
			if (mRect == null)
			{
				mRect = GetComponent<UIRect>();
				if (mRect == null) mRect = GetComponentInChildren<UIRect>();
			}
			return mRect;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.to = alpha;
		EndAtOnce(comp);
		return comp;
	}

	public override void SetStartToCurrentValue() { from = value; }
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	/// <summary>Sets the colour of the widget on the object.</summary>
	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.color = Color.Lerp(from, to, factor);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
	public bool worldSpace = false;

	public Vector3 value
	{
		get { return worldSpace ? transform.position : transform.localPosition; }
		set { if (worldSpace) transform.position = value; else transform.localPosition = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.to = pos;
		EndAtOnce(comp);
		return comp;
	}

	public override void SetStartToCurrentValue() { from = value; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;
	/// <summary>Makes the UITable above the object lay out again while the scale changes.</summary>
	public bool updateTable = false;

	UITable mTable;

	public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = from * (1f - factor) + to * factor;
		if (updateTable)
		{
			if (mTable == null) mTable = NGUITools.FindInParents<UITable>(gameObject);
			if (mTable != null) mTable.repositionNow = true;
		}
	}

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.to = scale;
		EndAtOnce(comp);
		return comp;
	}

	public override void SetStartToCurrentValue() { from = value; }
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Quaternion value { get { return transform.localRotation; } set { transform.localRotation = value; } }

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Quaternion.Euler(Vector3.Lerp(from, to, factor));
	}

	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		TweenRotation comp = Begin<TweenRotation>(go, duration);
		comp.to = rot.eulerAngles;
		EndAtOnce(comp);
		return comp;
	}

	public override void SetStartToCurrentValue() { from = value.eulerAngles; }
}

public class TweenOrthoSize : UITweener
{
	public float from = 1f;
	public float to = 1f;

	Camera mCam;

	public float value
	{
		get { return cachedCamera.orthographicSize; }
		set { cachedCamera.orthographicSize = value; }
	}

	Camera cachedCamera { get { if (mCam == null) mCam = GetComponent<Camera>(); return mCam; } }

	protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

	public static TweenOrthoSize Begin(GameObject go, float duration, float to)
	{
		TweenOrthoSize comp = Begin<TweenOrthoSize>(go, duration);
		comp.to = to;
		EndAtOnce(comp);
		return comp;
	}

	public override void SetStartToCurrentValue() { from = value; }
}

public class UIPlayTween : MonoBehaviour
{
	public GameObject tweenTarget;
	public Trigger trigger = Trigger.OnClick;
	public Direction playDirection = Direction.Forward;
	public bool includeChildren = false;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	int mActive = 0;

	/// <summary>Plays the target's tweens of group 0 and runs onFinished once all of them have ended.</summary>
	public void Play(bool forward)
	{
		GameObject go = tweenTarget == null ? gameObject : tweenTarget;
		UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>();
		mActive = 0;
		foreach (UITweener tw in tweens)
		{
			if (tw.tweenGroup != 0) continue;
			++mActive;
			EventDelegate del = new EventDelegate(OnFinished);
			del.oneShot = true;
			tw.onFinished.Add(del);
			tw.Play(forward);
		}
	}

	void OnFinished()
	{
		if (--mActive == 0) EventDelegate.Execute(onFinished);
	}
}

public class UIPlayAnimation : MonoBehaviour
{
	public Animator animator;

	/// <summary>Plays the first Animation on the animator's object or below it (below this object when no animator is set).</summary>
	public void Play(bool forward, bool onlyIfDifferent)
	{
		Animation anim = (animator != null ? animator.gameObject : gameObject).GetComponentInChildren<Animation>();
		if (anim != null) anim.Play();
	}
}

public class AnimatedAlpha : MonoBehaviour
{
	public float alpha = 1f;

	/// <summary>Passes alpha on to the widget or panel of the object each frame.</summary>
	void LateUpdate()
	{
		UIRect rect = GetComponent<UIRect>();
		if (rect != null) rect.alpha = alpha;
	}
}
