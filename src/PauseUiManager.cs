using UnityEngine;

/// <summary>
/// The pause window and the game over window (the PauseUI and GameOverUI prefabs). Pause stops game
/// time until the interaction or back key resumes; game over waits a moment, then a key (or a click)
/// goes back to the title.
/// </summary>
public class PauseUiManager : UiBase
{
	private enum E_PauseUiType
	{
		PAUSE,
		GAME_OVER,
	}

	[SerializeField]
	private E_PauseUiType ePauseUiType = E_PauseUiType.PAUSE;

	/// <summary>
	/// Seconds the game over window shows before a key is taken, so a press made while dying does
	/// not skip it.
	/// </summary>
	[SerializeField]
	private float gameOverInputDelay = 1.0f;

	private bool isKeyUpdateOn = false;
	private float inputStartTime;

	public override void Show()
	{
		if (ePauseUiType == E_PauseUiType.PAUSE)
		{
			UiManager.Instance.PlayerUIShowMode(true);
			Time.timeScale = 0f;
		}

		inputStartTime = Time.time + (ePauseUiType == E_PauseUiType.GAME_OVER ? gameOverInputDelay : 0f);
		isKeyUpdateOn = true;
	}

	public override void Hide()
	{
		isKeyUpdateOn = false;
		if (ePauseUiType == E_PauseUiType.PAUSE)
		{
			Time.timeScale = 1f;
			UiManager.Instance.PlayerUIShowMode(false);
		}
		Destroy(gameObject);
	}

	private void Update()
	{
		if (isKeyUpdateOn == false)
		{
			return;
		}

		switch (ePauseUiType)
		{
			case E_PauseUiType.PAUSE:
				if (SettingManager.PlayerInstance().OnInteractionKey() || SettingManager.PlayerInstance().OnEventBackKey())
				{
					Resume();
				}
				break;

			case E_PauseUiType.GAME_OVER:
				if (Time.time < inputStartTime)
				{
					return;
				}
				if (SettingManager.PlayerInstance().OnInteractionKey() || SettingManager.PlayerInstance().OnEventBackKey() || Input.GetMouseButtonDown(0))
				{
					GoTitle();
				}
				break;
		}
	}

	/// <summary>
	/// Lets keys open windows again and closes this window through UiManager.
	/// </summary>
	private void Resume()
	{
		UiManager.Instance.SetUiNotOpenMode(false);
		UiManager.Instance.CurrentUiHide();
	}

	private void GoTitle()
	{
		isKeyUpdateOn = false;
		SceneManagerComa.Instance.SceneMove(0f, true, true, SceneManagerComa.E_SCENE_LEVEL.TITLE, SceneManagerComa.E_TARGET_POSITION.NONE, 0f);
	}
}
