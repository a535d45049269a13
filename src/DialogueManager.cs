/*
 * Shows one-off messages (with an optional yes/no choice), row-id driven dialogue events and cut
 * scenes, using two UI prefabs it instantiates under the UI root. Init must run first: it
 * publishes the static Instance, builds both UI objects and scales their labels for the current
 * language. Messages and cut scenes run as coroutines started by name, so HideMessage and
 * SkipCutSceneEvent can stop them by that name. The eventStart flag is shared by the message
 * coroutine, EventProcess and Update, so the back key handled in Update can end either kind. A
 * separate coroutine types out a label's text, honouring inline speed and color tags.
 */
using UnityEngine;
using System.Collections;


/// <summary>
/// Coma2013 최초대화 이벤트 매니저
/// 게임 최초 시작하는 대화 포함 ( 기본 대화 )
/// </summary>
public class DialogueManager : MonoBehaviour
{
    /// <summary>
    /// Eight characters long, the length of a "[RRGGBB]" color tag; only its length is used, to
    /// size the look-ahead in the typing coroutine.
    /// </summary>
    const string colorFormat = "[FFFFFF]";
    const string speedFormat = "[s";
    /// <summary>
    /// Seconds per step for the message and cut-scene polling loops and the starting delay between
    /// typed characters; a "[s-]" tag returns typing to this value.
    /// </summary>
    private const float defaultTextSpeed = 0.01f;

    [SerializeField]
    private ActiveWheel _activeWheel;
    public uiDialogue _uiDialogue;
    enum E_ShowTextAniState
    {
        READY,
        DOING,
        END
    }
    
    /// <summary>
    /// DOING only while ShowAniTextCoroutine is still adding characters; it goes back to READY when
    /// a run finishes or ShowAniTextInit is called.
    /// </summary>
    E_ShowTextAniState eWaitShowTextAni = E_ShowTextAniState.READY;

    [SerializeField]
    private GameObject goDialogueUi;
    [SerializeField]
    private GameObject goCutSceneUi;    
    [SerializeField]
    private GameObject uiRoot;
    /// <summary>
    /// Set only by Init through Load, so Instance is null until Init has run.
    /// </summary>
    private static DialogueManager instance_;
    /// <summary>
    /// Full text of the label being typed; the label itself is cleared and rebuilt from this copy.
    /// </summary>
    private string textTemp;

    public ActiveWheel ActiveWheel
    {
        get { return _activeWheel; }
    }

    /// <summary>
    /// Lets callers tell whether a typing run is still in progress.
    /// </summary>
    public bool CheckWaitShowTextAni()
    {
        if (eWaitShowTextAni == E_ShowTextAniState.DOING)
        {
            return true;
        }
        return false;
    }

    private static void Load(GameObject go)
    {
        instance_ = go.GetComponent<DialogueManager>();
    }

    public void Init()
    {
        Load(gameObject);

        // An inspector-assigned root is kept; otherwise the object named "UIRoot" is looked up.
        if(uiRoot == null)
        {
            uiRoot = GameObject.Find("UIRoot");
        }

        goDialogueUi = (GameObject)Instantiate(Resources.Load<GameObject>("Prefab/UI/DialogueUi"));
        goCutSceneUi = (GameObject)Instantiate(Resources.Load<GameObject>("Prefab/UI/CutSceneUi"));
        if (goDialogueUi == null) { Utility.LogError("Prefab/UI/DialogueUi not Found"); return; }
        if (goCutSceneUi == null) { Utility.LogError("Prefab/UI/CutSceneUi not Found"); return; }
        goDialogueUi.name = "DialogueUi";
        goCutSceneUi.name = "CutSceneUi";
		// Both objects are parented before positioning, so their local positions are relative to
		// the UI root: the dialogue box is offset (0, -328, -30), the cut-scene UI sits at the
		// root's origin.
		goDialogueUi.transform.parent = uiRoot.transform;
        goCutSceneUi.transform.parent = uiRoot.transform;
        goDialogueUi.transform.localPosition = new Vector3(0, -328, -30);
        goCutSceneUi.transform.localPosition = Vector3.zero;

        _uiDialogue = goDialogueUi.GetComponent<uiDialogue>();
        // The cut-scene component is not null-checked here; SettingFontSize and CutScene check it
        // before use.
        cutSceneScript = goCutSceneUi.GetComponent<uiCutSceneDialogue>();
        if (_uiDialogue == null) { Utility.LogError("Not Found uiDialogue"); return; }
        // The dialogue box starts hidden; EventStart shows it again through Show.
        _uiDialogue.gameObject.SetActive(false);
        
        SettingFontSize();
    }

