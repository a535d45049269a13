// Stand-in for NGUI's UIImageButton (NGUI 2.x): isEnabled is its collider's enabled state and picks the target sprite's name.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite = "";
	public string hoverSprite = "";
	public string pressedSprite = "";
	public string disabledSprite = "";

	public bool isEnabled
	{
		get
		{
			Collider collider = GetComponent<Collider>();
			return collider != null && collider.enabled;
		}
		set
		{
			Collider collider = GetComponent<Collider>();
			if (collider == null)
			{
				return;
			}
			if (collider.enabled != value)
			{
				collider.enabled = value;
				UpdateImage();
			}
		}
	}

	private void OnEnable()
	{
		UpdateImage();
	}

	private void UpdateImage()
	{
		if (target != null)
		{
			target.spriteName = isEnabled ? normalSprite : disabledSprite;
			target.MakePixelPerfect();
		}
	}

	private void OnHover(bool isOver)
	{
		if (isEnabled && target != null)
		{
			target.spriteName = isOver ? hoverSprite : normalSprite;
			target.MakePixelPerfect();
		}
	}

	private void OnPress(bool pressed)
	{
		if (pressed && target != null)
		{
			target.spriteName = pressedSprite;
			target.MakePixelPerfect();
		}
		else
		{
			UpdateImage();
		}
	}
}
