/*
 * Opens, toggles and closes the game's UI windows and tracks which one is current. Windows are
 * loaded from Resources prefabs (vision is built in code) and parented under etcUIRoot; the
 * tracked one is kept in currentUiBase together with an E_CurViewUI value, and CurrentUiHide
 * resets both. Each frame Update first asks IsUiOpenPossible, then maps the back, pause, vision,
 * bag, map and note keys onto these windows, while the Click methods route buttons through the
 * same toggle. Pause and save set a flag that blocks all key handling until SetUiNotOpenMode
 * clears it.
 */
using UnityEngine;

public class UiManager : MonoBehaviour {

    /// <summary>
    /// NONE means no tracked window, though option, album, load and save windows can be open
    /// without changing this value.
    /// </summary>
    private enum E_CurViewUI
    {
        NONE, VISION, NOTE, BAG, MAP, PAUSE, VENDING_MACHINE, GAME_OVER
    }

    [SerializeField]
    private MainGameUi mainGameUi;
    [SerializeField]
    private Transform etcUIRoot;

    [SerializeField]
    private DamagedEffectFullScreen damageEffectFullScreen;
    [SerializeField]
    private FullScreenEffect poisonEffectFullScreen;
    [SerializeField]
    private FullScreenEffect bleedEffectFullScreen;

    private E_CurViewUI eCurViewUI;

    private UiBase currentUiBase;

    //self
    private static UiManager instance_;
    private static void Load(GameObject go)
    {
        instance_ = go.GetComponent<UiManager>();
    }
    public static UiManager Instance
    {
        get { return instance_; }
    }

    /// <summary>
    /// Cached lazily by IsUiOpenPossible and PlayerUIShowMode; until one of them has run,
    /// OnDamageEffectFullScreen skips the player's own damage effect.
    /// </summary>
    private MoveChar playerMoveCharScript;

    /// <summary>
    /// While true, IsUiOpenPossible returns false and Update ignores every key; PauseOn and SaveOn
    /// set it and only SetUiNotOpenMode clears it.
    /// </summary>
    private bool isNotOpenUi = false;

    // Use this for initialization
    public void Init()
    {
        // Registers the static Instance; code reaching UiManager.Instance before Init gets null.
        Load(this.gameObject);

        this.eCurViewUI = E_CurViewUI.NONE;
    }

    public void SetAllActive(bool isActive)
    {
        if (mainGameUi == null)
        {
            Utility.LogError ("Not Found MainGameUI");
            return;
        }
        mainGameUi.SetAllActive(isActive);
    }

    public void SetMiddleBottomActive(bool isActive)
    {
        if (mainGameUi == null)
        {
            Utility.LogError("Not Found MainGameUI");
            return;
        }
        mainGameUi.SetMiddleBottomActive(isActive);
    }

    
    public void VendingMachineOn_A()
    {
        VendingMachineOn(VendingMachineUIManager.E_VendingType.A);
    }
    public void VendingMachineOn_B()
    {
        VendingMachineOn(VendingMachineUIManager.E_VendingType.B);
    }

    /// <summary>
    /// After showing, every main-game button is disabled; PlayerUIShowMode(false) turns them back
    /// on.
    /// </summary>
    private void VendingMachineOn(VendingMachineUIManager.E_VendingType eType)
    {
        VendingMachineUIManager tmpScript = LoadUiPrefab<VendingMachineUIManager>("Prefab/UI/VendingMachineUi", "VendingMachineUi");
        if(tmpScript == null)
            return;

        tmpScript.SetType(eType);
        this.currentUiBase = tmpScript;
        currentUiBase.Show();

        this.eCurViewUI = E_CurViewUI.VENDING_MACHINE;

        this.mainGameUi.GetMainGameUiHandler().AllActiveButton(false);
    }