    /// <summary>
    /// Chooses a title scale and a content scale from the font-size settings for Korean, Russian,
    /// or English for any other language, and applies them as the x and y scale of the name and
    /// text labels of both UIs, with z kept at 1.
    /// </summary>
    void SettingFontSize()
    {
        float nameLabelSize = 1;
        float contentLabelSize = 1;
        if (ApplicationManager.forceLanguege == ApplicationManager.E_Languege.Korean)
        {
            nameLabelSize = SettingManager.FontSizeInstance.KorSizeTitleText;
            contentLabelSize = SettingManager.FontSizeInstance.KorSizeContentText;
        }
        else if (ApplicationManager.forceLanguege == ApplicationManager.E_Languege.Russian)
        {
            nameLabelSize = SettingManager.FontSizeInstance.RsnSizeTitleText;
            contentLabelSize = SettingManager.FontSizeInstance.RsnSizeContentText;
        }
        else
        {
            nameLabelSize = SettingManager.FontSizeInstance.EngSizeTitleText;
            contentLabelSize = SettingManager.FontSizeInstance.EngSizeContentText;
        }

        // If either UI component is missing, nothing is scaled, not even the labels of the other
        // UI.
        if (_uiDialogue == null) { Utility.LogError("Not Found uiDialogue"); return; }
        if (cutSceneScript == null) { Utility.LogError("Not Found cutSceneScript"); return; }

        _uiDialogue.nameLabel.transform.localScale = new Vector3(nameLabelSize, nameLabelSize ,1);
        _uiDialogue.text1Label.transform.localScale = new Vector3(contentLabelSize, contentLabelSize, 1);
        _uiDialogue.text2Label.transform.localScale = new Vector3(contentLabelSize, contentLabelSize, 1);
        cutSceneScript.nameLabel.transform.localScale = new Vector3(nameLabelSize, nameLabelSize, 1);
        cutSceneScript.textLabel.transform.localScale = new Vector3(contentLabelSize, contentLabelSize, 1);
    }

    /// <summary>
    /// Carries a request from ShowMessage or ShowYesNoMessage into ShowMessageCoroutine, because a
    /// coroutine started by name takes a single argument.
    /// </summary>
    private class ShowMessageData
    {
        public string text;
        public KeyCode keyCode;
        public MoveChar.NavigatorFunc startFunc;
        public MoveChar.NavigatorFunc endFunc;
        public MoveChar.NavigatorFunc selectFunc1;
        public MoveChar.NavigatorFunc selectFunc2;
        public bool endNotUiOpenMode;
    }

    /// <summary>
    /// Returns at once; the message runs in ShowMessageCoroutine and the caller learns it has
    /// closed through endFunc.
    /// </summary>
    public void ShowMessage(string text, MoveChar.NavigatorFunc startFunc, MoveChar.NavigatorFunc endFunc, bool endNotUiOpenMode = false)
    {

        if (_uiDialogue == null) { Utility.LogError("Not Found uiDialogue"); return; }
        ShowMessageData showMessageData = new ShowMessageData();
        showMessageData.text = text;
        showMessageData.startFunc = startFunc;
        showMessageData.endFunc = endFunc;
        showMessageData.selectFunc1 = null;
        showMessageData.selectFunc2 = null;
        showMessageData.endNotUiOpenMode = endNotUiOpenMode;
        StartCoroutine("ShowMessageCoroutine", showMessageData);
    }

