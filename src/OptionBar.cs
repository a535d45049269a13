/*
 * Drives one option row that is either a text selector cycling through strings or a slider whose
 * fill rate runs from 0 to 1. SetInitText or SetInitBar picks the mode and resets the row to
 * inactive. While isInputCheck is false, clicks only ask the parent OptionUiManager to select
 * goSelectText, and Update ignores keys and dragging. Once the row is active, keys, arrow clicks,
 * label clicks and handle drags change the value, and each change calls the registered updateFunc.
 * Text changes are throttled by inputWaitTime, which Update counts down per frame.
 */
using UnityEngine;
using GoogleFu;
using GoogleFu.builtin;

public class OptionBar : MonoBehaviour 
{	
	public enum E_OptionType
	{
		TEXT,
		BAR
	}

	/// <summary>
	/// Step applied to selectTextValue for a right move; textLeftValue is the left step.
	/// </summary>
	const int textRightValue = 1;
	const int textLeftValue = -1;
	/// <summary>
	/// Subtracted from inputWaitTime once per active frame, not per second. With the default 0.1
	/// delay, text changes are about ten frames apart.
	/// </summary>
	const float inputDelayReduceValue = 0.01f;
	[SerializeField] UILabel 		labelSelectText = null;
	[SerializeField] GameObject 	goSelectBar = null;
	[SerializeField] UISprite 		uiSpriteBar = null;
	[SerializeField] UISprite 		uiBackSpriteBar = null;
	[SerializeField] Transform 		tmLeftArrowTarget = null;
	[SerializeField] Transform 		tmRightArrowTarget = null;
	[SerializeField] Transform 		tmArrow = null;
	[SerializeField] UISprite 		spriteLeftArrow = null;
	[SerializeField] UISprite 		spriteRightArrow = null;
	/// <summary>
	/// Fill change per left or right press in BAR mode.
	/// </summary>
	float							barAddValue = 0.01f;
	[SerializeField] float			inputDelayTime = 0.1f;

	/// <summary>
	/// Object handed to OptionUiManager.ClickBtn when this inactive row is clicked.
	/// </summary>
	GameObject		goSelectText = null;

	Color			activeColor = Color.white;
	Color			dimColor = Color.gray;

	string[]		selectTextArray = null;
	float			inputWaitTime = 0f;
	bool			isInputCheck = false;
	int				selectTextValue = 0;
	float			barFillValue = 0;
	bool			arrowPress = false;

	/// <summary>
	/// Invoked after every text or bar change, including the SetSpriteBar call inside SetInitBar.
	/// </summary>
	Utility.EventFunc	updateFunc = null;

	E_OptionType	_optionType = E_OptionType.BAR;

	public void SetUpdateEvent(Utility.EventFunc eventFunc)
	{
		updateFunc = eventFunc;
	}

	public void SetSelectText(GameObject go)
	{
		goSelectText = go;
	}

	// Use this for initialization
	void Start () 
	{
		// Without both arrow sprites no click handlers are wired, so the row responds only to keys
		// once active.
		if(spriteLeftArrow == null || spriteRightArrow == null)
		{
			return ;
		}
		Utility.SetButtonMessage(spriteLeftArrow.gameObject, gameObject, "SetBarLeft", UIButtonMessage.Trigger.OnClick);
		Utility.SetButtonMessage(spriteRightArrow.gameObject, gameObject, "SetBarRight", UIButtonMessage.Trigger.OnClick);
		Utility.SetButtonMessage(tmArrow.gameObject, gameObject, "ArrowPress", UIButtonMessage.Trigger.OnPress);
		Utility.SetButtonMessage(labelSelectText.gameObject, gameObject, "LabelClick", UIButtonMessage.Trigger.OnClick, 6.0f, 1.2f);
	}

	/// <summary>
	/// A label click on an inactive row only requests selection. On an active row it advances the
	/// text by one and wraps at the end.
	/// </summary>
	void LabelClick()
	{
		ClickActiveEvent();
		if(isInputCheck == false)
		{
			return ;
		}
		SetLabelText(textRightValue);
	}

	/// <summary>
	/// Arms dragging, which UpdateDragArrow follows each active frame until the left mouse button
	/// comes up.
	/// </summary>
	void ArrowPress()
	{
		if(arrowPress == false)
		{
			arrowPress = true;
		}
		ClickActiveEvent();
	}

	void ClickActiveEvent()
	{
		if(isInputCheck == false && goSelectText != null)
		{
			OptionUiManager optionUiScript = this.gameObject.GetComponentInParent<OptionUiManager>();
			if(optionUiScript == null)
			{
				return ;
			}
			optionUiScript.ClickBtn(goSelectText);
		}
	}

	/// <summary>
	/// Moves the handle to the pointer's X in world space, keeping its own Y and Z, then derives
	/// the fill from its local X.
	/// </summary>
	void UpdateDragArrow()
	{
		if(arrowPress == false)
		{
			return ;
		}

		if(Input.GetMouseButtonUp(0) == true)
		{
			arrowPress = false;
			return ;
		}

		// The camera is looked up by name every drag frame; without it the drag does nothing.
		GameObject uiCameraGo = GameObject.Find("UICamera");
		if(uiCameraGo == null)
		{
			return ;
		}
		
		Camera useCamera = uiCameraGo.GetComponent<Camera>();
		Vector3 mousepos = useCamera.ScreenToWorldPoint(Input.mousePosition);
		mousepos = new Vector3(mousepos.x, tmArrow.position.y, tmArrow.position.z);

		float barMaxLength = tmRightArrowTarget.localPosition.x - tmLeftArrowTarget.localPosition.x;
		tmArrow.position = mousepos;
		float currnetBarLength = tmArrow.localPosition.x - tmLeftArrowTarget.localPosition.x;
		// The fill rate is the handle's offset from the left target over the bar width; 30 units
		// into a 120-unit bar gives 0.25. Past either end it stays 0 or 1, as SetSpriteBar draws it.
		float currentValue = currnetBarLength / barMaxLength;
		barFillValue = Mathf.Clamp01(currentValue);
		SetSpriteBar(currentValue);
	}

