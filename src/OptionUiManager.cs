using UnityEngine;

/// <summary>
/// The option window: three OptionBar rows (language, BGM volume, effect volume). Up/Down picks the
/// row that takes Left/Right, a click on a row title picks it too; back closes the window and calls
/// the end event.
/// </summary>
public class OptionUiManager : UiBase
{
	[SerializeField]
	private OptionBar languegeBar;
	[SerializeField]
	private OptionBar bgmBar;
	[SerializeField]
	private OptionBar fxBar;

	/// <summary>
	/// The row titles in row order (language, BGM, FX); each is what its OptionBar hands to ClickBtn.
	/// </summary>
	[SerializeField]
	private GameObject[] goRowTitleArray;

	/// <summary>
	/// Marks the selected row; it takes the y of the row title.
	/// </summary>
	[SerializeField]
	private Transform tmSelectArrow;

	private OptionBar[] optionBarArray;
	private int selectRowNum;
	private bool isKeyUpdateOn = false;

	private Utility.EventFunc eventFunc = null;

	public override void Show()
	{
		optionBarArray = new OptionBar[] { languegeBar, bgmBar, fxBar };

		languegeBar.SetInitText(LocalizationManager.Instance.GetTextArray(),
		                        LocalizationManager.Instance.GetActiveLanguegeValueFromLoadData((int)ApplicationManager.forceLanguege));
		languegeBar.SetUpdateEvent(ChangeLanguege);

		bgmBar.SetInitBar(AudioManager.Instance.GetVolume(AudioManager.E_SoundType.BGM));
		bgmBar.SetUpdateEvent(ChangeBgmVolume);

		fxBar.SetInitBar(AudioManager.Instance.GetVolume(AudioManager.E_SoundType.FX));
		fxBar.SetUpdateEvent(ChangeFxVolume);

		for (int i = 0; i < optionBarArray.Length; i++)
		{
			optionBarArray[i].SetSelectText(goRowTitleArray[i]);
		}

		SelectRow(0);
		isKeyUpdateOn = true;
	}

	public override void Hide()
	{
		eventFunc = null;
		Destroy(gameObject);
	}

	public void SetEndEvent(Utility.EventFunc eventFunc)
	{
		this.eventFunc = eventFunc;
	}

	/// <summary>
	/// A click on a row title (or on an unselected row's bar) selects that row once the click is
	/// over, so the click that selects a row changes no value.
	/// </summary>
	public void ClickBtn(GameObject go)
	{
		for (int i = 0; i < goRowTitleArray.Length; i++)
		{
			if (goRowTitleArray[i] == go)
			{
				selectRowNum = i;
				Invoke("SelectClickedRow", 0f);
				return;
			}
		}
	}

	private void SelectClickedRow()
	{
		SelectRow(selectRowNum);
	}

	private void Update()
	{
		if (isKeyUpdateOn == false)
		{
			return;
		}

		if (SettingManager.PlayerInstance().OnEventBackKey())
		{
			OnQuit();
			return;
		}

		if (SettingManager.PlayerInstance().OnUpKey())
		{
			SelectRow(selectRowNum - 1);
		}
		else if (SettingManager.PlayerInstance().OnDownKey())
		{
			SelectRow(selectRowNum + 1);
		}
	}

	/// <summary>
	/// Only the selected row takes Left/Right; the rows wrap at both ends.
	/// </summary>
	private void SelectRow(int rowNum)
	{
		if (rowNum < 0)
		{
			rowNum = optionBarArray.Length - 1;
		}
		else if (rowNum >= optionBarArray.Length)
		{
			rowNum = 0;
		}
		selectRowNum = rowNum;

		for (int i = 0; i < optionBarArray.Length; i++)
		{
			optionBarArray[i].SetInputKey(i == selectRowNum);
		}

		if (tmSelectArrow != null)
		{
			// World y: each title sits at y 0 in its own row.
			Vector3 arrowPos = tmSelectArrow.position;
			tmSelectArrow.position = new Vector3(arrowPos.x, goRowTitleArray[selectRowNum].transform.position.y, arrowPos.z);
		}
	}

	private void OnQuit()
	{
		// The callback runs before Hide, because Hide clears it.
		if (eventFunc != null)
		{
			eventFunc();
		}
		Hide();
	}

	/// <summary>
	/// Applies the picked language at once: kept in PlayerPrefs, every shown LocalizationLabel
	/// relabelled, the language names re-read in the new language.
	/// </summary>
	private void ChangeLanguege()
	{
		int selectValue = languegeBar.GetSelectTextValue();
		ApplicationManager.E_Languege eLanguege = LocalizationManager.Instance.GetActiveLanguegeEnumValue(selectValue);

		ApplicationManager.SetLanguege(eLanguege);

		LocalizationLabel[] labels = FindObjectsOfType<LocalizationLabel>();
		for (int i = 0; i < labels.Length; i++)
		{
			labels[i].Reset();
		}

		// SetInitText turns input off; the language row is still the selected one.
		languegeBar.SetInitText(LocalizationManager.Instance.GetTextArray(), selectValue);
		languegeBar.SetInputKey(true);

		Utility.Log("Languege: " + eLanguege);
	}

	private void ChangeBgmVolume()
	{
		AudioManager.Instance.SetVolume(AudioManager.E_SoundType.BGM, bgmBar.GetSelectBarFillValue());
	}

	private void ChangeFxVolume()
	{
		AudioManager.Instance.SetVolume(AudioManager.E_SoundType.FX, fxBar.GetSelectBarFillValue());
	}
}