    /// <summary>
    /// Select mode is entered only when both select callbacks are non-null; with either one null
    /// this behaves like ShowMessage.
    /// </summary>
    public void ShowYesNoMessage(string text, MoveChar.NavigatorFunc startFunc, MoveChar.NavigatorFunc endFunc, MoveChar.NavigatorFunc selectFunc1, MoveChar.NavigatorFunc selectFunc2, bool endNotUiOpenMode = false)
    {
        if (_uiDialogue == null) { Utility.LogError("Not Found uiDialogue"); return; }
        ShowMessageData showMessageData = new ShowMessageData();
        showMessageData.text = text;
        showMessageData.startFunc = startFunc;
        showMessageData.endFunc = endFunc;
        showMessageData.selectFunc1 = selectFunc1;
        showMessageData.selectFunc2 = selectFunc2;
        showMessageData.endNotUiOpenMode = endNotUiOpenMode;
        StartCoroutine("ShowMessageCoroutine", showMessageData);
    }

    /// <summary>
    /// Stops every coroutine running under the name ShowMessageCoroutine, so its endFunc is not
    /// called, and leaves UI-not-open mode off whatever endNotUiOpenMode the message asked for.
    /// </summary>
    public void HideMessage()
    {
        StopCoroutine("ShowMessageCoroutine");
        Hide();
        eventStart = false;//코루틴에서 내부에서 못닫았을 경우를 고려.
        UiManager.Instance.SetUiNotOpenMode(false);
    }

    /// <summary>
    /// startFunc runs before the text is shown, and eventStart and UI-not-open mode stay set for
    /// the whole wait, which polls once every defaultTextSpeed seconds.
    /// </summary>
    private IEnumerator ShowMessageCoroutine(ShowMessageData showMessageData)
    {
        string text = showMessageData.text;
        MoveChar.NavigatorFunc startFunc = showMessageData.startFunc;
        MoveChar.NavigatorFunc endFunc = showMessageData.endFunc;
        eventStart = true;
        UiManager.Instance.SetUiNotOpenMode(true);
        bool isExit = false;
        bool isSelectMode = showMessageData.selectFunc1 != null && showMessageData.selectFunc2 != null;
        if (startFunc != null)
        {
            startFunc();
        }

        if (isSelectMode)
        {
            _uiDialogue.ShowSelectYesNoMessage(text, showMessageData.selectFunc1, showMessageData.selectFunc2);
        }
        else
        {
            _uiDialogue.ShowMessage(text);
        }
        while (!isExit)
        {
            // Input is read only after the dialogue UI stops reporting its wait time; presses made
            // before then are ignored, not queued.
            if (!_uiDialogue.IsWaitInputTime())
            {
                if (SettingManager.PlayerInstance().OnInteractionKey() || Input.GetMouseButtonDown(0))
                {
                    isExit = true;
                }

                // The arrows move the yes/no cursor only in select mode; a confirm press in the
                // same poll still exits, keeping any move made in that poll.
                if (isSelectMode)
                {
                    if (SettingManager.PlayerInstance().OnUpKey())
                    {
                        _uiDialogue.ArrowUp();
                    }

                    if (SettingManager.PlayerInstance().OnDownKey())
                    {
                        _uiDialogue.ArrowDown();
                    }
                }
            }

            yield return new WaitForSeconds(defaultTextSpeed);
        }
        
        // EventSelect runs only after the confirm press, so the choice acted on is the cursor
        // position at exit.
        if(isSelectMode)
        {
            _uiDialogue.EventSelect();
        }

        eventStart = false;
        _uiDialogue.Hide();
        // The caller's endNotUiOpenMode decides whether UI-not-open mode stays on after the
        // message.
        UiManager.Instance.SetUiNotOpenMode(showMessageData.endNotUiOpenMode);

        // Runs after the clean-up, so a message that endFunc opens stays open.
        if(endFunc != null)
        {
            endFunc();
        }
    }

    /// <summary>
    /// Resets the typing state to READY without stopping a typing run that is in progress.
    /// </summary>
    public void ShowAniTextInit()
    {
        eWaitShowTextAni = E_ShowTextAniState.READY;
    }
    
    /// <summary>
    /// Restarting cancels any run in progress, and that run's label keeps the partial text it had
    /// reached.
    /// </summary>
    public void ShowAniTextProcess(UILabel uLabel)
    {
        StopCoroutine("ShowAniTextCoroutine");
        StartCoroutine("ShowAniTextCoroutine", uLabel);
    }
    

