// Stand-in for NGUI's UIButtonScale (NGUI 2.x): scales its tween target while pressed or hovered.
using UnityEngine;

public class UIButtonScale : MonoBehaviour
{
	public Transform tweenTarget;
	public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
	public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
	public float duration = 0.2f;

	private Vector3 mScale;
	private bool mStarted;
	private bool mHighlighted;

	private void Start()
	{
		if (!mStarted)
		{
			mStarted = true;
			if (tweenTarget == null)
			{
				tweenTarget = transform;
			}
			mScale = tweenTarget.localScale;
		}
	}

	private void OnPress(bool isPressed)
	{
		if (enabled)
		{
			Start();
			// The highlight is taken from the last OnHover here, where NGUI asks UICamera instead.
			TweenScale.Begin(tweenTarget.gameObject, duration, isPressed ? Vector3.Scale(mScale, pressed) : (mHighlighted ? Vector3.Scale(mScale, hover) : mScale));
		}
	}

	private void OnHover(bool isOver)
	{
		if (enabled)
		{
			Start();
			TweenScale.Begin(tweenTarget.gameObject, duration, isOver ? Vector3.Scale(mScale, hover) : mScale);
			mHighlighted = isOver;
		}
	}
}
