// Stand-in for NGUI's UIImageButton (NGUI 2.x): isEnabled is its collider's enabled state and picks the target sprite's name.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite = "";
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
}