    /// <summary>
    /// Vision is not a prefab: a new GameObject receives a VisionManager, and the early return on
    /// an existing VisionUi child stops a second one from being made.
    /// </summary>
    public void VisionOn()
    {
        Transform visionUiTm = this.etcUIRoot.transform.FindChild("VisionUi");
        if (visionUiTm != null)
            return;

        GameObject visionUiContainer = new GameObject();
        VisionManager tmpScript = visionUiContainer.AddComponent<VisionManager>();
        ShowUI(visionUiContainer, "VisionUi");
        this.currentUiBase = tmpScript;
        this.eCurViewUI = E_CurViewUI.VISION;

        currentUiBase.Show();

        AudioManager.Instance.Play2dEffect(AudioManager.E_FxSound.CLEAR_QUEST);
    }

    /// <summary>
    /// Does nothing until the GetMap quest is cleared; NoteOn and InventoryOn are gated the same
    /// way by their own quest ids.
    /// </summary>
    public void MapOn()
    {
        if (QuestManager.Instance.IsClearQuest(SettingManager.QuestDefineInstance.GetMap) == false)
        {
            return;
        }

        MiniMapManger tmpScript = LoadUiPrefab<MiniMapManger>("Prefab/UI/MiniMap/MiniMapRoot", "MiniMap");
        if (tmpScript == null)
            return;
        this.currentUiBase = tmpScript;

        currentUiBase.Show();

        this.eCurViewUI = E_CurViewUI.MAP;

        this.mainGameUi.GetMainGameUiHandler().ActiveButton(MainGameUIButtonHandler.ENUM_SelectedButton.E_SELECTED_MAP);

        AudioManager.Instance.Play2dEffect(AudioManager.E_FxSound.MAP);
    }

    // ========================
    // Not Open Type
    // ========================

    /// <summary>
    /// Uis the open not mode. 강제로 ui를 열지 못하게 막는다.
    /// </summary>
    /// <param name="isNotOpenUI">Is not open UI.</param>
    public void SetUiNotOpenMode(bool isNotOpenUI)
    {
        this.isNotOpenUi = isNotOpenUI;
    }

    /// <summary>
    /// Sets isNotOpenUi, so from here on Update handles no keys at all, Escape included, until
    /// SetUiNotOpenMode(false).
    /// </summary>
    public void PauseOn()
    {
        PauseUiManager tmpScript = LoadUiPrefab<PauseUiManager>("Prefab/UI/PauseUI", "PauseUi");
        if (tmpScript == null)
            return;
        this.currentUiBase = tmpScript;
        currentUiBase.Show();
        this.eCurViewUI = E_CurViewUI.PAUSE;

        this.isNotOpenUi = true;
    }

    /// <summary>
    /// Hides the current window first so game over replaces it. The game-over prefab also carries a
    /// PauseUiManager, so while it exists LoadUiPrefab&lt;PauseUiManager&gt; returns null and
    /// PauseOn adds no pause window.
    /// </summary>
    public void GameOverOn()
    {
        this.CurrentUiHide();

        PauseUiManager tmpScript = LoadUiPrefab<PauseUiManager>("Prefab/UI/GameOverUI", "GameOverUI");
        if (tmpScript == null)
            return;
        this.currentUiBase = tmpScript;

        currentUiBase.Show();
        this.eCurViewUI = E_CurViewUI.GAME_OVER;

        AudioManager.Instance.RemoveAllEffectBgm();
    }

    public void NoteOn()
    {
        if (QuestManager.Instance.IsClearQuest(SettingManager.QuestDefineInstance.GetNoteNFlash) == false)
        {
            return;
        }
        
        NoteManager tmpScript = LoadUiPrefab<NoteManager>("Prefab/UI/Note", "NoteUi");
        if (tmpScript == null)
            return;
        this.currentUiBase = tmpScript;

        currentUiBase.Show();

        this.eCurViewUI = E_CurViewUI.NOTE;

        this.mainGameUi.GetMainGameUiHandler().ActiveButton(MainGameUIButtonHandler.ENUM_SelectedButton.E_SELECTED_NOTE);

        AudioManager.Instance.Play2dEffect(AudioManager.E_FxSound.MAP);
    }

