/*
 * Runs a save-slot screen that works as either a save menu or a load menu, depending on
 * eLoadUiType. Show builds the slot list from goSaveDataArray, fills each slot from DataManager's
 * stored data, and then turns on per-frame key polling in Update. Slot index n is shared by
 * goSaveDataArray, saveDataUiList and DataManager's save slots. Entering a filled slot in save
 * mode opens an overwrite confirmation. During that prompt the left and right keys pick yes or no
 * instead of moving between slots.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SaveUiManager : UiBase
{
    [SerializeField]
    E_UiType eLoadUiType = E_UiType.LOAD;

    [SerializeField]
    float selectScaleValue = 1.05f;

    [SerializeField]
    float unselectScaleValue = 1.0f;

    [SerializeField]
    GameObject[] goSaveDataArray;
    /// <summary>
    /// Runs parallel to goSaveDataArray: Init fills it with the SaveDataUi component of each slot
    /// object, in the same order.
    /// </summary>
    List<SaveDataUi> saveDataUiList;

    [SerializeField]
    Transform tmSelectArrow;

    /// <summary>
    /// Index of the highlighted slot; it is also the slot number passed to DataManager when saving
    /// or loading.
    /// </summary>
    int selectBtnNum;
    /// <summary>
    /// Slot that was highlighted before the latest move, so ChangeSelectBtn can return it to the
    /// unselected scale.
    /// </summary>
    int prevSelectBtnNum;

    Utility.EventFunc eventFunc = null;

    /// <summary>
    /// While true, KeyUpdate sends input to the yes/no overwrite prompt on the selected slot
    /// instead of to slot navigation.
    /// </summary>
    bool isOverwriteMode;

    [Serializable]
    enum E_UiType
    {
        SAVE = 0,   //저장
        LOAD = 1,   //불러오기
    }

    /// <summary>
    /// Passed to DataManager.Save together with the slot number; ResetData later uses a stored id
    /// to look up the slot's title.
    /// </summary>
    string saveEventId = string.Empty;

    /// <summary>
    /// Update ignores input until Show sets this, so no key handling happens before the slots are
    /// built.
    /// </summary>
    bool keyUpdateOn = false;

    public void SetSaveEventId(string _saveEventId)
    {
        saveEventId = _saveEventId;
    }

    /// <summary>
    /// Init must run first because key handling and highlighting index into saveDataUiList.
    /// </summary>
    public override void Show()
    {
        Init();

        if(eLoadUiType == E_UiType.SAVE)
            UiManager.Instance.PlayerUIShowMode(true);

        Input.ResetInputAxes();

        OnKeyUpdate();
    }

    void OnKeyUpdate()
    {
        keyUpdateOn = true;
    }

    public void SetEndEvent(Utility.EventFunc eventFunc)
    {
        this.eventFunc = eventFunc;
    }

    /// <summary>
    /// In save mode this turns off the player UI that Show turned on; in both modes the end
    /// callback is dropped and the object is destroyed.
    /// </summary>
    public override void Hide()
    {
        if (eLoadUiType == E_UiType.SAVE)
        {
            // 저장할 때는 원인게임에서 UI체크를 함
            UiManager.Instance.PlayerUIShowMode(false);
            UiManager.Instance.SetUiNotOpenMode(false);
        }
        eventFunc = null;
        GameObject.Destroy(gameObject);
    }

    /// <summary>
    /// Refuses to save while the player's current life is zero or less. Otherwise it plays the save
    /// sound, writes the selected slot with saveEventId, and calls ResetData so the slot shows the
    /// new data at once.
    /// </summary>
    void DataSave()
    {
        if (StatusManager.Instance.GetPlayerCurLife() <= 0)
        {
            Utility.LogWarning("Player Life 0 Not Save!!");
            return;
        }

        AudioManager.Instance.Play2dEffect(AudioManager.E_FxSound.SAVE);
        DataManager.Instance.Save(selectBtnNum, saveEventId);
        ResetData();
    }

    void Update()
    {
        if (!keyUpdateOn)
            return;

        KeyUpdate();
    }

    /// <summary>
    /// In load mode an empty slot is ignored; a filled one is loaded, this screen is hidden, and
    /// then the UI manager's current UI is hidden too. In save mode an empty slot is written
    /// immediately. A filled slot opens the overwrite prompt with the arrow starting on No, and
    /// ClickOverWrite saves only if Yes is chosen.
    /// </summary>
    void EnterSlot()
    {
        if (eLoadUiType == E_UiType.LOAD)
        {
            if (saveDataUiList[selectBtnNum].IsEmpty())
                return;

            DataManager.Instance.Load(selectBtnNum);
            Hide();

            UiManager.Instance.CurrentUiHide();
        }
        else if (eLoadUiType == E_UiType.SAVE)
        {
            if (saveDataUiList[selectBtnNum].IsEmpty())
            {
                DataSave();
            }
            else
            {
                isOverwriteMode = true;
                saveDataUiList[selectBtnNum].SetOverwriteSave();

                saveDataUiList[selectBtnNum].SetNoArrow(tmSelectArrow);
                if (tmSelectArrow != null)
                    tmSelectArrow.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Unhighlights the previous slot before highlighting the new one; if both are the same, the
    /// second call leaves it highlighted.
    /// </summary>
    void ChangeSelectBtn()
    {
        SetSelectBtn(prevSelectBtnNum, false);
        SetSelectBtn(selectBtnNum, true);

        prevSelectBtnNum = selectBtnNum;
    }

    /// <summary>
    /// Moves one slot right; at the last slot nothing happens, so the selection never wraps around.
    /// </summary>
    void SelectSlotRight()
    {
        if (goSaveDataArray == null) return;

        if (selectBtnNum >= goSaveDataArray.Length - 1) return;

        selectBtnNum = Mathf.Clamp(selectBtnNum + 1, 0, goSaveDataArray.Length - 1);

        ChangeSelectBtn();
    }

    void SelectSlotLeft()
    {
        if (goSaveDataArray == null) return;

        if (selectBtnNum <= 0) return;

        selectBtnNum = Mathf.Clamp(selectBtnNum - 1, 0, goSaveDataArray.Length - 1);

        ChangeSelectBtn();
    }

    /// <summary>
    /// Up and down treat the slots as a grid of two per row. Up subtracts 2 only from index 2 or
    /// higher, so 3 goes to 1, while 0 and 1 stay put.
    /// </summary>
    void SelectSlotUp()
    {
        if (goSaveDataArray == null) return;

        if (selectBtnNum <= 1) return;

        selectBtnNum = Mathf.Clamp(selectBtnNum - 2, 0, goSaveDataArray.Length - 1);

        ChangeSelectBtn();
    }

    /// <summary>
    /// Down adds 2 only from index 0 or 1, and the clamp keeps the result inside the array: with
    /// three slots, index 1 goes to 2 rather than 3.
    /// </summary>
    void SelectSlotDown()
    {
        if (goSaveDataArray == null) return;

        if (selectBtnNum >= 2) return;

        selectBtnNum = Mathf.Clamp(selectBtnNum + 2, 0, goSaveDataArray.Length - 1);

        ChangeSelectBtn();
    }

    /// <summary>
    /// Out-of-range indices are ignored. Scale is set on x and y only, with z fixed at 1. In save
    /// mode an empty slot also switches between its selected-empty look and its plain empty look.
    /// </summary>
    void SetSelectBtn(int num, bool isActive)
    {
        if (num < 0 || num >= goSaveDataArray.Length) return;

        if (isActive)
        {
            goSaveDataArray[num].transform.localScale = new Vector3(selectScaleValue, selectScaleValue, 1);
        }
        else
        {
            goSaveDataArray[num].transform.localScale = new Vector3(unselectScaleValue, unselectScaleValue, 1);
        }

        if (eLoadUiType == E_UiType.SAVE && saveDataUiList[num].IsEmpty())
        {
            if (isActive)
                saveDataUiList[num].SetSelectEmpty();
            else
                saveDataUiList[num].SetEmptySlot();
        }
    }

    /// <summary>
    /// Moves the arrow onto the Yes choice of the selected slot; does nothing if there is no arrow.
    /// </summary>
    void SetOverwriteSelectYes()
    {
        if (tmSelectArrow == null)
            return;

        saveDataUiList[selectBtnNum].SetYesArrow(tmSelectArrow);
    }

    void SetOverwriteSelectNo()
    {
        if (tmSelectArrow == null)
            return;

        saveDataUiList[selectBtnNum].SetNoArrow(tmSelectArrow);
    }

    /// <summary>
    /// Resets the prompt state and the selection to slot 0, rebuilds saveDataUiList from the slot
    /// objects, and then fills them through ResetData. If goSaveDataArray is null, nothing is set
    /// up.
    /// </summary>
    void Init()
    {
        if (goSaveDataArray == null)
            return;


        isOverwriteMode = false;
        if (tmSelectArrow != null)
            tmSelectArrow.gameObject.SetActive(false);

        saveDataUiList = new List<SaveDataUi>();

        selectBtnNum = 0;
        prevSelectBtnNum = 0;

        for (int n = 0; n < goSaveDataArray.Length; n++)
        {
            SaveDataUi saveDataUi = goSaveDataArray[n].GetComponent<SaveDataUi>();
            saveDataUiList.Add(saveDataUi);
        }

        ResetData();
    }
 
    /// <summary>
    /// For each slot: null data leaves the slot untouched, empty data shows the empty look, and
    /// stored data shows a title plus the save time as day.month.year hh:mm:ss with zero-padded
    /// time parts. The title defaults to the scene level's enum name.
    /// </summary>
    void ResetData()
    {
        for (int n = 0; n < goSaveDataArray.Length; n++)
        {
            DataManager.InGameSaveData data = DataManager.Instance.GetLoadData(n);
            if (data == null)
                continue;

            if(!data.isEmptyData)
            {
                string _strFormat = "{0}.{1}.{2} {3:00}:{4:00}:{5:00}";
                string strDateTime = string.Format(_strFormat, 
                       data.saveDateTime.Date.Day, 
                       data.saveDateTime.Date.Month,
                       data.saveDateTime.Date.Year,
                       data.saveDateTime.Hour,
                       data.saveDateTime.Minute,
                       data.saveDateTime.Second);
                string spaceAreaName = ((SceneManagerComa.E_SCENE_LEVEL)data.eSceneLevel).ToString();
                
                // A stored save event id replaces the title with that event's text, provided its
                // row exists. Text with exactly one '/' is split onto two lines, so "A/B" becomes
                // A, a newline, then B; any other text is used unchanged.
                if(!string.IsNullOrEmpty(data.saveEventId))
                {
                    GoogleFu.SaveEventListRow saveEventRow = DBRoader.Instance.GetSaveEventListDB().GetRow(data.saveEventId);
                    if(saveEventRow != null)
                    {
                        spaceAreaName = DBRoader.Instance.GetText(saveEventRow._savetitlenameid);
                        string[] spaceAreaNameArr = spaceAreaName.Split('/');

                        string areaName = string.Empty;
                        if(spaceAreaNameArr.Length == 2)
                        {
                            areaName = string.Format("{0}{1}{2}", spaceAreaNameArr[0], System.Environment.NewLine, spaceAreaNameArr[1]);
                        }
                        else
                        {
                            areaName = spaceAreaName;
                        }

                        spaceAreaName = areaName;
                    }
                }

                saveDataUiList[n].Init(spaceAreaName, strDateTime, string.Empty);
            }
            else
            {
                saveDataUiList[n].SetEmptySlot();
            }
        }

        // Needed after the loop: an empty selected slot was just given the plain empty look by
        // SetEmptySlot, and this call restores its selected-empty look and scale.
        SetSelectBtn(selectBtnNum, true);
    }

    /// <summary>
    /// Saves only if Yes is chosen; either way the prompt closes, the slot display is reset and the
    /// arrow is hidden.
    /// </summary>
    void ClickOverWrite()
    {
        if (saveDataUiList[selectBtnNum].IsSelectYesBtn())
        {
            DataSave();
        }

        isOverwriteMode = false;
        saveDataUiList[selectBtnNum].ShowDataReset();
        if (tmSelectArrow != null)
            tmSelectArrow.gameObject.SetActive(false);
    }

    
    /// <summary>
    /// Returning right after the confirm or back key ends the handling for that frame, so a prompt
    /// that has just closed is not followed by more key checks.
    /// </summary>
    void KeyUpdate()
    {
        if (isOverwriteMode)
        {
            if (SettingManager.PlayerInstance().OnRightKey())
            {
                SetOverwriteSelectNo();
            }

            if (SettingManager.PlayerInstance().OnLeftKey())
            {
                SetOverwriteSelectYes();
            }

            if (SettingManager.PlayerInstance().OnInteractionKey())
            {
                ClickOverWrite();
                return;
            }

            if (SettingManager.PlayerInstance().OnEventBackKey())
            {
                isOverwriteMode = false;
                saveDataUiList[selectBtnNum].ShowDataReset();
                if (tmSelectArrow != null)
                    tmSelectArrow.gameObject.SetActive(false);
                return;
            }
        }
        else
        {
            if (SettingManager.PlayerInstance().OnUpKey())
            {
                SelectSlotUp();
            }

            if (SettingManager.PlayerInstance().OnRightKey())
            {
                SelectSlotRight();
            }

            if (SettingManager.PlayerInstance().OnLeftKey())
            {
                SelectSlotLeft();
            }

            if (SettingManager.PlayerInstance().OnDownKey())
            {
                SelectSlotDown();
            }

            if(SettingManager.PlayerInstance().OnInteractionKey())
            {
                EnterSlot();
                return;
                    
            }

            // The back key quits only in save mode or when an end callback was set; a load screen
            // without one cannot be closed from here.
            if (eLoadUiType == E_UiType.SAVE || eventFunc != null)
            {
                if (SettingManager.PlayerInstance().OnEventBackKey())
                {
                    OnQuit();
                    return;
                }
            }
        }
    }

    /// <summary>
    /// The callback runs before Hide because Hide clears eventFunc.
    /// </summary>
    void OnQuit()
    {
        if (eventFunc != null)
            eventFunc();

        this.Hide();
    }

    /// <summary>
    /// Ignored during the overwrite prompt. Choosing the slot that is already highlighted enters
    /// it; choosing any other slot only highlights it.
    /// </summary>
    void SelectData(int num)
    {
        if (isOverwriteMode)
            return;

        if (selectBtnNum == num)
        {
            EnterSlot();
            return;
        }

        selectBtnNum = num;
        ChangeSelectBtn();
    }

    /// <summary>
    /// Argument-free wrappers for slots 0 to 3.
    /// </summary>
    void SelectData1()
    {
        SelectData(0);
    }

    void SelectData2()
    {
        SelectData(1);
    }

    void SelectData3()
    {
        SelectData(2);
    }

    void SelectData4()
    {
        SelectData(3);
    }

    void ClickEnter()
    {
        EnterSlot();
    }
}
