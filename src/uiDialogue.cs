using UnityEngine;
using GoogleFu;

/// <summary>
/// The dialogue box on the DialogueUi prefab. DialogueManager drives it: a conversation (DialogueText
/// rows, one line a press), a system message, or a yes/no question. Each line types out through
/// DialogueManager's typewriter; a press while it types shows the whole line.
/// </summary>
public class uiDialogue : MonoBehaviour
{
	private enum E_DialogueMode
	{
		NONE,
		DIALOGUE,
		MESSAGE,
		YES_NO,
	}

	public UILabel nameLabel;
	public UILabel text1Label;
	public UILabel text2Label;

	/// <summary>
	/// Arrow beside the chosen line of a choice or the chosen answer; a sibling of all the labels.
	/// </summary>
	[SerializeField]
	private Transform tmSelectArrow;
	/// <summary>
	/// Yes and no labels of a yes/no question (siblings of the arrow); the arrow moves between them.
	/// </summary>
	[SerializeField]
	private UILabel yesLabel;
	[SerializeField]
	private UILabel noLabel;
	[SerializeField]
	private float selectArrowOffsetX = 30f;

	/// <summary>
	/// Seconds after a show or an advance in which input is ignored, so the press that opened the
	/// box does not also close or advance it.
	/// </summary>
	[SerializeField]
	private float waitInputTime = 0.1f;

	private E_DialogueMode eMode = E_DialogueMode.NONE;

	private string[] rowIds;
	private int listIndex;
	private DialogueTextRow currentRow;
	private bool isChoiceLine;

	/// <summary>
	/// 0 = first choice (or yes), 1 = second choice (or no).
	/// </summary>
	private int selectNum;

	private MoveChar.NavigatorFunc yesFunc;
	private MoveChar.NavigatorFunc noFunc;

	private bool isInputOn;
	private float waitEndTime;

	private string fullText1 = string.Empty;
	private string fullText2 = string.Empty;
	/// <summary>
	/// 0: no typing, 1: the first line types, 2: the second line types.
	/// </summary>
	private int typingLine;

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		StopTyping();
		eMode = E_DialogueMode.NONE;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Starts a conversation: the DialogueText rows of rowIds in order, the first one shown at once.
	/// </summary>
	public void SetInit(string[] rowIds)
	{
		eMode = E_DialogueMode.DIALOGUE;
		this.rowIds = rowIds;
		listIndex = 0;
		isInputOn = false;
		SetYesNoActive(false);

		if (rowIds == null || rowIds.Length == 0)
		{
			Utility.LogError("Dialogue rowIds empty");
			currentRow = null;
			return;
		}

		ShowRow(rowIds[listIndex]);
	}

	/// <summary>
	/// Latches the advance press (interaction key or left click) for the next ShowDialogue. The end
	/// fade of the navigator (isFadeEvent) is the navigator's own; the press counts either way.
	/// </summary>
	public void InputEvent(bool isFadeEvent)
	{
		if (SettingManager.PlayerInstance().OnInteractionKey() || Input.GetMouseButtonDown(0))
		{
			isInputOn = true;
		}
	}

	/// <summary>
	/// Acts on a latched press: finishes a typing line, or goes to the next line (the chosen branch
	/// on a choice line). Returns false once the line on screen is the last one, so the next press
	/// ends the conversation.
	/// </summary>
	public bool ShowDialogue()
	{
		if (eMode != E_DialogueMode.DIALOGUE || currentRow == null)
		{
			return false;
		}

		if (isInputOn == false)
		{
			return HasNextLine();
		}
		isInputOn = false;

		if (typingLine != 0)
		{
			CompleteTyping();
			StartWaitInput();
			return HasNextLine();
		}

		string nextId = string.Empty;
		if (isChoiceLine)
		{
			nextId = (selectNum == 0) ? currentRow._selectnextid1 : currentRow._selectnextid2;
		}

		if (string.IsNullOrEmpty(nextId))
		{
			if (listIndex + 1 >= rowIds.Length)
			{
				return false;
			}
			listIndex++;
			nextId = rowIds[listIndex];
		}

		ShowRow(nextId);
		return HasNextLine();
	}

	public bool IsWaitInputTime()
	{
		return Time.time < waitEndTime;
	}

	/// <summary>
	/// The back key may end the conversation only on lines that allow it, never during a message or
	/// a yes/no question (their coroutine must close them).
	/// </summary>
	public bool CheckCancelPossible()
	{
		if (eMode == E_DialogueMode.MESSAGE || eMode == E_DialogueMode.YES_NO)
		{
			return false;
		}

		if (currentRow == null)
		{
			return true;
		}

		return currentRow._cancelpossible;
	}

	public void ShowMessage(string text)
	{
		ShowSystemText(text);
		eMode = E_DialogueMode.MESSAGE;
		SetYesNoActive(false);
	}

	public void ShowSelectYesNoMessage(string text, MoveChar.NavigatorFunc yesFunc, MoveChar.NavigatorFunc noFunc)
	{
		ShowSystemText(text);
		eMode = E_DialogueMode.YES_NO;
		this.yesFunc = yesFunc;
		this.noFunc = noFunc;
		SetYesNoActive(true);
		selectNum = 0;
		SetArrowPosition();
	}

	public void ArrowUp()
	{
		if (IsSelectShown() == false)
		{
			return;
		}
		selectNum = 0;
		SetArrowPosition();
	}

