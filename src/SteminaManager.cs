using UnityEngine;
using System.Collections;

/// <summary>
/// The player's stamina bar on the HUD: a filled UISprite whose fill is stamina / max, white while
/// running is possible, blinking below the run value and red when stamina is gone.
/// </summary>
public class SteminaManager : MonoBehaviour
{
	private const string blinkCoroutine = "BlinkCoroutine";

	[SerializeField]
	private UISprite spriteBar;
	[SerializeField]
	private Color normalColor = Color.white;
	[SerializeField]
	private Color switchingColor = new Color(1f, 0.6f, 0f, 1f);
	[SerializeField]
	private Color redColor = Color.red;
	// Seconds between the two colours of the switching blink.
	[SerializeField]
	private float blinkTime = 0.3f;

	private int maxStamina;
	// Fill shown at zero stamina.
	private float minFillValue;

	/// <summary>
	/// Sets the bar for a status: its fill and the colour of the state the value is in.
	/// </summary>
	public void Init(int curStamina, int maxStamina, float minFillValue, int runStaminaValue)
	{
		this.maxStamina = maxStamina;
		this.minFillValue = minFillValue;

		UpdateValue(curStamina);

		if (curStamina <= 0)
		{
			SetBarRed();
		}
		else if (curStamina < runStaminaValue)
		{
			SetBarSwitching();
		}
		else
		{
			SetBarNormal();
		}
	}

	public void UpdateValue(int curStamina)
	{
		float rate = Mathf.Clamp01((float)curStamina / maxStamina);
		spriteBar.fillAmount = minFillValue + (1f - minFillValue) * rate;
	}

	public void SetBarNormal()
	{
		StopCoroutine(blinkCoroutine);
		spriteBar.color = normalColor;
	}

	/// <summary>
	/// Below the run value: the bar blinks between the switching colour and the normal one.
	/// </summary>
	public void SetBarSwitching()
	{
		StopCoroutine(blinkCoroutine);
		spriteBar.color = switchingColor;
		if (gameObject.activeInHierarchy)
		{
			StartCoroutine(blinkCoroutine);
		}
	}

	public void SetBarRed()
	{
		StopCoroutine(blinkCoroutine);
		spriteBar.color = redColor;
	}

	private IEnumerator BlinkCoroutine()
	{
		while (true)
		{
			yield return new WaitForSeconds(blinkTime);
			spriteBar.color = normalColor;
			yield return new WaitForSeconds(blinkTime);
			spriteBar.color = switchingColor;
		}
	}
}