    /// <summary>
    /// Takes the label's current text as the script, clears the label, then appends one unit per
    /// step and waits textSpeed after each. A unit is a single character, a whole color tag, or
    /// nothing for a speed tag, so a recognised tag never appears half-written.
    /// </summary>
    IEnumerator ShowAniTextCoroutine(UILabel showLabel)
    {
        float textSpeed = defaultTextSpeed;
        textTemp = showLabel.text;
        showLabel.text = string.Empty;
        eWaitShowTextAni = E_ShowTextAniState.DOING;
        string temp = string.Empty;
        bool speedChange = false;
        for (int i=0; i< textTemp.Length; i++)
        {
            temp = textTemp[i].ToString();
            speedChange = false;
            
            if (temp.Equals("["))
            {
                if (i + 1 < textTemp.Length)
                {
                    // Example: in "[s0.05]Hi" the ']' is 6 past the '[', so the number is the 4
                    // characters "0.05". The speed becomes 0.05 and i jumps to the ']', so typing
                    // resumes at 'H'.
                    if (textTemp[i + 1].Equals('s'))
                    {
                        // Stays 0 when no ']' follows, which leaves the '[' to the color branch
                        // below.
                        int closeBracketOffset = 0;
                        for (int j = i + 1; j < textTemp.Length; j++)
                        {
                            if (textTemp[j].Equals(']'))
                            {
                                closeBracketOffset = j - i;
                                break;
                            }
                        }
                        if (closeBracketOffset != 0)
                        {
                            string speedText =  (textTemp.Substring(i, closeBracketOffset + 1));

                            if(speedText.Contains("[s-]"))
                            {
                                textSpeed = defaultTextSpeed;
                                Utility.Log("textSpeedChane defaultTextSpeed : " + defaultTextSpeed);
                                // Moves i onto the ']' of "[s-]", so the loop's own increment
                                // steps past the tag.
                                i += 3;
                            }
                            else
                            {
                                string floatText = (textTemp.Substring(i + 2, closeBracketOffset - 2));
                                float textSpeedValue = 0;
                                // The number has a '.' in every language. If it does not parse, i is
                                // not advanced, so the rest of the tag is typed out as plain text.
                                if (float.TryParse(floatText, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out textSpeedValue))
                                {
                                    textSpeed = textSpeedValue;
                                    Utility.Log("textSpeedChane TextSpeed : " + textSpeedValue);
                                    i += closeBracketOffset;
                                }
                            }
                            

                            // Nothing is appended for a speed tag, but the step still waits,
                            // already at the new speed.
                            temp = string.Empty;
                            speedChange = true;
                        }
                    }
                }

                if (!speedChange)
                {
                    // Reads up to 8 characters from the '['; a color tag "[RRGGBB]" is copied
                    // whole and "[-]" closes the color, also at the end of the text.
                    int nextLength = Mathf.Min(colorFormat.Length, textTemp.Length - i);
                    string colorString = string.Empty;
                    if (nextLength > 0)
                    {
                        colorString = textTemp.Substring(i, nextLength);
                        if (colorString.Contains("-]"))
                        {
                            // At "[-]" the look-ahead contains "-]", so "[-]" is appended in one
                            // step and i moves onto its ']'.
                            temp = "[-]";
                            i += 2;
                        }
                        else if (colorString.Contains("]"))
                        {
                            // Example: for "[FF0000]Hi" the 8-character look-ahead is appended in
                            // one step and i moves 7 onto the ']', so typing resumes at 'H'. With
                            // no ']' in reach, the '[' is typed as a plain character.
                            temp = colorString;
                            i += colorFormat.Length - 1;
                        }
                    }
                }
            }
            

            showLabel.text = showLabel.text + temp;
            yield return new WaitForSeconds(textSpeed);
            
        }
        // Reached only when the whole text has been added; a run stopped by ShowAniTextProcess
        // never gets here.
        eWaitShowTextAni = E_ShowTextAniState.READY;
    }
  

    public static DialogueManager Instance
    {
        get { return instance_; }
    }

