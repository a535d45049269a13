/*
 * Drives the title screen. On the first pass through Start it fades a splash in and out, then
 * waits on an enter screen for a key or click before showing the main menu; later passes go
 * straight to the menu. The menu has five entries, each with an arrow object and a button in
 * goButtons. Which arrow object is active is the selection state, and getActiveObject reads it
 * back before each move or select. Keyboard and mouse handlers call ArrowUp, ArrowDown, ArrowHover
 * and ArrowSelect, gated by isControlPossible, which stays false until the menu is up and while a
 * sub-screen is open.
 */
using UnityEngine;
using System.Collections;

public class ArrowSelecter : MonoBehaviour
{
	/// <summary>
	/// Values 0 to 4 index goButtons in setActive, so goButtons must list the buttons in this
	/// order; eNone (-1) has no arrow or button.
	/// </summary>
	private enum EArrow
	{
		eNone = -1,
		eNewArrow = 0,
		eLoadArrow = 1,
		eAchArrow = 2,
		eOptionArrow = 3,
		eExitArrow = 4,
	};

	private enum E_WindosState
	{
		SI_PAGE = 0,
		ENTER_PAGE,
		MAIN_PAGE,
	}

	public GameObject New_Arrow;
	public GameObject Load_Arrow;
	public GameObject Ach_Arrow;
	public GameObject Option_Arrow;
	public GameObject Exit_Arrow;

	[SerializeField]
	private GameObject goButtonRoot;
	/// <summary>
	/// One button per EArrow entry in enum order; each child BoxCollider is disabled in Start and
	/// re-enabled 0.5 s after the menu opens.
	/// </summary>
	[SerializeField]
	private GameObject[] goButtons;

	[SerializeField]
	private GameObject goSelectedRoot;

	[SerializeField]
	private GameObject goMainUi;
	[SerializeField]
	private GameObject goSiPageUi;
	[SerializeField]
	private GameObject goEnterUi;
	[SerializeField]
	UITexture uiTextureBG;

	[SerializeField]
	private AudioClip siPageSound;

	/// <summary>
	/// Alpha change per 0.05 s tick of the splash fade; with 0.02 the fade-in from 0.1 to 1 takes
	/// about 45 ticks, roughly 2.25 s, and the fade-out runs at the same rate.
	/// </summary>
	[SerializeField]
	private float siFadeAddValue = 0.02f;

	[SerializeField]
	private UILabel versionLabel;

	private BoxCollider[] boxColliderArray;
	private EArrow SelectedArrow;
	private GameObject goSelectHoverBtn;

	private AnimatedAlpha animatedAlphaSiPage;

	/// <summary>
	/// False from Start until MainPageOn, and again while a game start or sub-screen is in
	/// progress; input handlers read it through IsButtonControlPossible.
	/// </summary>
	private bool isControlPossible = true;

	/// <summary>
	/// Loads the texture from Resources under the album image folder; if nothing loads, the current
	/// background is kept.
	/// </summary>
	public void SetUiTextureBg(string bgName)
	{
		string path = "Coma/Texture/AlbumUI/AlbumImage/" + bgName;
		Texture2D tTexture = Resources.Load(path, typeof(Texture2D)) as Texture2D;

		if (tTexture != null)
		{
			uiTextureBG.mainTexture = tTexture;
		}
	}

	void Start()
	{
		// Parallel to goButtons, so ActiveButtonBoxCollider can use the same indices.
		boxColliderArray = new BoxCollider[goButtons.Length];

		for (int i = 0; i < goButtons.Length; ++i)
		{
			boxColliderArray[i] = goButtons[i].GetComponentInChildren<BoxCollider>();

			if (boxColliderArray[i] != null)
			{
				boxColliderArray[i].enabled = false;
			}
		}

		goMainUi.SetActive(false);
		goEnterUi.SetActive(false);
		goSiPageUi.SetActive(false);

		DataManager.Instance.SettingFirstChangeBg();
		SetUiTextureBg(DataManager.Instance.GetMainPageBgName());

		isControlPossible = false;

		// The static flag is cleared before the coroutine starts, so a later pass through Start
		// with the flag still false skips the splash and opens the menu directly.
		if (ApplicationManager.isFirstViewSiPage)
		{
			ApplicationManager.isFirstViewSiPage = false;
			StartCoroutine(OpenCoroutine());
		}
		else
		{
			MainPageOn();
		}

		versionLabel.gameObject.SetActive(true);
		versionLabel.text = "Ver " + GameObject.FindObjectOfType<ApplicationManager>().versionString;
	}

