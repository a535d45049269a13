/*
 * Builds a scrollable notes screen from the item database, one text entry per Note item, sorted
 * into five category pages by the last digit of the item type. Show creates every entry once and
 * fills dicNoteItemList. Later page changes only toggle which entries are active and point
 * curNoteItemList at that page's list. selectNoteNum indexes curNoteItemList, and
 * viewStartNum..viewEndNum track the rows inside the visible window. ArrowUp and ArrowDown are the
 * only paths that move the selection; clicks, mouse drags and the key coroutine call them. Each
 * move also scrolls the grid, moves the arrow marker and refreshes the description labels.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using GoogleFu;
using GoogleFu.builtin;

public class NoteManager : UiBase
{
	/// <summary>
	/// Number of category pages; the dictionary keys and the clamp in SetCategoryPage run from 0 to
	/// categoryMax - 1.
	/// </summary>
	const int categoryMax = 5;

	[SerializeField] UILabel		labelDesTitle = null;
	[SerializeField] UILabel		labelDes1 = null;
	[SerializeField] UILabel		labelDes2 = null;
	[SerializeField] GameObject		goArrow = null;
	[SerializeField] GameObject		noteItemTemp = null;
	[SerializeField] UIGrid			uiGrid = null;
	[SerializeField] UIImageButton[] categoryBtnArray = null;

	/// <summary>
	/// Grid Y captured in Show; SetCategoryPage restores it to scroll a page back to its top.
	/// </summary>
	float				gridStartPosY = 0f;
	/// <summary>
	/// One row's height; each scroll step shifts the grid by this much.
	/// </summary>
	float				moveHeight = 0f;
	/// <summary>
	/// Index into curNoteItemList, not into totalNoteItemList.
	/// </summary>
	int 				selectNoteNum;

	/// <summary>
	/// Index of the first row in the visible window; viewEndNum is the last, and SetCategoryPage
	/// sets the window to 0..11.
	/// </summary>
	int 				viewStartNum;
	int 				viewEndNum;

	/// <summary>
	/// Holds the same list object as one dicNoteItemList entry, so it shares that page's items
	/// rather than owning a copy.
	/// </summary>
	List<NoteItem>		curNoteItemList = new List<NoteItem>();
	List<NoteItem>		totalNoteItemList = new List<NoteItem>();
	Dictionary<int, List<NoteItem>> dicNoteItemList = new Dictionary<int, List<NoteItem>>();

	/// <summary>
	/// Starts at -1 so the first SetCategoryPage call never matches it and skips the page setup.
	/// </summary>
	int					selectCategoryNum = -1;

	public override void Show()
	{
		// Read before any scrolling so the top position is known.
		gridStartPosY = uiGrid.transform.localPosition.y;
		moveHeight = uiGrid.cellHeight;

		List<ItemDataRow> itemRowList = DBRoader.Instance.GetItemDB().Rows;
		noteItemTemp.SetActive(false);

		// 전체 노트 정보 셋팅
		for(int i = 0; i < itemRowList.Count; i++)
		{
			if(itemRowList[i]._type.Contains(Item.E_ItemType.Note.ToString()) == true)
			{
				NoteItem noteItem = new NoteItem();
				// The item's owned count at the same row index decides whether the note shows as
				// collected.
				noteItem.isGet = ItemManager.Instance.GetItemCountForRowNum(i) > 0 ? true : false;
				noteItem.itemRow = itemRowList[i];
				noteItem.itemId = DBRoader.Instance.GetItemDB().rowNames[i];
				totalNoteItemList.Add(noteItem);
			}
		}

		// 노트 카테고리별 정보 셋팅
		dicNoteItemList.Clear();
		for(int i = 0; i < categoryMax; i++)
		{
			dicNoteItemList.Add(i, new List<NoteItem>());
		}

		for(int j = 0; j < totalNoteItemList.Count; j++)
		{
			// Each note gets its own copy of the hidden template, made active so it can be shown
			// later.
			GameObject createGo = (GameObject) Instantiate(noteItemTemp);
			createGo.name = "Note_" + j.ToString();
			createGo.SetActive(true);
			totalNoteItemList[j].go = createGo;

			UILabel uiLabel = createGo.GetComponent<UILabel>();
			if(totalNoteItemList[j].isGet == true)
			{
				uiLabel.color = Color.black;
				uiLabel.text = DBRoader.Instance.GetText(totalNoteItemList[j].itemRow._itemnameid);
			}
			else
			{
				uiLabel.color = Color.gray;
				uiLabel.text = DBRoader.Instance.GetText(SettingManager.StringDefineInstance.EmptyNoteString);
			}
			createGo.transform.parent = uiGrid.transform;

			// The type's last character is the category: a type ending in "3" goes into list 2. If
			// that character is not a digit, the note gets an object but joins no page.
			string findType = totalNoteItemList[j].itemRow._type.Substring(totalNoteItemList[j].itemRow._type.Length - 1);
			int typeNum = 0;
			if(Int32.TryParse(findType, out typeNum) == true)
			{
				dicNoteItemList[typeNum - 1].Add(totalNoteItemList[j]);
			}
		}

		// Resets the guard so SetCategoryPage(0) always rebuilds page 0.
		selectCategoryNum = -1;
		SetCategoryPage(0);

		// Runs after page 0 is built, so it can jump from there to the page holding the most
		// recently obtained note.
		SearchLastGetNote();

		UiManager.Instance.PlayerUIShowMode(true);
		// Started by name so Hide can stop it by the same name.
		StartCoroutine ("KeyInputCoroutine");
	}

	void OnPress()
	{
		// Drag scrolling runs only while the pointer is held; OnRelease stops it by name.
		StartCoroutine("MouseScrool");
	}

	void OnRelease()
	{
		StopCoroutine("MouseScrool");
	}

	Vector3 movePrevPos = Vector3.zero;
	/// <summary>
	/// Samples the pointer every 0.1 s and moves one row per sample. Vertical moves under 5 pixels
	/// are ignored. Input.mousePosition grows upward, so dragging down selects the row above and
	/// dragging up selects the row below.
	/// </summary>
	IEnumerator MouseScrool()
	{
		Vector3 curMoveMousePos = Vector3.zero;
		float distance = 0f;
		while(true)
		{
			movePrevPos = Input.mousePosition;
			yield return new WaitForSeconds(0.1f);
			curMoveMousePos = Input.mousePosition;

			distance = Mathf.Abs(curMoveMousePos.y - movePrevPos.y);

			if (distance < 5f)
			{
				continue;
			}

			if(movePrevPos.y > curMoveMousePos.y)
			{
				ArrowUp();
			}
			else if(movePrevPos.y < curMoveMousePos.y)
			{
				ArrowDown();
			}
		}
	}

	/// <summary>
	/// Turns a click on a note into repeated single-row moves so scrolling stays consistent. With
	/// row 2 selected, clicking row 5 gives an offset of 3 and three ArrowDown calls. A click on an
	/// object not in the current page leaves the offset at 0 and does nothing.
	/// </summary>
	void ClickText(GameObject go)
	{
		if(curNoteItemList == null)
		{
			return ;
		}

		int goNoteIndex = 0;
		for(int i = 0; i < curNoteItemList.Count; i++)
		{
			if(go == curNoteItemList[i].go)
			{
				goNoteIndex = i - selectNoteNum;
				break;
			}
		}

		int keyMoveCount = Mathf.Abs(goNoteIndex);

		if(goNoteIndex > 0)
		{
			for(int i = 0; i < keyMoveCount; i++) 
			{
				ArrowDown();
			}
		}
		else if(goNoteIndex < 0)
		{
			for(int i = 0; i < keyMoveCount; i++) 
			{
				ArrowUp();
			}
		}
	}

	/// <summary>
	/// Matches the clicked object against the sprite child of each category button; button i opens
	/// page i. Buttons without a sprite child are skipped.
	/// </summary>
	void ClickCategory(GameObject go)
	{
		UISprite find = null;
		for (int i = 0; i < categoryBtnArray.Length; i++) 
		{
			find = categoryBtnArray[i].GetComponentInChildren<UISprite>();
			if (find == null)
			{
				continue;
			}

			if (go == find.gameObject)
			{
				SetCategoryPage(i);
				break;
			}
		}
	}

	/// <summary>
	/// Opens the page holding ItemManager's last obtained note and selects it. The first category
	/// in key order that contains the id wins.
	/// </summary>
	void SearchLastGetNote()
	{
		string lastNoteId = ItemManager.Instance.lastGetNoteId;
		
		if(string.IsNullOrEmpty(lastNoteId) == true)
		{
			return ;
		}
		
		int findCategory = -1;
		int findIndex = -1;
		List<NoteItem> findNoteItemList = null;
		
		// findCategory is set on every pass; a note in no category leaves findIndex -1 and the
		// first page as it is.
		for(int categoryNum = 0; categoryNum < dicNoteItemList.Count; categoryNum++)
		{
			findNoteItemList = dicNoteItemList[categoryNum];
			findCategory = categoryNum;
			if(findNoteItemList != null)
			{
				for(int j = 0; j < findNoteItemList.Count; j++)
				{
					if(findNoteItemList[j].itemId.Equals(lastNoteId) == true)
					{
						findIndex = j;
						break;
					}
				}
			}
			if(findIndex != -1)
			{
				break;
			}
		}
		
		if(findIndex == -1)
		{
			return ;
		}

		// Rebuilds the page with the window at 0..11 before the selection and window are moved
		// below.
		SetCategoryPage(findCategory);
		selectNoteNum = findIndex;
		ShowDesText(curNoteItemList[selectNoteNum]);
		// Scrolls only when the note lies below the window. With viewEndNum 11 and findIndex 14,
		// the window shifts by 3 to 3..14 and the grid rises by three row heights.
		if(viewEndNum < findIndex)
		{
			int diffCount = findIndex - viewEndNum;
			viewStartNum += diffCount;
			viewEndNum += diffCount;
			
			uiGrid.transform.localPosition = 
				new Vector3(uiGrid.transform.localPosition.x, 
				            uiGrid.transform.localPosition.y + moveHeight * diffCount, 
				            uiGrid.transform.localPosition.z);
		}

		ResetArrowPos();
	}

	public override void Hide()
	{
		UiManager.Instance.PlayerUIShowMode(false);
		StopCoroutine ("KeyInputCoroutine");
		// Destroying the object also ends any drag coroutine still running on it.
		Destroy(this.gameObject);
	}

	/// <summary>
	/// Adds to the labels' current scale rather than setting it, so each call shrinks them again.
	/// For Korean, a title at scale 30 becomes 25 and a description at 30 becomes 23; z is left
	/// alone.
	/// </summary>
	void InitFontSize()
	{
		float descriptionScaleValue = 0;
		float desTitleScaleValue = 0;
		if(ApplicationManager.forceLanguege == ApplicationManager.E_Languege.Korean)
		{
			desTitleScaleValue -= 5.0f;
			descriptionScaleValue -= 7.0f;
		}

		labelDesTitle.transform.localScale = labelDesTitle.transform.localScale + new Vector3(desTitleScaleValue, desTitleScaleValue, 0.0f);
		labelDes1.transform.localScale = labelDes1.transform.localScale + new Vector3(descriptionScaleValue, descriptionScaleValue, 0.0f);
		labelDes2.transform.localScale = labelDes2.transform.localScale + new Vector3(descriptionScaleValue, descriptionScaleValue, 0.0f);
	}

	void SetCategoryPage(int num)
	{
		// Keeps page turns in range. Pressing left on page 0 clamps to 0, matches the current page
		// and changes nothing, though LeftPage has already played its sound.
		num = Mathf.Clamp (num, 0, categoryMax - 1);

		// A reselect of the same category keeps its scroll and selection; another one scrolls to
		// the top.
		if(selectCategoryNum == num)
		{
			return ;
		}

		uiGrid.transform.localPosition = 
			new Vector3(uiGrid.transform.localPosition.x, 
			            gridStartPosY, 
			            uiGrid.transform.localPosition.z);

		// num also indexes categoryBtnArray, so the array needs an entry for every category. Only
		// the chosen page's button ends up enabled.
		for (int i = 0; i < categoryBtnArray.Length; i++) 
		{
			categoryBtnArray[i].isEnabled = false;
		}

		categoryBtnArray [num].isEnabled = true;

		// Hides every note first, then shows only this page's notes before the grid repositions
		// them.
		for(int i = 0; i < totalNoteItemList.Count; i++)
		{
			totalNoteItemList[i].go.SetActive(false); 
		}

		curNoteItemList = dicNoteItemList[num];

		for(int i = 0; i < curNoteItemList.Count; i++)
		{
			curNoteItemList[i].go.SetActive(true);
		}

		selectCategoryNum = num;

		uiGrid.repositionNow = true;
		viewStartNum = 0;
		// The window is 12 rows, 0 through 11.
		viewEndNum = 11;
		selectNoteNum = 0;
		ShowDesText(curNoteItemList[selectNoteNum]);
		ResetArrowPos();
	}

	void LeftPage()
	{
		AudioManager.Instance.Play2dEffect(AudioManager.E_FxSound.MAP);
		SetCategoryPage(selectCategoryNum - 1);
	}

	void RightPage()
	{
		AudioManager.Instance.Play2dEffect(AudioManager.E_FxSound.MAP);
		SetCategoryPage(selectCategoryNum + 1);
	}

	/// <summary>
	/// Polls every 0.09 s until Hide stops it. The four keys are checked independently, so up and
	/// down pressed together cancel within one tick.
	/// </summary>
	IEnumerator KeyInputCoroutine()
	{
		bool isExit = false;
		while(isExit == false)
		{
			yield return new WaitForSeconds(0.09f);

			if(SettingManager.PlayerInstance().OnUpKey(false) == true)
			{
				ArrowUp();
			}
			if(SettingManager.PlayerInstance().OnDownKey(false) == true)
			{
				ArrowDown();
			}
			if(SettingManager.PlayerInstance().OnLeftKey(false) == true)
			{
				LeftPage();
			}
			if(SettingManager.PlayerInstance().OnRightKey(false) == true)
			{
				RightPage();
			}
		}
	}
	
	void ArrowUp()
	{
		// At the top row the index is clamped back and the method returns without touching the
		// view or labels.
		selectNoteNum--;

		if(selectNoteNum < 0)
		{
			selectNoteNum = 0;
			return ;
		}

		// Moving above the window lowers the grid one row and slides the window up by one.
		if(viewStartNum > selectNoteNum)
		{
			uiGrid.transform.localPosition = 
				new Vector3(uiGrid.transform.localPosition.x, 
				            uiGrid.transform.localPosition.y - moveHeight, 
				            uiGrid.transform.localPosition.z);
			viewStartNum--;
			viewEndNum--;
		}

		ResetArrowPos();

		ShowDesText(curNoteItemList[selectNoteNum]);
	}
	
	void ArrowDown()
	{
		selectNoteNum++;

		// Clamped at the last row the same way ArrowUp clamps at row 0.
		if(selectNoteNum >= curNoteItemList.Count)
		{
			selectNoteNum = curNoteItemList.Count - 1;
			return ;
		}
		
		// From window 0..11 with row 11 selected, the next press selects 12. Because 12 is past
		// 11, the grid rises one row and the window becomes 1..12.
		if(viewEndNum < selectNoteNum)
		{
			uiGrid.transform.localPosition = 
				new Vector3(uiGrid.transform.localPosition.x, 
				            uiGrid.transform.localPosition.y + moveHeight, 
				            uiGrid.transform.localPosition.z);
			viewEndNum++;
			viewStartNum++;
		}

		ResetArrowPos();

		ShowDesText(curNoteItemList[selectNoteNum]);
	}

	void ResetArrowPos()
	{
		// The arrow is parented to the selected note's object, so it follows that row when the
		// grid scrolls.
		goArrow.transform.parent = curNoteItemList[selectNoteNum].go.transform;
		goArrow.transform.localPosition = new Vector3(-1, 0, 0);
	}
	
	void ShowDesText(NoteItem noteItem)
	{
		// Uncollected notes show blank descriptions, just as their list labels show the empty-note
		// text.
		if(noteItem == null || noteItem.isGet == false)
		{
			labelDesTitle.text = string.Empty;
			labelDes1.text = string.Empty;
			labelDes2.text = string.Empty;
			return ;
		}
		
		labelDesTitle.text = DBRoader.Instance.GetText(noteItem.itemRow._itemnameid);
		labelDes1.text = DBRoader.Instance.GetText(noteItem.itemRow._descriptiontext1);
		labelDes2.text = DBRoader.Instance.GetText(noteItem.itemRow._descriptiontext2);
	}

	[Serializable]
	class NoteItem
	{
		public bool isGet;
		public string itemId;
		public ItemDataRow itemRow;
		public GameObject go;
	}
}
