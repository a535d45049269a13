/*
 * Reads player input every rendered frame and turns it into movement, flashlight toggles, run
 * state and navigation-event triggers on the CharControl component. The current ESTATE_MODE
 * decides which input is read. MOVE and INTERACTION go through MoveModeKeyUpdate, DIALOGUE reads
 * choice up and down keys, and every mode except INTERACTION and SHOW_SYSTEM_TEXT runs the
 * registered NaviEvent list. A shared keyActionCount debounces actions across frames, and
 * DontDownKeyForEvent locks all input while it is set. Child collision objects are switched to
 * mirror standing, walking, running and flashlight state, and SetActiveNaviEvent shows or hides
 * scene EventNavigators from quest and item conditions in the active-event table.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// Player input and state controller. Input is read from Update, so every per-frame counter
/// below counts rendered frames.
/// </summary>
public class MoveChar : MonoBehaviour
{
	/// <summary>
	/// Selects which input KeyUpdate reads. SetStateModeAndHideCheck also forces HIDE when the
	/// Hidden debuff is present.
	/// </summary>
	public enum ESTATE_MODE
	{
		MOVE,
		DIALOGUE,
		HIDE,
		INTERACTION,
		SHOW_SYSTEM_TEXT,
	}

	/// <summary>
	/// Indexes the child collision objects that SetCollision toggles. MAX maps to no object and
	/// only bounds the loop in InitForCreate.
	/// </summary>
	public enum E_CollisionState
	{
		STAND,
		WALK,
		RUN,
		LIGHT,
		MAX,
	}

	public delegate void NavigatorFunc();

	/// <summary>
	/// One registered navigation event. NaviEventProcess treats only the enabled entries with the
	/// highest level as active and calls func when the interaction input arrives. Entries with
	/// naviIsDiable set are dropped on the next pass.
	/// </summary>
	public class NaviEvent
	{
		public int level;
		public KeyCode key;
		public bool noneKeyEnter;
		public NavigatorFunc func;
		public NavigatorFunc ActiveEnterFunc;
		public NavigatorFunc ActiveOutFunc;
		public EventNavigator.eEventNaviType eventNaviType;
		public bool FirstShowEvent;
		public bool naviIsDiable;
		public EventNavigator eventNavigator;
	}

	private const int _leftDirection = -1;
	private const int _rightDirection = 1;
	private ESTATE_MODE eStateMode;
	[SerializeField]
	private GameObject goCollisionGroup;
	[SerializeField]
	private GameObject goStandCollision;
	[SerializeField]
	private GameObject goWalkCollision;
	[SerializeField]
	private GameObject goRunCollision;
	[SerializeField]
	private GameObject goLightCollision;
	[SerializeField]
	private GameObject goVisionIcon;
	/// <summary>
	/// Zero means an action may run. A flashlight toggle or a fired navigation event raises it to
	/// 1, and KeyUpdate then counts it back to 0.
	/// </summary>
	private int keyActionCount;
	/// <summary>
	/// Set by moveEventOn and cleared by moveEventOff. While it is set, another moveEventOn is
	/// refused, so movePosition cannot be overwritten.
	/// </summary>
	private bool moveEvent;
	/// <summary>
	/// While true, KeyUpdate stops the character and reads no input. moveEventOff also keeps
	/// movePosition in this state.
	/// </summary>
	private bool DontDownKeyForEvent;
	private List<NaviEvent> naviEventList = new List<NaviEvent>();
	/// <summary>
	/// Holds disabled entries found during the first pass of NaviEventProcess, because removing
	/// from naviEventList inside its foreach would throw.
	/// </summary>
	private List<NaviEvent> waitRemoveEventList = new List<NaviEvent>();
	private CharControl charControl;
	/// <summary>
	/// Target for MoveNextPlace. Vector3.zero is treated as no target.
	/// </summary>
	private Vector3 movePosition = Vector3.zero;
	private NavigatorFunc navigatorFunc;
	private bool isRun;
	private bool isFlashOn;
	private CharStatus charStatus;
	private AudioListener audioListener;

	public EventNavigator[] eventNavi;

	public string currentPlace = string.Empty;

	/// <summary>
	/// MoveNextPlace copies this into currentPlace and then empties it.
	/// </summary>
	private string nextMovePlace = string.Empty;

	/// <summary>
	/// Returns null when no object is tagged Player. Also returns GetComponent's null when that
	/// object has no MoveChar.
	/// </summary>
	public static MoveChar FindPlayer()
	{
		GameObject go = GameObject.FindWithTag("Player");

		if (go == null)
		{
			return null;
		}

		return go.GetComponent<MoveChar>();
	}

	/// <summary>
	/// Caches the first AudioListener on this object or its children. While none is found, the
	/// lookup repeats on each call and the call does nothing.
	/// </summary>
	public void SetAudioListenerEnable(bool isEnable)
	{
		if (audioListener == null)
		{
			audioListener = gameObject.GetComponentInChildren<AudioListener>();
		}

		if (audioListener == null)
		{
			return;
		}

		audioListener.enabled = isEnable;
	}

	public void SetCollisionGroupActive(bool isActive)
	{
		if (goCollisionGroup == null)
		{
			return;
		}

		goCollisionGroup.SetActive(isActive);
	}

    // stateMode = MOVE 인 상태에서 호출하면 숨어있는지 Check하여 Mode 지정
	public void SetStateModeAndHideCheck(ESTATE_MODE eStateMode_)
	{
		// A MOVE request gives way to the Hidden debuff, so a hidden player stays in HIDE. Other
		// modes pass through unchanged.
		if (eStateMode_ == ESTATE_MODE.MOVE && charStatus != null)
		{
			bool isHiddenDebuff = IsHide();

			if (isHiddenDebuff == true)
			{
				eStateMode_ = ESTATE_MODE.HIDE;
			}
		}

        SetStateMode(eStateMode_);
	}

	/// <summary>
	/// Uses charControl, so it must not be called before InitForCreate has found it.
	/// </summary>
	public void SetStateMode(ESTATE_MODE eStateMode_)
	{
		eStateMode = eStateMode_;
		// 대화중일때는 일반 Idle 동작만 하도록 설정
		charControl.SetRandomIdleAni(eStateMode == ESTATE_MODE.DIALOGUE);
	}

	public ESTATE_MODE GetState()
	{
		return eStateMode;
	}

	public void SetVisionIconActive(bool isActive)
	{
		if (goVisionIcon == null)
		{
			return;
		}

		goVisionIcon.SetActive(isActive);
	}

	/// <summary>
	/// Any other value, including MAX, leaves go null and does nothing. An unassigned object also
	/// does nothing.
	/// </summary>
	private void SetCollision(E_CollisionState eCollisionState, bool isActive)
	{
		GameObject go = null;
		switch (eCollisionState)
		{
			case E_CollisionState.STAND:
				go = goStandCollision;
				break;

			case E_CollisionState.WALK:
				go = goWalkCollision;
				break;

			case E_CollisionState.RUN:
				go = goRunCollision;
				break;

			case E_CollisionState.LIGHT:
				go = goLightCollision;
				break;
		}

		if (go != null)
		{
			go.SetActive(isActive);
		}
	}

    /// <summary>
    /// Returns false and keeps the old target when a move event is already pending. Otherwise it
    /// stores the target for MoveNextPlace.
    /// </summary>
    public bool moveEventOn(Vector3 moveTargetPosition)
    {
        if(moveEvent == true)
        {
            return false;
        }
        moveEvent = true;
        movePosition = moveTargetPosition;
        Debug.Log("MoveEventOn");
        return true;
    }

	public bool IsRun()
	{
		return isRun;
	}

	public bool IsFlashOn()
	{
		return isFlashOn;
	}

	/// <summary>
	/// Returns false when nothing is pending. If DontDownKeyForEvent is set, the flag is cleared
	/// but movePosition is kept and false is returned. Only otherwise is the target reset to zero
	/// and true returned.
	/// </summary>
	public bool moveEventOff()
    {
        if(moveEvent == false)
        {
            return false;
        }
        moveEvent = false;
        
        if (DontDownKeyForEvent == true)
        {
            return false;
        }
        movePosition = Vector3.zero;
        Debug.Log("MoveEventOff");
        return true;
    }

    public void setNextMovePlace(string placeName)
    {
        Debug.Log("NextMovePlaceName = " + placeName);
        nextMovePlace = placeName;
    }

	/// <summary>
	/// Pushes EnvironmentManager._Night into charControl. It is skipped until charControl has been
	/// found.
	/// </summary>
	public void InitEnviroment()
	{
		if (null != charControl)
		{
			charControl.SetNight(EnvironmentManager._Night);
		}
	}

    /// <summary>
    /// Empties the navigation list and caches CharStatus. IsHide, GetUnbeatableMode and OnEnable
    /// return early until this has run.
    /// </summary>
    public void Init()
    {
        ClearEvent();

		if (charStatus == null)
		{
			charStatus = gameObject.GetComponent<CharStatus>();
		}
    }

	/// <summary>
	/// Runs the full setup only when nothing has called InitForCreate yet. InitForCreate comes
	/// first because InitEnviroment needs the charControl it finds.
	/// </summary>
	private void Start()
	{
		if (charControl == null)		// For Test
		{
			InitForCreate();
			Init();
			InitEnviroment();
		}
	}

	/// <summary>
	/// Relies on charStatus having been cached by Init.
	/// </summary>
	public void OnReduceStairStamina()
	{
		charStatus.OnReduceStairStamina();
	}

	/// <summary>
	/// Lets Test1Coroutine log every half second for five seconds, then stops it. The stored
	/// enumerator is kept because StopCoroutine needs that same reference.
	/// </summary>
	IEnumerator TestCoroutine()
	{
		IEnumerator cor = Test1Coroutine();
		StartCoroutine(cor);
		Debug.LogWarning("StartTEst");
		yield return new WaitForSeconds(5);
		StopCoroutine(cor);
		Debug.LogWarning("TEstEnd");
	}

	IEnumerator Test1Coroutine()
	{
		while (true)
		{
			yield return new WaitForSeconds(0.5f);
			Debug.LogError("TEst!!!!");
		}
	}

	public void SetCameraBlackActive(bool isActive)
	{
		Camera2DFollow.Instance.SetActiveBlackWindow(isActive);
	}

	/// <summary>
	/// Resets run, flashlight and vision icon, switches off every collision object and then turns
	/// on only STAND. It then finds and initialises CharControl and activates its MapCheckManager.
	/// The loop covers every value below MAX, so a state added before MAX is reset automatically.
	/// </summary>
	public void InitForCreate()
	{
		SetCameraBlackActive(false);

		isRun = false;
		isFlashOn = false;
		SetVisionIconActive(false);

		for (int i = 0; i < (int)E_CollisionState.MAX; ++i)
		{
			SetCollision((E_CollisionState)i, false);
		}

		SetCollision(E_CollisionState.STAND, true);

		if (charControl == null)
		{
			charControl = transform.GetComponent<CharControl>();
		}

		if (charControl != null)
		{
			charControl.Init();
			MapCheckManager mapCheckManager = charControl.GetMapCheckManager();
			mapCheckManager.SetActive(true);
		}
		else
		{
			Utility.LogError("Not Found CharControl");
		}
	}

	/// <summary>
	/// Per-frame input dispatch. In MOVE or INTERACTION, a handled move or flashlight key ends the
	/// frame early, so navigation events are skipped while walking. In other modes, a running
	/// character drops out of running and stamina recovery is signalled. The final StopMove runs
	/// only when no move key was handled, which halts the character once its key is released.
	/// </summary>
	private void KeyUpdate()
	{
		// Once set, the counter counts up each step and resets to 0 after passing 4. Navigation
		// and dialogue keys are therefore ignored for the next few frames, which debounces
		// a held key.
		if (keyActionCount > 0)
		{
			// For example, an action in frame N leaves the counter at 1. Frames N+1 to N+3 raise
			// it to 2, 3 and 4 and stay blocked. Frame N+4 raises it to 5 and resets it to 0, so
			// that frame can act again.
			++keyActionCount;
			if (keyActionCount > 4)
			{
				keyActionCount = 0;
			}
		}

		if (DontDownKeyForEvent == true)
		{
			charControl.StopMove();
			return;
		}

		if (eStateMode == ESTATE_MODE.MOVE || eStateMode == ESTATE_MODE.INTERACTION)
		{
			if (MoveModeKeyUpdate() == true)
			{
				return;
			}
		}
		else if (IsRun() == true)
		{
			// Move stop
			SetMoveRun(false);

			// 기력 상태 알림
			StatusManager.Instance.SetPlayerStaminaCure();
		}

		if (keyActionCount == 0)
		{
			// MOVE, HIDE and DIALOGUE process navigation events, but INTERACTION and
			// SHOW_SYSTEM_TEXT never do.
			if (eStateMode != ESTATE_MODE.INTERACTION && eStateMode != ESTATE_MODE.SHOW_SYSTEM_TEXT)
			{
				NaviEventProcess();
			}

			// 대화 선택지 Up & Down 
			if (eStateMode == ESTATE_MODE.DIALOGUE)
			{
				// Up is tested first, so holding both keys moves the selection up.
				if (SettingManager.PlayerInstance().OnUpKey(false) == true)
				{
					DialogueManager.Instance.DiaLogueSelectUp();
				}
				else if (SettingManager.PlayerInstance().OnDownKey(false) == true)
				{
					DialogueManager.Instance.DiaLogueSelectDown();
				}
			}
		}
		charControl.StopMove();
	}

	public void StopMove()
	{
		if (charControl != null)
		{
			charControl.StopMove();
		}
	}

    bool m_MoveKeyDownCheck;
	/// <summary>
	/// Returns true when a flashlight toggle or a left or right key was handled this frame. That
	/// tells KeyUpdate to skip navigation events and the final StopMove. While CharControl reports
	/// a flashlight switch in progress, it returns false at once and reads nothing.
	/// </summary>
	private bool MoveModeKeyUpdate()
	{
		if (charControl.CheckFlashOnOffState() == true)
		{
			return false;
		}

		// 손전등 Key
		if (charControl.CheckFlashGet() == true && charControl.CheckMoveState() == false &&
			SettingManager.PlayerInstance().OnFlashKey(false) == true && keyActionCount == 0)
		{
			// Starting the debounce keeps one press from flipping the light on consecutive frames.
			// The LIGHT collision follows the state that OnOffFlashLight returns.
			++keyActionCount;
			isFlashOn = charControl.OnOffFlashLight();
			SetCollision(E_CollisionState.LIGHT, isFlashOn);
			return true;
		}

		// Run and Move
		bool isRunCheck = false;
		bool isMove = false;
		// Running needs both the run key and StatusManager's permission. Otherwise RunMode(false)
		// is applied every frame.
		if (SettingManager.PlayerInstance().OnRunKey(false) && StatusManager.Instance.IsPlayerRunPossible() == true)
		{
			charControl.RunMode(true);
			isRunCheck = true;
		}
		else
		{
			charControl.RunMode(false);
		}

        m_MoveKeyDownCheck = false;
		// Right is tested first, so holding both direction keys moves right.
		if (SettingManager.PlayerInstance().OnRightKey(false) == true)		// 오른쪽키
		{
			charControl.MoveWalk(_rightDirection);  // 이동
            m_MoveKeyDownCheck = true;
			isMove = true;
		}
		else if (SettingManager.PlayerInstance().OnLeftKey(false) == true)	// 왼쪽키
		{
			charControl.MoveWalk(_leftDirection);
            m_MoveKeyDownCheck = true;
			isMove = true;
		}

		// While running, WALK keeps its previous state and is turned off only when no move key is
		// held. For example, walking and then pressing run leaves both WALK and RUN active.
		if (isMove == true && isRunCheck == false)
		{
			SetCollision(E_CollisionState.WALK, true);
		}
		else if (isMove == false)
		{
			SetCollision(E_CollisionState.WALK, false);
		}

		// Run
		if (isMove == true && isRunCheck == true)
		{
			// 기력 상태 알림
			StatusManager.Instance.SetPlayerRun();
			SetMoveRun(true);
		}
		else
		{
			SetMoveRun(false);
		}

		// Stamina recovery is signalled every frame the character is not running, including frames
		// spent standing still.
		if (isRunCheck == false || isMove == false)
		{
			// 기력 상태 알림
			StatusManager.Instance.SetPlayerStaminaCure();
		}

        if (m_MoveKeyDownCheck == true)
        {
            // OnceCharControl Ani Off
            if (charControl.CheckOnceAniPlaying() == true)
            {
                charControl.OnceAniEnd();
            }
            return true;
        }

		return false;
	}

	/// <summary>
	/// The parameter is the new run state.
	/// </summary>
	private void SetMoveRun(bool isRunning)
	{
		// Keeps isRun and the RUN collision in step, so run changes should go through here.
		isRun = isRunning;
		SetCollision(E_CollisionState.RUN, isRunning);
	}

	private void Update()
	{
		KeyUpdate();
	}

	private void OnEnable()
	{
		if (charStatus == null)
		{
			return;
		}

		// Re-enabling the player clears unbeatable mode, but only after Init has cached
		// CharStatus.
		charStatus.SetUnbeatableMode(false);
	}

	public bool GetUnbeatableMode()
	{
		if (charStatus == null)
		{
			return false;
		}

		return charStatus.GetUnbeatableMode();
	}

	// 좀비 맨 트럭에서 자동 숨기때문에 트럭에서 이벤트 먹이는 중
	public void ForceHideModeOff()
	{
		// Acts only while the Hidden debuff is set. It then calls the func of each registered
		// HIDE_MOVE_CABINET event, which is the same call a key press makes in NaviEventProcess.
		if (IsHide() == false)
		{
			return;
		}

		foreach (NaviEvent naviEvent in naviEventList)
		{
			if (naviEvent == null)
			{
				continue;
			}

			if (naviEvent.eventNaviType != EventNavigator.eEventNaviType.HIDE_MOVE_CABINET)
			{
				continue;
			}

			if (naviEvent.func != null)
			{
				naviEvent.func();
			}
		}
	}

	// 수납장에 숨은 상태/해제
	public void HiddenOn(bool value)
	{
		// Sets the mode directly and leaves the Hidden debuff alone, since HideModeOnOff handles
		// that. Entering hides the body and enables cabinet tilt. Leaving restores the body,
		// disables the tilt and switches the flashlight off.
		if (value == true)
		{
			if (charControl != null)
			{
				charControl.SetAllTiltOff();				// 기본 애니메이션 Tilt Off 후
                charControl.SetCabinetTiltActive(true);		// Cabinet Tilt On
                charControl.ActiveBody(false);
			}

			eStateMode = ESTATE_MODE.HIDE;
		}
		else
		{
			eStateMode = ESTATE_MODE.MOVE;
			if (charControl != null)
			{
				charControl.ActiveBody(true);
				charControl.SetCabinetTiltActive(false);
				charControl.OffFlashLight();
			}
		}
	}

	// 수납장 Hide Mode On/Off
	public bool HideModeOnOff()
	{
		// Hidden Mode
		if (eStateMode != ESTATE_MODE.HIDE)
		{
			StatusManager.Instance.SetPlayerAddDebuff(Debuff.E_Debuff.Hidden);
		}
		else if (eStateMode == ESTATE_MODE.HIDE)
		{
			StatusManager.Instance.SetPlayerRemoveDebuff(Debuff.E_Debuff.Hidden);
		}

		return eStateMode == ESTATE_MODE.HIDE;
	}

	public bool IsHide()
	{
		// Reads the Hidden debuff rather than eStateMode, so the result can differ from GetState.
		// It returns false before Init.
		if (charStatus == null)
		{
			return false;
		}

		return charStatus.GetDebuffState().HasDebuff(Debuff.E_Debuff.Hidden);
	}

	public void AddNaviEvent(NaviEvent naviEvent)
	{
		// A reference that is already registered is ignored, so each event appears once.
		if (naviEventList.Contains(naviEvent) == true)
		{
			return;
		}

		naviEventList.Add(naviEvent);		// 이벤트 추가
		Debug.Log("Add Event : " + naviEvent + " remain func Count : " + naviEventList.Count);
	}

	private void RemoveEvent(NaviEvent naviEvent)
	{
		Debug.Log("Delete Event : " + naviEvent + " before remain func Count : " + naviEventList.Count);

		// 이벤트 리스트에서 없어지면
		if (naviEventList.Contains(naviEvent) == true)
		{
			naviEventList.Remove(naviEvent);
			naviEvent = null;
		}

		Debug.Log("Delete Event : " + naviEvent + " after remain func Count : " + naviEventList.Count);
	}

	public bool ContainsEvent(NaviEvent naviEvent)
	{
		if (naviEventList.Contains(naviEvent) == true)
		{
			return true;
		}

		return false;
	}

	private void ClearEvent()
	{
		naviEventList.Clear();
		Debug.Log("Event Clear");
	}

	/// <summary>
	/// Makes two passes over the registered events. The first finds the highest level among enabled
	/// entries and queues the disabled ones for removal. The second calls ActiveOutFunc on
	/// lower-level entries and ActiveEnterFunc on top-level ones. On interaction input it also
	/// informs the monster and runs func.
	/// </summary>
	private void NaviEventProcess()
    {
        bool moveCheck = false;

        if (naviEventList == null)
        {
            return;     // section 이 달라서 비워진경우 기다린다음 다시 시작
        }

        if (naviEventList.Count == 0)
        {
            return;     // section 이 달라서 비워진경우 기다린다음 다시 시작
        }

        bool isKeyInputOn = false;
		// Because UpLevel starts at 0, entries with negative levels always count as lower and only
		// receive ActiveOutFunc. For example, levels 0, 2 and 2 give UpLevel 2, so the level-0
		// event gets ActiveOutFunc and both level-2 events can fire.
		int UpLevel = 0;

		foreach (NaviEvent naviEvent in naviEventList)
		{
			if (naviEvent == null)
			{
				continue;
			}

			if (naviEvent.naviIsDiable == true)
			{
				waitRemoveEventList.Add(naviEvent);
				continue;
			}

			if (UpLevel < naviEvent.level)
			{
				UpLevel = naviEvent.level;
			}
		}

		// 이벤트 삭제
		if (waitRemoveEventList.Count > 0)
		{
			for (int i = 0; i < waitRemoveEventList.Count; ++i)
			{
				RemoveEvent(waitRemoveEventList[i]);
			}
			waitRemoveEventList.Clear();
		}

		foreach (NaviEvent naviEvent in naviEventList)
        {
            if (naviEvent == null)
            {
                continue;

            }

			if (UpLevel > naviEvent.level)
			{
				// ActiveOutFunc and ActiveEnterFunc are called without a null check, so every
				// registered event must provide both.
				naviEvent.ActiveOutFunc();
				continue;
			}

			if (naviEvent.naviIsDiable == true)
			{
				continue;
			}

			// Input is read once per event, so one key press fires every top-level event that has
			// a func.
			isKeyInputOn = CheckEventInputOn(naviEvent);
			naviEvent.ActiveEnterFunc();

			if (isKeyInputOn == true)
			{
				if (naviEvent.func != null)
				{
					// 몬스터에게 플레이어가 사용한 이벤트를 전해줘야함.
					PushNaviEventForMonster(naviEvent.eventNavigator);

					// 네비게이션 Event 함수 실행
					naviEvent.func();
					moveCheck = true;
				}
			}
        }

        // Starts the debounce only when at least one func ran.
        if (moveCheck == true)
        {
            ++keyActionCount;
        }
	}

	private void PushNaviEventForMonster(EventNavigator eventNavigator)
	{
		// Only the first MonControl found in the scene is informed.
		MonControl monControl = FindObjectOfType<MonControl>();
		if (monControl != null)
		{
			monControl.PushPlayerUseNaviEvent(eventNavigator, gameObject);
		}
	}

	public void InitNaviEvent()
	{
		// SetActiveNaviEvent works only from this cached array, so navigators created later are
		// not covered until this runs again.
		eventNavi = FindObjectsOfType<EventNavigator>();
		if (eventNavi != null)
		{
			Utility.Log("Load EventNavi Count :" + eventNavi.Length);
		}
	}

	private bool CheckEventInputOn(NaviEvent naviEvent)
	{
        if(GetState() == ESTATE_MODE.DIALOGUE)
        {
            // In DIALOGUE a left mouse click also counts, and the interaction key counts in every
            // mode that reaches this check.
            if (Input.GetMouseButtonDown(0) == true)
            {
                return true;
            }
        }

		if (SettingManager.PlayerInstance().OnInteractionKey(true) == true)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// For each cached navigator with an activeEventId, starts from the row's default flag and then
	/// applies quest rules followed by item rules. The rules come from comma-separated parallel
	/// lists. Each rule whose actual state equals its expected value overwrites the result, so the
	/// last matching rule wins and item rules override quest rules. The value and result lists need
	/// at least as many entries as the id list.
	/// </summary>
	private void SetActiveNaviEvent()
	{
		if (eventNavi == null)
		{
			return;
		} 

		bool isActiveResult = false;		// default active
		string activeEventId;

		string[] questid;
		string[] questValue;
		string[] questResult;
		string[] itemid;
		string[] itemValue;
		string[] itemResult;

		GoogleFu.ActiveEventRow activeEventRow = null;
		GoogleFu.ActiveEvent activeEventDB = DBRoader.Instance.GetActiveEventDB();

		
		QuestManager questManager = QuestManager.Instance;
		ItemManager itemManager = ItemManager.Instance;

		if (questManager == null || itemManager == null)
		{
			Utility.LogError("Manager Not Found");
			return;
		}

		if (questManager.questList == null || itemManager.IsNullItem())
		{
			return;
		}

		bool actualValue = false;
		bool expectedValue = false;
		bool result = false;
  
        for (int i = 0; i < eventNavi.Length; ++i)
		{
			activeEventId = eventNavi[i].activeEventId;
			if (string.IsNullOrEmpty(activeEventId) == true)
			{
				continue;
			}

			activeEventRow = activeEventDB.GetRow(activeEventId);
			if (activeEventRow == null)
			{
				Utility.LogError("Not Found ActiveEventId : " + activeEventId);
				continue;
			}

			// Only the exact text "1" means true, and anything else means false.
			isActiveResult = activeEventRow._defaultactive.Equals("1") ? true : false;
			//=====================================================================
			// 퀘스트 판단
			if (string.IsNullOrEmpty(activeEventRow._questid) == false)
			{
				questid = activeEventRow._questid.Split(',');
				questValue = activeEventRow._questvalue.Split(',');
				questResult = activeEventRow._questresult.Split(',');

				for (int j = 0; j < questid.Length; ++j)
				{
					// For example, take default 1, questid A,B, questvalue 1,0 and questresult
					// 0,1, with A cleared and B not cleared. The result becomes 0 and then 1, so
					// the navigator is shown.
					actualValue = questManager.IsClearQuest(questid[j]);
					expectedValue = questValue[j].Equals("1") ? true : false;
					result = questResult[j].Equals("1") ? true : false;

					if (actualValue == expectedValue)
					{
						isActiveResult = result;
					}
				}
			}

			//=====================================================================
			// 아이템 판단
			if (string.IsNullOrEmpty(activeEventRow._itemid) == false)
			{
				itemid = activeEventRow._itemid.Split(',');
				itemValue = activeEventRow._itemvalue.Split(',');
				itemResult = activeEventRow._itemresult.Split(',');

				for (int j = 0; j < itemid.Length; ++j)
				{
					// An item counts as owned when its count is above zero.
					actualValue = itemManager.GetItemCount(itemid[j]) > 0 ? true : false;
					expectedValue = itemValue[j].Equals("1") ? true : false;
					result = itemResult[j].Equals("1") ? true : false;

					if (actualValue == expectedValue)
					{
						isActiveResult = result;
					}
				}
			}

            // 활성화 비활성화
			if (isActiveResult)
			{
				eventNavi[i].Show();
			}
			else
			{
				eventNavi[i].Hide();
			}
		}
	}

	// 이벤트에 영향을 미치는 판단 후 네비 무브 가능하도록 리턴
	public void UpdateActiveNaviEvent(bool isEndFadeOut = false)
	{
		// With isEndFadeOut set, the refresh happens behind a fade while the screen is black,
		// instead of at once.
		if (isEndFadeOut == false)
		{
			SetActiveNaviEvent();
		}
		else
		{
			StartCoroutine(OnFadeInOutCoroutine());
		}
	}

	/// <summary>
	/// Fades the black window in, refreshes navigator visibility while the screen is dark, then
	/// fades out and hides the window. Each ramp is 50 steps of 0.02 alpha with at least 0.01 s per
	/// step, followed by a 0.7 s hold. The material alpha is left at 1 once the window is hidden.
	/// </summary>
	IEnumerator OnFadeInOutCoroutine()
	{
		float duration = 0.7f;
		float addAlphaValue = 0.02f;
		float loopCount = 50f;

		Material fadeMa = Camera2DFollow.Instance.GetBlackWindowMaterial();
		fadeMa.color = new Color(0, 0, 0, 0);
		Camera2DFollow.Instance.SetActiveBlackWindow(true);

		// in

		for (int i = 0; i < loopCount; ++i)
		{
			yield return new WaitForSeconds(0.01f);

			if (fadeMa.color.a < 1)
			{
				fadeMa.color = new Color(0, 0, 0, fadeMa.color.a + addAlphaValue);
			}
		}

		yield return new WaitForSeconds(duration);
		SetActiveNaviEvent();

		// out
		for (int i = 0; i < loopCount; ++i)
		{
			yield return new WaitForSeconds(0.01f);
			if (fadeMa.color.a > 0)
			{
				fadeMa.color = new Color(0, 0, 0, fadeMa.color.a - addAlphaValue);
			}
		}

		yield return new WaitForSeconds(duration);
		Camera2DFollow.Instance.SetActiveBlackWindow(false);
		fadeMa.color = new Color(0, 0, 0, 1);
	}

    private void MoveNextPlace()
    {
        // A zero target logs an error and changes nothing.
        if(movePosition.Equals(Vector3.zero) == true)
        {
            Debug.LogError("MoveError!!!! vectorZero" + movePosition);
            return;
        }
        // The map base Y and Z offsets from SettingManager are added to the target. The pending
        // place then becomes current and the move event is cleared.
        transform.position = new Vector3(movePosition.x, movePosition.y + SettingManager.PlayerInstance().basePositionYforMap, movePosition.z + SettingManager.PlayerInstance().basePositionZforMap);
        currentPlace = nextMovePlace;
        nextMovePlace = string.Empty;
        Debug.Log("MoveTo " + currentPlace);
        moveEventOff();
    }

	public void SetDontDownKeyForEvent(bool isValue)
	{
		DontDownKeyForEvent = isValue;

		// A key lock ends a run, as letting go of the run key does.
		if (isValue == true && IsRun() == true)
		{
			SetMoveRun(false);
			StatusManager.Instance.SetPlayerStaminaCure();
		}

		// Releasing the lock also clears unbeatable mode.
		if (isValue == false && charStatus != null)
		{
			charStatus.SetUnbeatableMode(false);
		}
	}

	public bool IsDontKeyMode()
	{
		return DontDownKeyForEvent;
	}

	public void OnCameraShakeForMonster(bool isShake)
	{
		MonControl monControl = FindObjectOfType<MonControl>();
		// Does nothing when the scene has no MonControl.
		if (null == monControl)
		{
			return;
		}

		if (isShake == false)
		{
			monControl.CameraStopAllShake();
		}
		else
		{
			monControl.SetChaseCameraShake();
		}

	}

    /// <summary>
    /// CharStateReturn compares this with 1, 2 and 3 to choose how much of the reset runs. At 4 or
    /// more, the whole reset is skipped.
    /// </summary>
    private int charStateReturnStap;

	/// <summary>
	/// After three seconds, restores a playable state. It clears the black window and its alpha,
	/// re-enables collisions and input, reactivates map checks and reapplies the environment. At
	/// step 0 every part runs, including switching the collision group off before turning it back
	/// on.
	/// </summary>
	IEnumerator CharStateReturn()
    {
		yield return new WaitForSeconds(3f);
		
		if (charStateReturnStap < 4)
		{
			if (charStateReturnStap < 1)
			{
				Debug.LogWarning("Force StateReturn start OK");

				// 임시 충돌 제거 해제
				SetCollisionGroupActive(false);
			}
			// 검은 화면 지워주고
			if (charStateReturnStap < 2)
				SetCameraBlackActive(false);
			// 검은 창까지 없애줘야함
			if (charStateReturnStap < 3)
			{
				Material fadeMa = Camera2DFollow.Instance.GetBlackWindowMaterial();
				fadeMa.color = new Color(0, 0, 0, 0);
            }
            // (임시 처리)
            SetCollisionGroupActive(true);
			SetDontDownKeyForEvent(false);
			if (charControl != null)
			{
				MapCheckManager mapCheckManager = charControl.GetMapCheckManager();
				if (mapCheckManager != null)
				{
					mapCheckManager.SetActive(true);
					// When MapCheckManager reports monster access as banned, the monster-appear
					// sound fades out over two seconds.
					if (mapCheckManager.IsMonsterAccessBan() == true)
					{
						AudioManager.Instance.SetMonsterAppearSoundFadeOut(2.0f);
					}
				}
				else
				{
					Utility.LogError("mapCheckManager Null");
				}
			}
            // 조명 알파 초기화
            InitEnviroment();
        }
	}
}