	/// <summary>
	/// Fades the splash in, holds it 1 s, then fades it out, swapping to the enter screen once
	/// alpha drops below 0.03 and before it reaches 0. It then polls every 0.01 s for the
	/// interaction key or left mouse click before opening the menu.
	/// </summary>
	IEnumerator OpenCoroutine()
	{
		goSiPageUi.SetActive(true);

		animatedAlphaSiPage = goSiPageUi.GetComponentInChildren<AnimatedAlpha>();

		if (siPageSound != null)
		{
			AudioManager.Instance.Play2dEffect(siPageSound);
		}
		animatedAlphaSiPage.alpha = 0.1f;

		bool isExit = false;
		while (!isExit)
		{
			yield return new WaitForSeconds(0.05f);
			animatedAlphaSiPage.alpha += siFadeAddValue;

			if (animatedAlphaSiPage.alpha >= 1)
			{
				isExit = true;
			}
		}

		yield return new WaitForSeconds(1.0f);

		isExit = false;

		while (!isExit)
		{
			yield return new WaitForSeconds(0.05f);
			animatedAlphaSiPage.alpha -= siFadeAddValue;

			if (animatedAlphaSiPage.alpha < 0.03f)
			{
				goEnterUi.SetActive(true);
				goSiPageUi.SetActive(false);
			}

			if (animatedAlphaSiPage.alpha <= 0f)
			{
				isExit = true;
			}
		}

		isExit = false;

		AudioManager.Instance.Play2dBGM("BGM1");

		while (!isExit)
		{
			yield return new WaitForSeconds(0.01f);

			if (SettingManager.PlayerInstance().OnInteractionKey(true) || Input.GetMouseButtonDown(0))
			{
				isExit = true;
			}
		}

		yield return new WaitForSeconds(0.01f);

		goEnterUi.SetActive(false);

		MainPageOn();
	}

	/// <summary>
	/// Waits 0.5 s before enabling the button colliders, so mouse input on the buttons starts only
	/// after that delay.
	/// </summary>
	IEnumerator ActiveButtonBoxCollider()
	{
		yield return new WaitForSeconds(0.5f);

		for (int i = 0; i < goButtons.Length; ++i)
		{
			if (boxColliderArray[i] != null)
			{
				boxColliderArray[i].enabled = true;
			}
		}
	}

	private void MainPageOn()
	{
		goMainUi.SetActive(true);

		setActiveAll(false);
		SelectedArrow = EArrow.eNewArrow;

		setActiveAll(false);
		setActive(SelectedArrow, true);
		isControlPossible = true;

		if (!ApplicationManager.isFirstViewSiPage)
		{
			AudioManager.Instance.Play2dBGM("BGM1");
		}
		StartCoroutine(ActiveButtonBoxCollider());
	}

	public bool IsButtonControlPossible()
	{
		return isControlPossible;
	}

	public void ArrowUp()
	{
		// Re-reads the selection from the lit arrow, because hover may have changed it. From eNone
		// (-1) the decrement gives -2, and from eNewArrow (0) it gives -1; both wrap to
		// eExitArrow.
		SelectedArrow = getActiveObject();
		SelectedArrow--;

		if ((int)SelectedArrow < 0)
		{
			SelectedArrow = EArrow.eExitArrow;
		}

		setActiveAll(false);
		setActive(SelectedArrow, true);

		AudioManager.Instance.Play2dEffect(AudioManager.E_FxSound.TAP);
	}

	public void ArrowDown()
	{
		// From eExitArrow (4) the increment gives 5, which wraps to eNewArrow; from eNone it
		// becomes 0, eNewArrow, directly.
		SelectedArrow = getActiveObject();
		SelectedArrow++;

		if ((int)SelectedArrow > (int)EArrow.eExitArrow)
		{
			SelectedArrow = EArrow.eNewArrow;
		}

		setActiveAll(false);
		setActive(SelectedArrow, true);

		AudioManager.Instance.Play2dEffect(AudioManager.E_FxSound.TAP);
	}

	/// <summary>
	/// Hides or shows the button root and the selection root together; either may be unassigned.
	/// </summary>
	private void ActiveButton(bool isActive)
	{
		if (goButtonRoot != null)
		{
			goButtonRoot.SetActive(isActive);
		}

		if (goSelectedRoot != null)
		{
			goSelectedRoot.SetActive(isActive);
		}
	}

	public void OnGameStart()
	{
		SceneManagerComa.Instance.GameStart();
		// Input is blocked and the menu hidden after the scene manager is asked to start; nothing
		// here restores them.
		isControlPossible = false;

		if (goMainUi != null)
		{
			goMainUi.SetActive(false);
		}
	}

	/// <summary>
	/// Load, album and option screens follow one pattern: hide the menu buttons, block input, and
	/// register an end callback on the returned screen that restores both.
	/// </summary>
	public void OnLoadUI()
	{
		ActiveButton(false);
		isControlPossible = false;

		SaveUiManager saveUi = UiManager.Instance.LoadOn();

		if (saveUi != null)
		{
			saveUi.SetEndEvent(() =>
				{
					ActiveButton(true);
					isControlPossible = true;
				});
		}
	}