	public int GetSelectTextValue()
	{
		return selectTextValue;
	}

	public float GetSelectBarFillValue()
	{
		return barFillValue;
	}

	/// <summary>
	/// Deactivating also cancels an ongoing drag and dims every control.
	/// </summary>
	public void SetInputKey(bool isInputKey)
	{
		isInputCheck = isInputKey;

		if(isInputCheck == true)
		{
			SetBtnColor(activeColor);
		}
		else
		{
			arrowPress = false;
			SetBtnColor(dimColor);
		}
	}

	void SetBtnColor(Color color)
	{
		spriteLeftArrow.color = color;
		spriteRightArrow.color = color;
		tmArrow.GetComponent<UISprite>().color = color;
		uiSpriteBar.color = color;
		labelSelectText.color = color;
	}

	/// <summary>
	/// selectValue must be a valid index into textArray. With an empty or null array, the error is
	/// logged and the old value and label text remain.
	/// </summary>
	public void SetInitText(string[] textArray, int selectValue)
	{
		labelSelectText.gameObject.SetActive(true);
		goSelectBar.SetActive(false);

		selectTextArray = textArray;
		_optionType = E_OptionType.TEXT;

		if(selectTextArray == null || selectTextArray.Length == 0)
		{
			Utility.LogError("SelectTextArray null or selectValue error");
			return ;
		}

		selectTextValue = selectValue;
		labelSelectText.text = selectTextArray[selectTextValue];
		isInputCheck = false;
	}

	void SetLabelText(int addValue)
	{
		if(selectTextArray == null || selectTextArray.Length == 0)
		{
			return ;
		}

		// Changes are dropped until Update has counted inputWaitTime back to zero or below.
		if(inputWaitTime > 0)
		{
			return ;
		}
		inputWaitTime = inputDelayTime;

		selectTextValue += addValue;
		// Wraps both ways: with three strings, +1 from index 2 gives 0 and -1 from 0 gives 2.
		if(selectTextValue < 0)
		{
			selectTextValue = selectTextArray.Length - 1;
		}
		else if(selectTextValue > selectTextArray.Length - 1)
		{
			selectTextValue = 0;
		}
		labelSelectText.text = selectTextArray[selectTextValue];

		if(updateFunc != null)
		{
			updateFunc();
		}
	}

	void SetSpriteBarAdd(float addValue)
	{
		// Clamped so the stored value stays in 0..1; 0.995 plus 0.01 becomes 1.
		barFillValue += addValue;
		if(barFillValue < 0)
		{
			barFillValue = 0;
		}
		else if(barFillValue > 1)
		{
			barFillValue = 1;
		}
		SetSpriteBar(barFillValue);
	}

	void SetSpriteBar(float rate)
	{
		if(rate < 0)
		{
			rate = 0;
		}
		else if(rate > 1)
		{
			rate = 1;
		}

		uiSpriteBar.fillAmount = rate;
		// The handle sits at the same fraction of the distance between the two targets. With
		// targets at -60 and 60 and rate 0.25, it lands at -30.
		float barMaxLength = tmRightArrowTarget.localPosition.x - tmLeftArrowTarget.localPosition.x;
		Vector3 newArrowPos = new Vector3(tmLeftArrowTarget.localPosition.x + (barMaxLength * rate), tmLeftArrowTarget.localPosition.y, tmLeftArrowTarget.localPosition.z);
		tmArrow.localPosition = newArrowPos;

		if(updateFunc != null)
		{
			updateFunc();
		}
	}

	/// <summary>
	/// Ignored while inactive; otherwise BAR mode steps the fill and TEXT mode steps the string.
	/// </summary>
	public void SetBarRight()
	{
		if(isInputCheck == false)
		{
			return ;
		}

		switch(_optionType)
		{
		case E_OptionType.BAR:
			SetSpriteBarAdd(barAddValue);
			break;
		case E_OptionType.TEXT:
			SetLabelText(textRightValue);
			break;
		default:
			break;
		}
	}

	public void SetBarLeft()
	{
		if(isInputCheck == false)
		{
			return ;
		}

		switch(_optionType)
		{
		case E_OptionType.BAR:
			SetSpriteBarAdd(barAddValue * (-1));
			break;
		case E_OptionType.TEXT:
			SetLabelText(textLeftValue);
			break;
		default:
			break;
		}
	}

	public void SetInitBar(float value)
	{
		_optionType = E_OptionType.BAR;
		labelSelectText.gameObject.SetActive(false);
		goSelectBar.SetActive(true);
		// Stored as given; only the drawing in SetSpriteBar clamps it to 0..1.
		barFillValue = value;
		SetSpriteBar(barFillValue);
		isInputCheck = false;
	}

	void Update()
	{
		if(isInputCheck == false)
		{
			return ;
		}

		UpdateDragArrow();

		if(inputWaitTime > 0)
		{
			inputWaitTime -= inputDelayReduceValue;
		}

		// Right is checked first, so holding both keys moves only right.
		if(SettingManager.PlayerInstance().OnRightKey(false) == true)
		{
			SetBarRight();
		}
		else if(SettingManager.PlayerInstance().OnLeftKey(false) == true)
		{
			SetBarLeft();
		}
	}
}