	public void ArrowDown()
	{
		if (IsSelectShown() == false)
		{
			return;
		}
		selectNum = 1;
		SetArrowPosition();
	}

	/// <summary>
	/// Runs the yes or no callback, whichever the arrow is on.
	/// </summary>
	public void EventSelect()
	{
		if (eMode != E_DialogueMode.YES_NO)
		{
			return;
		}

		MoveChar.NavigatorFunc selectFunc = (selectNum == 0) ? yesFunc : noFunc;
		yesFunc = null;
		noFunc = null;
		if (selectFunc != null)
		{
			selectFunc();
		}
	}

	private void Update()
	{
		if (typingLine == 0)
		{
			return;
		}

		if (DialogueManager.Instance.CheckWaitShowTextAni())
		{
			return;
		}

		// The first line has finished typing: the second one types next.
		if (typingLine == 1 && string.IsNullOrEmpty(fullText2) == false)
		{
			typingLine = 2;
			text2Label.text = fullText2;
			DialogueManager.Instance.ShowAniTextInit();
			DialogueManager.Instance.ShowAniTextProcess(text2Label);
			return;
		}

		typingLine = 0;
	}

	private void ShowRow(string rowId)
	{
		StopTyping();
		currentRow = DBRoader.Instance.GetDialogueText(rowId);
		if (currentRow == null)
		{
			Utility.LogError("Not Found DialogueText: " + rowId);
			nameLabel.text = string.Empty;
			text1Label.text = string.Empty;
			text2Label.text = string.Empty;
			isChoiceLine = false;
			SetArrowActive(false);
			return;
		}

		nameLabel.text = DBRoader.Instance.GetCharName(currentRow._nameid);

		isChoiceLine = currentRow._isselect;
		if (isChoiceLine)
		{
			// The two lines are the two choices, shown whole, with the arrow on the first.
			text1Label.text = GetTextOrEmpty(currentRow._textid1);
			text2Label.text = GetTextOrEmpty(currentRow._textid2);
			selectNum = 0;
			SetArrowPosition();
		}
		else
		{
			SetArrowActive(false);
			StartTyping(GetTextOrEmpty(currentRow._textid1), GetTextOrEmpty(currentRow._textid2));
		}

		StartWaitInput();
	}

	private bool HasNextLine()
	{
		if (currentRow == null)
		{
			return false;
		}
		return isChoiceLine || listIndex + 1 < rowIds.Length;
	}

	private void ShowSystemText(string text)
	{
		StopTyping();
		Show();
		currentRow = null;
		isChoiceLine = false;
		nameLabel.text = string.Empty;
		text1Label.text = text;
		text2Label.text = string.Empty;
		SetArrowActive(false);
		StartWaitInput();
	}

	private void StartWaitInput()
	{
		waitEndTime = Time.time + waitInputTime;
	}

	private void StartTyping(string text1, string text2)
	{
		fullText1 = text1;
		fullText2 = text2;
		text1Label.text = fullText1;
		text2Label.text = string.Empty;

		typingLine = 1;
		DialogueManager.Instance.ShowAniTextInit();
		DialogueManager.Instance.ShowAniTextProcess(text1Label);
	}

	private void CompleteTyping()
	{
		StopTyping();
		text1Label.text = fullText1;
		text2Label.text = fullText2;
	}

	private void StopTyping()
	{
		if (typingLine == 0)
		{
			return;
		}
		typingLine = 0;
		DialogueManager.Instance.StopCoroutine("ShowAniTextCoroutine");
		DialogueManager.Instance.ShowAniTextInit();
	}

	private bool IsSelectShown()
	{
		return eMode == E_DialogueMode.YES_NO || (eMode == E_DialogueMode.DIALOGUE && isChoiceLine);
	}

	private void SetYesNoActive(bool isActive)
	{
		if (yesLabel != null)
		{
			yesLabel.gameObject.SetActive(isActive);
		}
		if (noLabel != null)
		{
			noLabel.gameObject.SetActive(isActive);
		}
	}

	private void SetArrowActive(bool isActive)
	{
		if (tmSelectArrow != null)
		{
			tmSelectArrow.gameObject.SetActive(isActive);
		}
	}

	/// <summary>
	/// Puts the arrow left of the chosen label: the two lines of a choice, or yes/no of a question.
	/// </summary>
	private void SetArrowPosition()
	{
		if (tmSelectArrow == null)
		{
			return;
		}

		UILabel targetLabel = null;
		if (eMode == E_DialogueMode.YES_NO)
		{
			targetLabel = (selectNum == 0) ? yesLabel : noLabel;
		}
		else
		{
			targetLabel = (selectNum == 0) ? text1Label : text2Label;
		}

		if (targetLabel == null)
		{
			return;
		}

		tmSelectArrow.gameObject.SetActive(true);
		Vector3 labelPos = targetLabel.transform.localPosition;
		tmSelectArrow.localPosition = new Vector3(labelPos.x - selectArrowOffsetX, labelPos.y, labelPos.z);
	}

	/// <summary>
	/// An empty text id is a blank line (DBRoader.GetText would show an error text for it).
	/// </summary>
	private string GetTextOrEmpty(string textId)
	{
		if (string.IsNullOrEmpty(textId))
		{
			return string.Empty;
		}
		return DBRoader.Instance.GetText(textId);
	}
}