	public void OnAlbumUI()
	{
		ActiveButton(false);
		isControlPossible = false;

		AlbumUIManager albumUi = UiManager.Instance.AlbumUiOn();

		if (albumUi != null)
		{
			albumUi.SetEndEvent(() =>
				{
					ActiveButton(true);
					isControlPossible = true;
				});
		}
	}

	public void OnOptionUI()
	{
		ActiveButton(false);
		isControlPossible = false;

		OptionUiManager optionUi = UiManager.Instance.OptionUiOn();

		if (optionUi != null)
		{
			optionUi.SetEndEvent(() =>
				{
					ActiveButton(true);
					isControlPossible = true;
				});
		}
	}

	public void OnGameQuit()
	{
		Application.Quit();
	}

	public void ArrowSelect()
	{
		// The action follows the lit arrow, not the stored field, so when no arrow is lit the
		// result is eNone and no case runs.
		SelectedArrow = getActiveObject();

		switch (SelectedArrow)
		{
		case EArrow.eNewArrow:
			OnGameStart();
			Debug.Log("eNewArrow ArrowSelect");
			break;
		case EArrow.eLoadArrow:
			OnLoadUI();
			Debug.Log("eLoadArrow ArrowSelect");
			break;
		case EArrow.eAchArrow:
			OnAlbumUI();
			Debug.Log("eAchArrow ArrowSelect");
			break;
		case EArrow.eOptionArrow:
			OnOptionUI();
			Debug.Log("eOptionArrow ArrowSelect");
			break;
		case EArrow.eExitArrow:
			OnGameQuit();
			Debug.Log("eExitArrow ArrowSelect");
			break;
		}
	}

	/// <summary>
	/// A repeated hover on the same object is ignored while it is still lit. An object that is not
	/// an arrow leaves SelectedArrow unchanged but still re-applies its highlight.
	/// </summary>
	public void ArrowHover(GameObject hoverObject)
	{
		if (goSelectHoverBtn == hoverObject && hoverObject.activeSelf)
		{
			return;
		}
		goSelectHoverBtn = hoverObject;

		if (hoverObject == New_Arrow)
		{
			SelectedArrow = EArrow.eNewArrow;
		}
		else if (hoverObject == Load_Arrow)
		{
			SelectedArrow = EArrow.eLoadArrow;
		}
		else if (hoverObject == Ach_Arrow)
		{
			SelectedArrow = EArrow.eAchArrow;
		}
		else if (hoverObject == Option_Arrow)
		{
			SelectedArrow = EArrow.eOptionArrow;
		}
		else if (hoverObject == Exit_Arrow)
		{
			SelectedArrow = EArrow.eExitArrow;
		}

		setActiveAll(false);
		setActive(SelectedArrow, true);
	}

	public void ArrowNone()
	{
		// This only sets the field. ArrowUp, ArrowDown and ArrowSelect re-read the lit arrow and
		// so ignore it, while a later ArrowHover on a non-arrow object would then light nothing.
		SelectedArrow = EArrow.eNone;
	}

	private GameObject getArrowObject(EArrow e_arrow)
	{
		switch (e_arrow)
		{
		case EArrow.eNewArrow:
			return New_Arrow;
		case EArrow.eLoadArrow:
			return Load_Arrow;
		case EArrow.eAchArrow:
			return Ach_Arrow;
		case EArrow.eOptionArrow:
			return Option_Arrow;
		case EArrow.eExitArrow:
			return Exit_Arrow;
		default:
			return null;
		}
	}

	/// <summary>
	/// Also tints the matching button white when lit and gray otherwise; eNone maps to no arrow, so
	/// nothing changes and goButtons is not indexed.
	/// </summary>
	private void setActive(EArrow e_arrow, bool bIsActive)
	{
		GameObject arrow = getArrowObject(e_arrow);

		if (null != arrow)
		{
			arrow.SetActive(bIsActive);
			UISprite sprite = goButtons[(int)e_arrow].GetComponent<UISprite>();

			if (null != sprite)
			{
				sprite.color = bIsActive ? Color.white : Color.gray;
			}
		}
	}

	private void setActiveAll(bool bIsActive)
	{
		setActive(EArrow.eNewArrow, bIsActive);
		setActive(EArrow.eLoadArrow, bIsActive);
		setActive(EArrow.eAchArrow, bIsActive);
		setActive(EArrow.eOptionArrow, bIsActive);
		setActive(EArrow.eExitArrow, bIsActive);
	}

	/// <summary>
	/// Returns the first active arrow in menu order, or eNone when none is lit.
	/// </summary>
	private EArrow getActiveObject()
	{
		if (New_Arrow.activeSelf == true)
			return EArrow.eNewArrow;

		if (Load_Arrow.activeSelf == true)
			return EArrow.eLoadArrow;

		if (Ach_Arrow.activeSelf == true)
			return EArrow.eAchArrow;

		if (Option_Arrow.activeSelf == true)
			return EArrow.eOptionArrow;

		if (Exit_Arrow.activeSelf == true)
			return EArrow.eExitArrow;

		return EArrow.eNone;
	}
}
