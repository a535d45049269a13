// Stand-in for NGUI's UITweener, TweenAlpha and TweenScale (NGUI 2.x): linear tweens over their duration, real time unless ignoreTimeScale is off.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public bool ignoreTimeScale = true;

	private float mFactor;

	private void Update()
	{
		mFactor = Mathf.Clamp01(mFactor + (ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime) / duration);
		OnUpdate(mFactor);
		if (mFactor >= 1f)
		{
			enabled = false;
		}
	}

	protected abstract void OnUpdate(float factor);

	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T tween = go.GetComponent<T>();
		if (tween == null)
		{
			tween = go.AddComponent<T>();
		}
		tween.duration = duration;
		tween.mFactor = 0f;
		tween.enabled = true;
		return tween;
	}

	// A tween of no duration jumps to its end at once.
	protected void EndIfInstant()
	{
		if (duration <= 0f)
		{
			OnUpdate(1f);
			enabled = false;
		}
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	// The widget on this object or the first one under it.
	public float alpha
	{
		get
		{
			UIWidget widget = GetComponentInChildren<UIWidget>(true);
			return widget != null ? widget.alpha : 0f;
		}
		set
		{
			UIWidget widget = GetComponentInChildren<UIWidget>(true);
			if (widget != null)
			{
				widget.alpha = value;
			}
		}
	}

	protected override void OnUpdate(float factor)
	{
		alpha = Mathf.Lerp(from, to, factor);
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = Begin<TweenAlpha>(go, duration);
		tween.from = tween.alpha;
		tween.to = alpha;
		tween.EndIfInstant();
		return tween;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 scale
	{
		get { return transform.localScale; }
		set { transform.localScale = value; }
	}

	protected override void OnUpdate(float factor)
	{
		scale = from * (1f - factor) + to * factor;
	}

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale tween = Begin<TweenScale>(go, duration);
		tween.from = tween.scale;
		tween.to = scale;
		tween.EndIfInstant();
		return tween;
	}
}
