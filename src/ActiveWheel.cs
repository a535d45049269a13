using UnityEngine;

/// <summary>
/// The search / lock-pick wheel (DialogueManager.ActiveWheel): while it runs, each interaction key press adds
/// plusValue, each frame adds minusValue (negative); a full wheel succeeds, the back key fails.
/// The component's object stays active; goWheel is what shows.
/// </summary>
public class ActiveWheel : MonoBehaviour
{
	// The wheel shown while it runs.
	[SerializeField]
	private GameObject goWheel;
	// The wheel's gauge: fillAmount 0 (empty) to 1 (full).
	[SerializeField]
	private UISprite wheelSprite;
	// Sprite of the wheel for a search and for a lock.
	[SerializeField]
	private string searchSpriteName = "wheel_search";
	[SerializeField]
	private string unlockSpriteName = "wheel_unlock";
	// Speeds used when the zone does not give its own (isCustomSlotSpeed false).
	[SerializeField]
	private float defaultPlusValue = 0.03f;
	[SerializeField]
	private float defaultMinusValue = -0.001f;

	private bool isRunning = false;
	// The key press that started the wheel is not counted.
	private bool isStartFrame = false;
	private float plusValue;
	private float minusValue;
	private AudioSource audioSource;
	private AudioClip audioClip;
	private Utility.EventFunc successFunc;
	private Utility.EventFunc failFunc;

	void Awake()
	{
		goWheel.SetActive(false);
	}

	// navi: the zone that runs the wheel; the wheel is a HUD widget here, so it does not follow it.
	public void SearchEvent(ref AudioSource source, ref AudioClip clip, bool isCustomSlotSpeed, float plus, float minus, Transform navi, Utility.EventFunc success, Utility.EventFunc fail)
	{
		StartWheel(searchSpriteName, ref source, ref clip, isCustomSlotSpeed, plus, minus, success, fail);
	}

	public void UnLockEvent(ref AudioSource source, ref AudioClip clip, bool isCustomSlotSpeed, float plus, float minus, Transform navi, Utility.EventFunc success, Utility.EventFunc fail)
	{
		StartWheel(unlockSpriteName, ref source, ref clip, isCustomSlotSpeed, plus, minus, success, fail);
	}

	/// <summary>
	/// Stops a running wheel as a failure (the zone's fail callback puts the player back), e.g. when the
	/// player walks out of the zone.
	/// </summary>
	public void StopWheel()
	{
		if (isRunning == false)
		{
			return;
		}

		EndWheel(false);
	}

	private void StartWheel(string spriteName, ref AudioSource source, ref AudioClip clip, bool isCustomSlotSpeed, float plus, float minus, Utility.EventFunc success, Utility.EventFunc fail)
	{
		StopWheel();

		audioSource = source;
		audioClip = clip;
		plusValue = isCustomSlotSpeed ? plus : defaultPlusValue;
		minusValue = isCustomSlotSpeed ? minus : defaultMinusValue;
		successFunc = success;
		failFunc = fail;

		wheelSprite.spriteName = spriteName;
		wheelSprite.fillAmount = 0f;
		goWheel.SetActive(true);

		isRunning = true;
		isStartFrame = true;
	}

	void Update()
	{
		if (isRunning == false)
		{
			return;
		}

		if (isStartFrame)
		{
			isStartFrame = false;
			return;
		}

		if (SettingManager.PlayerInstance().OnEventBackKey())
		{
			EndWheel(false);
			return;
		}

		float fillAmount = wheelSprite.fillAmount + minusValue;
		if (SettingManager.PlayerInstance().OnInteractionKey())
		{
			fillAmount += plusValue;
		}

		wheelSprite.fillAmount = Mathf.Clamp(fillAmount, 0f, 1f);

		if (fillAmount >= 1f)
		{
			EndWheel(true);
		}
	}

	private void EndWheel(bool isSuccess)
	{
		isRunning = false;
		goWheel.SetActive(false);

		// The zone's sound is the sound of a found item / an opened lock.
		if (isSuccess)
		{
			AudioSourceUtil.PlayFx(ref audioSource, ref audioClip, false);
		}

		Utility.EventFunc endFunc = isSuccess ? successFunc : failFunc;
		successFunc = null;
		failFunc = null;
		audioSource = null;
		audioClip = null;

		if (endFunc != null)
		{
			endFunc();
		}
	}
}