    /// <summary>
    /// Advances a row-id dialogue event by one step. Returns true while it should keep being
    /// called, and false once it has ended or cannot run. The first call starts the event; later
    /// calls return early while the UI waits for its input time, otherwise they pass input to the
    /// UI and show the next line. The call on which ShowDialogue returns false still returns true;
    /// the following call ends the event and returns false.
    /// </summary>
    public bool EventProcess(string[] rowIds_ , bool isFadeEvent)
    {
        if (rowIds_ == null)
        {
            Utility.LogError("rowIds NUll");
            return false;
        }

        if (_uiDialogue == null)
        {
            return false;
        }

        // rowIds_ is read only when no event is running; later calls continue the event started
        // with the first set.
        if (!eventStart)
        {
            EventStart(rowIds_);
        }

        if(_uiDialogue.IsWaitInputTime())
        {
            return true;
        }

        _uiDialogue.InputEvent(isFadeEvent);
        
        if (eventDoing)
        {
            eventDoing = _uiDialogue.ShowDialogue();
            return true;
        }
        else if (eventStart && !eventDoing)
        {
            EventEnd();
        }
        return false;
    }

    /// <summary>
    /// eventStart marks an active dialogue of either kind and gates the back-key handling in
    /// Update; eventDoing stays true until ShowDialogue reports there are no more lines.
    /// </summary>
    bool eventStart = false;
    bool eventDoing = false;

    void EventStart(string[] rowIds)
    {
        if(!eventStart)
        {
            eventStart = true;
            eventDoing = true;
            _uiDialogue.Show();
            _uiDialogue.SetInit(rowIds);
        }
    }

    /// <summary>
    /// Ending an event that is not running does nothing; eventDoing is left as it is, because
    /// EventStart sets it afresh.
    /// </summary>
    public void EventEnd()
    {
        if (!eventStart)
        {
            return;
        }
        Hide();
        eventStart = false;
    }

    void Hide()
    {
        Utility.Log("Hide Dialogue!!");
        _uiDialogue.Hide();
    }

    /// <summary>
    /// Unlike EventEnd, this also puts the player back into the MOVE state; it does nothing when no
    /// dialogue is active or the dialogue UI is missing.
    /// </summary>
    public void ForceHide()
    {
        if (eventStart)
        {
            if (_uiDialogue == null)
            {
                return;
            }
            EventEnd();
            MoveChar Javier = MoveChar.FindPlayer();
            if (Javier != null)
            {
                Javier.SetStateMode(MoveChar.ESTATE_MODE.MOVE);
            }
        }
    }

    /// <summary>
    /// While a dialogue is active, the back key ends it and returns the player to MOVE. This does
    /// not happen while a vending machine UI is open or while the dialogue UI says cancelling is
    /// not possible.
    /// </summary>
    void Update()
    {
        if (eventStart)
        {
             if (_uiDialogue == null)
             {
                return;
             }

            if(UiManager.Instance.isOpenVendingMachine())
            {
                return;
            }

            if (!_uiDialogue.CheckCancelPossible())
            {
                return;
            }
        

            if (SettingManager.PlayerInstance().OnEventBackKey())
            {
                EventEnd();
                
                MoveChar Javier = MoveChar.FindPlayer();
                if (Javier != null)
                {
                    Javier.SetStateMode(MoveChar.ESTATE_MODE.MOVE);
                }
            }

        }
    }

    public void DiaLogueSelectUp()
    {
        _uiDialogue.ArrowUp();
    }

    public void DiaLogueSelectDown()
    {
        _uiDialogue.ArrowDown();
    }

    /// <summary>
    /// Callback type run when a cut scene ends, or at once when it cannot start.
    /// </summary>
    public delegate void CutSceneMoveLevelFunc();
    CutSceneMoveLevelFunc moveSceneFunc_;
    public uiCutSceneDialogue cutSceneScript;
    /// <summary>
    /// Without a cut-scene UI the callback still runs immediately, so whatever depends on it still
    /// happens.
    /// </summary>
    public void CutScene(string cutSceneId ,CutSceneMoveLevelFunc moveSceneFunc)
    {
        moveSceneFunc_ = moveSceneFunc;
        if (cutSceneScript == null)
        {
            Utility.LogError("Not Found cutSceneScript");
            if (moveSceneFunc_ != null)
            {
                moveSceneFunc_();
            }
            return;
        }
        StartCoroutine("CutSceneCourtine", cutSceneId);
    }

