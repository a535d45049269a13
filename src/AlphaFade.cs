using UnityEngine;

/// <summary>
/// Pulses the alpha of the UISprite on its object: down by the step each frame to the minimum,
/// back up to 1, and again.
/// </summary>
public class AlphaFade : MonoBehaviour
{
	private UISprite sprite;
	private float minFadeValue = 0.5f;
	private float addFadeValue = 0.05f;
	// -1 while fading out, +1 while fading back in.
	private float direction = -1f;

	public void SetMinFadeValue(float value)
	{
		minFadeValue = value;
	}

	public void SetAddFadeValue(float value)
	{
		addFadeValue = value;
	}

	/// <summary>
	/// Puts the sprite back to full alpha and ends the pulse.
	/// </summary>
	public void ResetSpriteAlpha()
	{
		enabled = false;

		if (sprite == null)
		{
			sprite = GetComponent<UISprite>();
		}

		sprite.alpha = 1f;
	}

	void Update()
	{
		if (sprite == null)
		{
			sprite = GetComponent<UISprite>();
		}

		float alpha = sprite.alpha + direction * addFadeValue;

		if (alpha <= minFadeValue)
		{
			alpha = minFadeValue;
			direction = 1f;
		}
		else if (alpha >= 1f)
		{
			alpha = 1f;
			direction = -1f;
		}

		sprite.alpha = alpha;
	}
}