    public void InventoryOn()
    {
        if (QuestManager.Instance.IsClearQuest(SettingManager.QuestDefineInstance.GetBag) == false)
        {
            return;
        }

        InventoryManager tmpScript = LoadUiPrefab<InventoryManager>("Prefab/UI/BagInventory", "BagUI");
        if (tmpScript == null)
            return;
        this.currentUiBase = tmpScript;

        currentUiBase.Show();

        this.eCurViewUI = E_CurViewUI.BAG;

        this.mainGameUi.GetMainGameUiHandler().ActiveButton(MainGameUIButtonHandler.ENUM_SelectedButton.E_SELECTED_BAG);

        AudioManager.Instance.Play2dEffect(AudioManager.E_FxSound.BAG);
    }

    /// <summary>
    /// Option, album, load and save windows are shown but not stored in currentUiBase or
    /// eCurViewUI, so CurrentUiHide and the toggle keys leave them alone; callers get the script to
    /// manage them.
    /// </summary>
    public OptionUiManager OptionUiOn()
    {
        OptionUiManager tmpScript = LoadUiPrefab<OptionUiManager>("Prefab/UI/OptionUI", "OptionUI");
        if (tmpScript == null)
            return null;
        tmpScript.Show();
        return tmpScript;
    }

    public AlbumUIManager AlbumUiOn()
    {
        AlbumUIManager tmpScript = LoadUiPrefab<AlbumUIManager>("Prefab/UI/AlbumUI", "AlbumUI");
        if (tmpScript == null)
            return null;
        tmpScript.Show();
        return tmpScript;
    }

    public SaveUiManager LoadOn()
    {
        SaveUiManager tmpScript = LoadUiPrefab<SaveUiManager>("Prefab/UI/Save/LoadUi", "LoadUi");
        if (tmpScript == null)
            return null;
        tmpScript.Show();

        return tmpScript;
    }

    /// <summary>
    /// Sets the event id after Show and blocks further UI opening the same way PauseOn does.
    /// </summary>
    public SaveUiManager SaveOn(string saveEventId)
    {
        SaveUiManager tmpScript = LoadUiPrefab<SaveUiManager>("Prefab/UI/Save/SaveUi", "SaveUi");
        if (tmpScript == null)
            return null;

        tmpScript.Show();
        tmpScript.SetSaveEventId(saveEventId);
        this.isNotOpenUi = true;
        return tmpScript;
    }

    /// <summary>
    /// Finds the save window by type anywhere in the scene; with none present it returns quietly.
    /// </summary>
    public void SaveUiHide()
    {
        SaveUiManager tmpScript = GameObject.FindObjectOfType<SaveUiManager>();

        if (tmpScript == null)
        {
            return;
        }

        tmpScript.Hide();
    }

    /// <summary>
    /// Loads the UI prefab and set Panret Folder
    /// </summary>
    /// <returns>The UI prefab.</returns>
    /// <param name="loadPath">Load path.</param>
    /// <param name="objName">Object name.</param>
    /// <typeparam name="T">The 1st type parameter.</typeparam>
    private T LoadUiPrefab<T>(string loadPath, string objName)
    {
        // Single-instance guard: if any T already exists under etcUIRoot, default(T) is returned
        // and the caller bails out, so a repeated request never stacks a second copy of a window.
        T tmpScript = this.etcUIRoot.transform.GetComponentInChildren<T>();
        if (tmpScript != null)
            return default(T);

        GameObject loadObject = GameObject.Instantiate(Resources.Load<GameObject>(loadPath));
        if (loadObject == null)
        {
            Utility.LogError(loadPath + " Load Fail");
            return default(T);
        }
        ShowUI(loadObject, objName);
        // The component is read from the root of the new instance, so the prefab must carry T on
        // its top object.
        tmpScript = loadObject.GetComponent<T>();
        return tmpScript;
    }

    /// <summary>
    /// Parents under etcUIRoot and renames to uiName so lookups such as FindChild("VisionUi")
    /// match, then places the window at local (0, 0, -10).
    /// </summary>
    private void ShowUI(GameObject go, string uiName)
    {
        go.transform.parent = etcUIRoot;
        go.name = uiName;
        go.transform.localPosition = new Vector3(0f, 0f, -10f);
    }