    /// <summary>
    /// Pages through the cut scene's actions. Each page shows its texture, fades the alpha from 255
    /// towards 0 and reveals the text part-way through the fade. It then waits for a click or the
    /// interaction key, plays a tap sound and fades back to 255. Effects and music are stopped and
    /// the player's audio listener is off for the whole scene; the callback runs last, after they
    /// are restored.
    /// </summary>
    private IEnumerator CutSceneCourtine(string cutSceneId)
    {
        cutSceneScript.Init(cutSceneId);
        AudioManager.Instance.StopAllEffectBgm();
        bool isExit = false;
        bool cutSceneCameraOn = cutSceneScript.CheckNextAction();
        // The UI camera mode is turned on only if CheckNextAction reports an action at the start.
        SceneManagerComa.Instance.UiCameraModeOn(cutSceneCameraOn);
        cutSceneScript.FadeInOutAlpha(255);
        MoveChar moveChar = MoveChar.FindPlayer();
        if (moveChar != null)
        {
            moveChar.SetAudioListenerEnable(false);
        }
        while (!isExit)
        {
            if (cutSceneScript.CheckNextAction())
            {
                cutSceneScript.ShowInit();
                cutSceneScript.ShowTexture();
                bool textActive = false;
                // Steps 255, 251, ... 3, one per defaultTextSpeed. The text and CompleteAction
                // come at the first step at or below 100, i = 99, after that step's wait. The loop
                // stops at 3, so alpha 0 is set after it.
                for (int i = 255; i >= 0; i -= 4)
                {
                    cutSceneScript.FadeInOutAlpha(i);
                    yield return new WaitForSeconds(defaultTextSpeed);
                    if (i <= 100 && !textActive)
                    {
                        textActive = true;
                        cutSceneScript.ShowText();
                        cutSceneScript.CompleteAction(); 
                    }
                }
                cutSceneScript.FadeInOutAlpha(0);
                cutSceneScript.ShowArrow();
            }
            else
            {
                isExit = true;
            }

            bool nextEvent = false;
            if (!isExit)
            {
                while (!nextEvent)
                {
                    yield return new WaitForSeconds(defaultTextSpeed);
                    if (Input.GetMouseButtonDown(0) || SettingManager.PlayerInstance().OnInteractionKey())
                    {
                        nextEvent = true;
                        if (AudioManager.Instance != null)
                        {
                            AudioManager.Instance.Play2dEffect(AudioManager.E_FxSound.TAP);
                        }
                        
                        // Steps 0, 8, ... 248, so the final 255 is set after the loop.
                        for (int i = 0; i <= 255; i += 8)
                        {
                            cutSceneScript.FadeInOutAlpha(i);
                            yield return new WaitForSeconds(defaultTextSpeed);
                        }
                        cutSceneScript.FadeInOutAlpha(255);
                    }
                    
                    // Skip is polled in the same wait loop; it completes every remaining action,
                    // so the outer loop exits without showing them.
                    if(cutSceneScript.InputSkipBtn())
                    {
                        isExit = true;
                        while(cutSceneScript.CheckNextAction())
                        {
                            cutSceneScript.CompleteAction();
                        }
                        nextEvent = true;
                    }
                
                }
            }
        }
        cutSceneScript.Hide();
        SceneManagerComa.Instance.UiCameraModeOn(false);
        AudioManager.Instance.PlayAllEffectBgm();
	    if (moveChar != null)
    	{
        	moveChar.SetAudioListenerEnable(true);
        }
        if (moveSceneFunc_ != null)
        {
            moveSceneFunc_();
        }
        yield return new WaitForSeconds(0);
    }

    /// <summary>
    /// Ends a running cut scene at once: it stops the coroutine by name, completes the current
    /// action, hides the UI, turns the camera mode off, resumes audio and runs the callback.
    /// </summary>
    void SkipCutSceneEvent()
    {
        if (cutSceneScript == null)
        {
            return;
        }

        StopCoroutine("CutSceneCourtine");
        cutSceneScript.CompleteAction();
        cutSceneScript.Hide();
        SceneManagerComa.Instance.UiCameraModeOn(false);
        AudioManager.Instance.PlayAllEffectBgm();
        if (moveSceneFunc_ != null)
        {
            moveSceneFunc_();
        }
    }
}
