// Small working replacement of the UI widget kit (NGUI tweens and spring), written from its callers.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Moves a value from its start to its end over duration seconds, frame by frame.</summary>
public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float delay = 0f, duration = 1f;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted;
	float mWait, mFactor, mDir = 1f;

	protected abstract void OnUpdate(float factor);

	protected virtual void Update()
	{
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!mStarted) { mStarted = true; mWait = delay; }
		if (mWait > 0f) { mWait -= dt; return; }
		mFactor += (duration > 0f ? dt / duration : 1f) * mDir;
		if (style == Style.Loop) { if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor); }
		else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
			mDir = -mDir;
		}
		if (style == Style.Once && (mFactor >= 1f || mFactor <= 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			OnUpdate(mFactor);
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
		else OnUpdate(mFactor);
	}

	/// <summary>Back to the start value; plays again from there while enabled.</summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDir < 0f ? 1f : 0f;
		OnUpdate(mFactor);
	}

	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>() ?? go.AddComponent<T>();
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.mDir = 1f;
		comp.duration = duration;
		comp.style = Style.Once;
		comp.onFinished.Clear();
		comp.enabled = true;
		return comp;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void OnUpdate(float f) { transform.localPosition = from + (to - from) * f; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void OnUpdate(float f) { transform.localScale = from + (to - from) * f; }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = go.transform.localScale;
		comp.to = scale;
		if (duration <= 0f) { comp.OnUpdate(1f); comp.enabled = false; }
		return comp;
	}
}

/// <summary>Fades the widget on this object, or else its panel.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;

	public float value
	{
		get { var w = GetComponent<UIWidget>(); if (w != null) return w.alpha; var p = GetComponent<UIPanel>(); return p != null ? p.alpha : 1f; }
		set { var w = GetComponent<UIWidget>(); if (w != null) w.alpha = value; else { var p = GetComponent<UIPanel>(); if (p != null) p.alpha = value; } }
	}

	protected override void OnUpdate(float f) { value = from + (to - from) * f; }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		if (duration <= 0f) { comp.OnUpdate(1f); comp.enabled = false; }
		return comp;
	}
}

public class TweenHeight : UITweener
{
	public int from = 100, to = 100;
	protected override void OnUpdate(float f)
	{
		var w = GetComponent<UIWidget>();
		if (w != null) w.height = Mathf.FloorToInt(from + (to - from) * f + 0.5f);
	}
}

/// <summary>Springs the object's local position toward target each frame, then turns itself off.</summary>
public class SpringPosition : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	/// <summary>
	/// updateScrollView is stored but never read here; in NGUI a set flag makes the spring refresh
	/// the enclosing scroll view's scroll bars as the object moves.
	/// </summary>
	public bool ignoreTimeScale = false, updateScrollView = false;

	protected virtual void Update()
	{
		float dt = Mathf.Min(1f, ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime);
		Vector3 p = transform.localPosition;
		p += (target - p) * (1f - Mathf.Pow(1f - 0.001f * strength, dt * 1000f));
		if ((target - p).sqrMagnitude < 0.0001f) { p = target; enabled = false; }
		transform.localPosition = p;
	}

	public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPosition sp = go.GetComponent<SpringPosition>() ?? go.AddComponent<SpringPosition>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}
}
