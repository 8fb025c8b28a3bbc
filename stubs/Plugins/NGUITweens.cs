// Stand-in for NGUI 2.x timing and tweens (IgnoreTimeScale, UITweener, TweenPosition, TweenScale, TweenAlpha, TweenColor, SpringPanel).
using UnityEngine;

public class IgnoreTimeScale : MonoBehaviour
{
	float mLastTime;

	protected virtual void OnEnable()
	{
		mLastTime = Time.realtimeSinceStartup;
	}

	// Wall-clock seconds since the previous call (or OnEnable), kept within 0..1.
	protected float UpdateRealTimeDelta()
	{
		float now = Time.realtimeSinceStartup;
		float d = Mathf.Clamp(now - mLastTime, 0f, 1f);
		mLastTime = now;
		return d;
	}
}

// While enabled, moves its factor from 0 to 1 (forward) or 1 to 0 over duration and applies OnUpdate.
// A Once tween that reaches its end disables itself, then sends callWhenFinished(this) to eventReceiver.
public abstract class UITweener : IgnoreTimeScale
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
	public enum Style { Once, Loop, PingPong }

	public Method method;
	public Style style;
	public float duration = 1f;
	public float delay;
	public bool ignoreTimeScale = true;
	public GameObject eventReceiver;
	public string callWhenFinished;

	float mFactor;
	bool mForward = true;
	bool mStarted;
	float mDelayLeft;

	void Update()
	{
		float delta = ignoreTimeScale ? UpdateRealTimeDelta() : Time.deltaTime;
		if (!mStarted)
		{
			mStarted = true;
			mDelayLeft = delay;
		}
		if (mDelayLeft > 0f)
		{
			mDelayLeft -= delta;
			return;
		}
		float step = (duration > 0f) ? delta / duration : 1f;
		mFactor += mForward ? step : -step;
		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= 1f;
			else if (mFactor < 0f) mFactor += 1f;
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 2f - mFactor;
				mForward = false;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mForward = true;
			}
		}
		if (style == Style.Once && (mForward ? mFactor >= 1f : mFactor <= 0f))
		{
			mFactor = mForward ? 1f : 0f;
			Sample(mFactor, true);
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			{
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
			}
		}
		else
		{
			Sample(mFactor, false);
		}
	}

	public void Sample(float factor, bool isFinished)
	{
		float v = Mathf.Clamp01(factor);
		if (method == Method.EaseIn) v = v * v;
		else if (method == Method.EaseOut) v = 1f - (1f - v) * (1f - v);
		else if (method == Method.EaseInOut) v = v * v * (3f - 2f * v);
		OnUpdate(v, isFinished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	public void Play(bool forward)
	{
		mForward = forward;
		enabled = true;
	}

	// Back to the start of the current direction (the delay runs again).
	public void Reset()
	{
		mStarted = false;
		mFactor = mForward ? 0f : 1f;
		Sample(mFactor, false);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localPosition = from + (to - from) * factor;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localScale = from + (to - from) * factor;
	}
}

// Fades the UIWidget on this object, or else its UIPanel.
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		float a = Mathf.Lerp(from, to, factor);
		UIWidget w = GetComponent<UIWidget>();
		if (w != null)
		{
			w.alpha = a;
			return;
		}
		UIPanel p = GetComponent<UIPanel>();
		if (p != null) p.alpha = a;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.color = Color.Lerp(from, to, factor);
	}
}

public class SpringPanel : IgnoreTimeScale
{
}
