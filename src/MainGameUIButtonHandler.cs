/*
 * Manages the note, bag, map and vision buttons of the in-game menu, held in btnArray at their
 * ENUM_SelectedButton index. Init fills the array and gives each button a UIButtonScale press
 * effect; it runs from Start, or earlier from either public method. AllActiveButton tints every
 * button and enables its UIButtonMessage, then leaves note, map and bag dark gray and unclickable
 * until their quests are cleared. ActiveButton grays everything through AllActiveButton and
 * whitens one button. The click handlers forward to UiManager.
 */
using UnityEngine;

public class MainGameUIButtonHandler : MonoBehaviour
{
	private const float m_fOrginScale = 1.0f;
	private const float m_fChangeScale = 1.3f;

	public enum ENUM_SelectedButton
	{
		E_SELECTED_NONE = -1,
		E_SELECTED_NOTE = 0,
		E_SELECTED_BAG,
		E_SELECTED_MAP,
		E_SELECTED_VISION,
	}

	[SerializeField]
	private GameObject NoteObject;
	[SerializeField]
	private GameObject BagObject;
	[SerializeField]
	private GameObject MapObject;
	[SerializeField]
	private GameObject VisionObject;

	private GameObject[] btnArray;

	/// <summary>
	/// 36/255 is about 0.14 per channel, darker than the 0.5 of Color.gray used for inactive
	/// buttons.
	/// </summary>
	private Color darkGray = new Color(36/255.0f,36/255.0f,36/255.0f);

	void Start()
	{
		if(btnArray == null)
		{
			Init();
		}
	}

	private void Init()
	{
		// Length 4 matches the enum's four non-negative values, so each value is its own index.
		btnArray = new GameObject[4];
		btnArray[(int)ENUM_SelectedButton.E_SELECTED_NOTE] 		= NoteObject;
		btnArray[(int)ENUM_SelectedButton.E_SELECTED_BAG] 		= BagObject;
		btnArray[(int)ENUM_SelectedButton.E_SELECTED_MAP] 		= MapObject;
		btnArray[(int)ENUM_SelectedButton.E_SELECTED_VISION] 	= VisionObject;

		for(int i=0; i<btnArray.Length; ++i)
		{
			if(btnArray[i] == null)
			{
				Utility.LogError("Btn Array Error : " + i);
			}
			else
			{
				UIButtonScale uBtnTween = btnArray[i].AddComponent<UIButtonScale>();
				uBtnTween.tweenTarget = btnArray[i].transform;
				// Pressing scales the button to 1.3 on every axis.
				uBtnTween.pressed = new Vector3(m_fChangeScale, m_fChangeScale, m_fChangeScale);
			}
		}
	}

	public void AllActiveButton(bool isActive)
	{
		if(btnArray == null)
		{
			Init();
		}

		UISprite sprite = null;

		for(int i=0; i<btnArray.Length; ++i)
		{
			
			
			// The UIButtonMessage is re-enabled only on buttons that have a sprite in their
			// children.
			sprite = btnArray[i].GetComponentInChildren<UISprite>();
			
			if(sprite != null)
			{
				sprite.color = isActive == true ? Color.white : Color.gray;
				btnArray[i].GetComponent<UIButtonMessage>().enabled = true;
			}
		}

		// The quest locks run after the loop, so they override the white or gray tint; vision has
		// no lock here.
		if(!QuestManager.Instance.IsClearQuest(SettingManager.QuestDefineInstance.GetNoteNFlash))
		{
			sprite = btnArray[(int)ENUM_SelectedButton.E_SELECTED_NOTE].GetComponentInChildren<UISprite>();
			
			if(sprite != null)
			{
				sprite.color =darkGray;
			}
			btnArray[(int)ENUM_SelectedButton.E_SELECTED_NOTE].GetComponent<UIButtonMessage>().enabled = false;
		}

		if(!QuestManager.Instance.IsClearQuest(SettingManager.QuestDefineInstance.GetMap))
		{
			sprite = btnArray[(int)ENUM_SelectedButton.E_SELECTED_MAP].GetComponentInChildren<UISprite>();
			
			if(sprite != null)
			{
				sprite.color = darkGray;
			}
			btnArray[(int)ENUM_SelectedButton.E_SELECTED_MAP].GetComponent<UIButtonMessage>().enabled = false;
		}

		if(!QuestManager.Instance.IsClearQuest(SettingManager.QuestDefineInstance.GetBag))
		{
			sprite = btnArray[(int)ENUM_SelectedButton.E_SELECTED_BAG].GetComponentInChildren<UISprite>();
			
			if(sprite != null)
			{
				sprite.color = darkGray;
			}
			btnArray[(int)ENUM_SelectedButton.E_SELECTED_BAG].GetComponent<UIButtonMessage>().enabled = false;
		}
	}

	public void ActiveButton(ENUM_SelectedButton eSelectedBtn)
	{
		if(btnArray == null)
		{
			Init();
		}

		AllActiveButton(false);

		UISprite sprite = null;

		// Everything is already gray, so E_SELECTED_NONE leaves no button highlighted.
		if(eSelectedBtn == ENUM_SelectedButton.E_SELECTED_NONE)
			return;

		// Only the tint changes, so a quest-locked button turns white while its UIButtonMessage
		// stays disabled.
		sprite = btnArray[(int)eSelectedBtn].GetComponentInChildren<UISprite>();

		if(sprite != null)
		{
			sprite.color = Color.white;
		}
	}

	/// <summary>
	/// Each click handler logs and does nothing when UiManager has no instance.
	/// </summary>
	private void OnClickNote()
	{
		if(UiManager.Instance == null)
		{
			Utility.LogError("OnClickNote fail / UiManager.Instance == null");
			return;
		}

		UiManager.Instance.ClickNote();
	}

	private void OnClickBag()
	{
		if(UiManager.Instance == null)
		{
			Utility.LogError("OnClickBag fail / UiManager.Instance == null");
			return;
		}

		UiManager.Instance.ClickBag();
	}

	private void OnClickMap()
	{
		if(UiManager.Instance == null)
		{
			Utility.LogError("OnClickMap fail / UiManager.Instance == null");
			return;
		}

		UiManager.Instance.ClickMap();
	}

	private void OnClickVision()
	{
		if(UiManager.Instance == null)
		{
			Utility.LogError("OnClickVision fail / UiManager.Instance == null");
			return;
		}

		UiManager.Instance.ClickVision();
	}
}