    /// <summary>
    /// Checks run in order: the block flag, finding the player, life above zero, and not in
    /// dialogue. A missing player and a -1 life from StatusManager both answer false.
    /// </summary>
    public bool IsUiOpenPossible()
    {
        if (this.isNotOpenUi)
        {
            return false;
        }

        if (this.playerMoveCharScript == null)
        {
            this.playerMoveCharScript = MoveChar.FindPlayer();
        }

        if (this.playerMoveCharScript == null)
        {
            return false;
        }

		if (StatusManager.Instance.GetPlayerCurLife () <= 0) {
			return false;
		}

        if (this.playerMoveCharScript.GetState() == MoveChar.ESTATE_MODE.DIALOGUE)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// true puts the player into SHOW_SYSTEM_TEXT; false returns it to MOVE and re-enables every
    /// main-game button. With no player found nothing happens.
    /// </summary>
    public void PlayerUIShowMode(bool isOn)
    {
        if (this.playerMoveCharScript == null)
        {
            this.playerMoveCharScript = MoveChar.FindPlayer();
        }

        if (this.playerMoveCharScript != null)
        {
            if (isOn)
            {
                this.playerMoveCharScript.SetStateMode(MoveChar.ESTATE_MODE.SHOW_SYSTEM_TEXT);
            }
            else
            {
                this.playerMoveCharScript.SetStateModeAndHideCheck(MoveChar.ESTATE_MODE.MOVE);
                this.mainGameUi.GetMainGameUiHandler().AllActiveButton(true);
            }
        }
    }

    /// <summary>
    /// Toggle example: with BAG current, a bag request closes it; a map request hides the bag and
    /// calls MapOn. NONE and PAUSE requests are ignored.
    /// </summary>
    private void UiShowOrHide(E_CurViewUI eWantOpenViewUi)
    {
        // 닫힐 수 없는 종류의 Ui라면 리턴
        switch (eWantOpenViewUi)
        {
            case E_CurViewUI.NONE:
            case E_CurViewUI.PAUSE:
                return;
            default:
                break;
        } //===

        // 현재 켜진 창과 내가 하려고 한 명령이 다르다면
        // 현재 창을 닫고 다시 새로운창 혹은 닫힌창 창을 오픈한다. / 만약 같다면모두 닫히게 된다.
        if (this.eCurViewUI != eWantOpenViewUi)
        {
            if (this.currentUiBase != null)
            {
                // The current window is closed and cleared; if the new window is refused, none is
                // open.
                this.CurrentUiHide();
            }

            switch (eWantOpenViewUi)
            {
                case E_CurViewUI.BAG:
                    this.InventoryOn();
                    break;
                case E_CurViewUI.MAP:
                    this.MapOn();
                    break;
                case E_CurViewUI.VISION:
                    this.VisionOn ();
                    break;
                case E_CurViewUI.NOTE:
                    this.NoteOn();
                    break;
                default:
                    break;
            }
        }
        else
        {   // 같다면 모두 닫힘
            this.CurrentUiHide();
        }
    }

    public void CurrentUiHide()
    {
        if (this.currentUiBase != null)
        {
            this.currentUiBase.Hide();
            this.currentUiBase = null;
        }
        this.eCurViewUI = E_CurViewUI.NONE;
    }

    /// <summary>
    /// When pause is already open, PauseOn finds the existing PauseUiManager under etcUIRoot and
    /// returns without adding a second one.
    /// </summary>
    public void ApplicationPausePopup()
    {
        // Ipad multitask popup or Homebutton push
        // make to pause mode.
        // The game over window stays as it is.
        if (this.eCurViewUI == E_CurViewUI.GAME_OVER)
        {
            return;
        }
        // 현재 오픈 중인 UI가 Pause 모드가 아니라면 창들을 모두 끈다.
        if (this.eCurViewUI != E_CurViewUI.PAUSE)
        {
            this.CurrentUiHide();
        }
        // 만약 pause상태가 아니라면, pause
        this.PauseOn();
    }

    public bool IsGameOverUiOn()
    {
        return this.eCurViewUI == E_CurViewUI.GAME_OVER;
    }

    public bool isOpenVendingMachine()
    {
        return this.eCurViewUI == E_CurViewUI.VENDING_MACHINE;
    }

    /// <summary>
    /// Runs every frame. The back key closes windows other than game over, pause, vending and
    /// vision; the remaining keys form an else-if chain, so at most one of pause, vision, bag, map
    /// or note is handled per frame, and Escape with a window open ends the frame's handling.
    /// </summary>
    private void Update()
    {
        // 닫힐 수 없는 창이면, 강제로 UI를 열지 못하게 막는다.
        if (this.IsUiOpenPossible() == false)
        {
            return;
        }

        // 종료시키지 못하는 창이 먼저 하나라도 인가되면 리턴
        if (this.eCurViewUI != E_CurViewUI.GAME_OVER &&
            this.eCurViewUI != E_CurViewUI.PAUSE &&
            this.eCurViewUI != E_CurViewUI.VENDING_MACHINE &&    
            this.eCurViewUI != E_CurViewUI.VISION &&                 // 비전 닫기는 비전끄기로만 하도록 한다.
            SettingManager.PlayerInstance().OnEventBackKey(true))
        {
            this.CurrentUiHide();
            return;
        }

        if (this.eCurViewUI != E_CurViewUI.PAUSE &&
            SettingManager.PlayerInstance().OnPauseKey(true))
        { // Pause, 닫힘을 함께 수행
            if (this.currentUiBase != null)
            { // 다른창이 켜져 있다면 리턴
                return;
            }

            // 다른창이 켜져 있지 않다면 종료시킨다.
            this.PauseOn();
        }
        else if (SettingManager.PlayerInstance().OnVisionKey(true))
        {
            this.UiShowOrHide(E_CurViewUI.VISION);
        }
        else if (SettingManager.PlayerInstance().OnBagKey(true))
        {
            this.UiShowOrHide(E_CurViewUI.BAG);
        }
        else if (SettingManager.PlayerInstance().OnMapKey(true))
        {
            this.UiShowOrHide(E_CurViewUI.MAP);
        }
        else if (SettingManager.PlayerInstance().OnNoteKey(true))
        {
            this.UiShowOrHide(E_CurViewUI.NOTE);
        }
    }

    public void ClickVision()
    {
        this.UiShowOrHide(E_CurViewUI.VISION);
    }

    public void ClickNote()
    {
        this.UiShowOrHide(E_CurViewUI.NOTE);
    }

    public void ClickBag()
    {
        this.UiShowOrHide(E_CurViewUI.BAG);
    }

    public void ClickMap()
    {
        this.UiShowOrHide(E_CurViewUI.MAP);
    }

    /// <summary>
    /// The full-screen flash runs whenever its reference is set; the player's DamagedEffectParts
    /// flashes too, but only if the player has already been cached.
    /// </summary>
    public void OnDamageEffectFullScreen()
    {
        if (this.damageEffectFullScreen == null)
        {
            return;
        }

        this.damageEffectFullScreen.StartDamagedEffect();

        if (this.playerMoveCharScript == null)
        {
            return;
        }

        DamagedEffectParts playerDamagedEffect = this.playerMoveCharScript.GetComponentInChildren<DamagedEffectParts>();
        if (null != playerDamagedEffect)
        {
            playerDamagedEffect.StartDamagedEffect();
        }
    }

    /// <summary>
    /// Only Blighted and Bleeding have a full-screen effect (poison and bleed); any other debuff,
    /// or an unassigned effect field, does nothing.
    /// </summary>
    public void OnDebuffEffectFullScreen(Debuff.E_Debuff eDebuff)
    {
        FullScreenEffect effectUi = null;
        switch (eDebuff)
        {
            case Debuff.E_Debuff.Blighted:
                effectUi = this.poisonEffectFullScreen;
                break;
            case Debuff.E_Debuff.Bleeding:
                effectUi = this.bleedEffectFullScreen;
                break;
            default: break;
        }

        if (effectUi == null)
        {
            return;
        }

        effectUi.StartEffect();
    }

}
