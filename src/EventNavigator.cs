/*
 * Drives one interactive trigger zone in a level. Awake makes the marker material transparent,
 * forces a trigger BoxCollider and prepares sound, linked objects and the key code. When a
 * collider tagged Player enters, SetPlayerEnterEvent may fade the marker in and builds a
 * MoveChar.NaviEvent whose func is the handler chosen by eventNaviType, followed by a wrapper that
 * adds sound, end notification and optional self-disabling. The event then either runs at once
 * (noneKeyEnter) or is handed to the player's MoveChar. Leaving the trigger or disabling the
 * object marks the event disabled, and the MoveChar calls back into
 * ActiveEnterEvent/ActiveOutEvent to pulse the marker.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class EventNavigator : MonoBehaviour
{
  /// <summary>
  /// Chooses the handler that SetPlayerEnterEvent binds. NONE also turns off the pulse effect in
  /// ActiveEnterEvent/ActiveOutEvent, and any value without its own case, such as MAX, falls to the
  /// logging default.
  /// </summary>
  public enum eEventNaviType
  {
    NONE = 0,
    ENTER_DOOR = 1,
    HIDE_MOVE_CABINET = 2,
    EXIT_DOOR = 3,
    DIALOGUE = 4,
    SWITCH = 5,
    BUY = 6,
    SWITCH_SAVE = 7,
    ITEM = 8,
    MOVE_SCENE = 9,
    STAIRS_UP = 10, 
    STAIRS_DOWN = 11,
    CUT_SCENE = 12,
    MOVE_MONSTER = 13,
    BGM_PLAY = 14,
    UNLOCK = 15,
    VENDING_MACHINE_A = 16,
    VENDING_MACHINE_B = 17,
    SET_MONSTER_BAN_AREA = 18,
    MOVE_ANI_OBJECT = 19,
    QUESTCONTROL_FOR_QUEST = 20,//퀘스트의 현재 진행 정도에 따라 주어진 퀘스트 인자를 클리린 시키는 이벤트
    DEBUFF = 21,
    LIFE_ADD = 22,
    MAX = 23,
  }

  /// <summary>
  /// Mapped by GetFadeMoveDelay to seconds: SLOW 2, MIDDLE 0.5, FAST 0.1.
  /// </summary>
  public enum eMoveFadeDelay
  {
    SLOW,
    MIDDLE,
    FAST
  }
	
  /// <summary>
  /// Turned into eventKeyCode by SetKeyCode, which runs once in Awake, so a later change needs
  /// another SetKeyCode call before the next SetEvent.
  /// </summary>
  public enum eUseKeyType
  {
    NONE,    
    W,
    S,
    E,
  }

  public enum eDirection
  {
    LEFT = -1,
    NONE = 0,
    RIGHT = 1,
  }
	
  /// <summary>
  /// Seconds. fadeSpeedFast is also the step interval of FadeIn/FadeOut, and fadeSpeedMiddle - 0.1
  /// gives the 0.4 s cabinet wait.
  /// </summary>
  private const float fadeSpeedFast = 0.1f;
  private const float fadeSpeedMiddle = 0.5f;
  private const float fadeSpeedSlow = 2f;
  public eEventNaviType eventNaviType = eEventNaviType.EXIT_DOOR;

  /// <summary>
  /// Copied into NaviEvent.level by SetEvent.
  /// </summary>
  public int eventLevel;

  /// <summary>
  /// For MOVE_ANI_OBJECT these are the NPC's spawn tile and waypoint tile, and their x positions
  /// decide which way the NPC faces. For the cabinet event a null moveTarget means hide in place
  /// rather than teleport.
  /// </summary>
  public GameObject moveStartTarget;
  public GameObject moveTarget;
	
   /// <summary>
   /// Passed to DialogueManager.EventProcess on each dialogue trigger.
   /// </summary>
   public string[] dialogueTextIds;
  //--------------------------------------------------------------------
  public bool noneKeyEnter;
  public bool cutSceneAfterMoveLevel = false;
	
  /// <summary>
  /// startDelay is the wait before the spawned NPC starts patrolling. endDelay is the wait after it
  /// finishes, before the end steps run.
  /// </summary>
  public float startDelay;
  public float endDelay;
  /// <summary>
  /// These flags only affect MOVE_ANI_OBJECT: the destroy helper, blocking player input, hiding the
  /// player behind the NPC, camera follow and snapping the player to the NPC.
  /// </summary>
  public bool isEndDestroy;
  public bool isPlayerDontInputKey;
  public bool isPlayerInActive;
  public bool isFollowCamera;
  public bool isPlayerMoveTargetTile;
  /// <summary>
  /// Cast to int and stored as the spawn point's NPC type.
  /// </summary>
  public MonSpawn.E_NpcSpawnType createObjectType;
  public string[] questIdArray;

  /// <summary>
  /// Halves NaviLocalPositionZ to place the collider centre in depth; a setting of 20 gives a
  /// centre z of -10.
  /// </summary>
  private const float Z_POSITION_MINUS_VALUE = 0.5f;
	
  public string itemID = string.Empty;
  public int getCount = 1;
  public string cutSceneID = string.Empty;
  /// <summary>
  /// Cleared by several handlers on success. For QUESTCONTROL_FOR_QUEST it is instead a
  /// comma-separated list of condition quests, and clearQuestID2 is the fallback or end quest.
  /// </summary>
  public string clearQuestID = string.Empty;
  public string clearQuestID2 = string.Empty;
  public string destroyCheckQuestID = string.Empty;//이벤트의 destroy조건으로 사용할 퀘스트 키값
  /// <summary>
  /// Added to the player's z when the NPC is placed; 10 by default.
  /// </summary>
  public float addPositionZ = 10f;

  /// <summary>
  /// Passed to SceneManagerComa.MoveMonster together with deleteOnly.
  /// </summary>
  public int typeLevel = 0;

  public int questArrayMax = 1;

  public eDirection charDirection = eDirection.NONE;
	
  public float charDirectionX = 0f;
  
  /// <summary>
  /// InitActiveObject sets active_Objects to this value and reverseActive_Objects to its opposite.
  /// SetSwitchUnlock flips both sets, so they stay opposite to each other.
  /// </summary>
  public bool activeObjs_StartActive = true;
  public GameObject[] active_Objects = null;
  public GameObject[] reverseActive_Objects = null;
	
  public eMoveFadeDelay moveFadeDelay = eMoveFadeDelay.MIDDLE;

  /// <summary>
  /// Sound played by the SetEvent wrapper. For BGM_PLAY it is the music track instead, and null
  /// stops the BGM.
  /// </summary>
  public AudioClip eventSoundClip;
  public AudioSource audioSource;
  public SceneManagerComa.E_SCENE_LEVEL moveLevel = SceneManagerComa.E_SCENE_LEVEL.NONE;
  public SceneManagerComa.E_TARGET_POSITION movePos = SceneManagerComa.E_TARGET_POSITION.NONE;
  /// <summary>
  /// Needed by SET_MONSTER_BAN_AREA; when null that event does nothing.
  /// </summary>
  public MapManager mapManager = null;
	
  public bool IsMonsterBan = false;
  /// <summary>
  /// Overwritten in Awake: originalScale takes the real local scale, and activeScale adds 1 to x
  /// and y.
  /// </summary>
  private Vector3 originalScale = new Vector3(15f, 7.5f, 1f);
  private Vector3 activeScale = new Vector3(16f, 8.5f, 1f);

  public string activeEventId = null;
  /// <summary>
  /// Toggled together with this object by Show/Hide; null entries are logged and skipped.
  /// </summary>
  public GameObject[] activeEventChild;
	
  public	string	desNavi;
  //--------------------------------------------------------------------\
  public float wheelPlusValue = 0.03f;
  public float wheelMinusValue = -0.001f;
  /// <summary>
  /// Guards the pulse coroutine so it starts at most once and is stopped only while it runs.
  /// </summary>
  private bool isActiveEventPlaying = false;

  public eUseKeyType useKeyType = eUseKeyType.W;
  public Debuff.E_Debuff debuffType = Debuff.E_Debuff.None;
  public int lifeAddValue;
  /// <summary>
  /// When true, EndInActive stops the pulse and disables the collider after the handler runs.
  /// </summary>
  public bool isEndInActive = false;
	
  public bool isViewEffectScreen = false;
  public bool isCameraShake = false;
	
  public bool isEndFadeEvent = true;
	
  public bool isCustomSlotSpeed = false;
  
  /// <summary>
  /// The NaviEvent last built by SetEvent. OutEvent, OnDisable and ActiveEvent read it to flag the
  /// event disabled or to look it up on the player.
  /// </summary>
  private MoveChar.NaviEvent naviEvent;

  public KeyCode eventKeyCode = KeyCode.None;

  private Material eventNaviMaterial = null;
  /// <summary>
  /// Set on each player entry; every handler that touches the player reads these.
  /// </summary>
  private MoveChar playerMoveCharScript = null;
  private Transform tmPlayer;

  public bool deleteOnly;

  /// <summary>
  /// Looks for a Renderer on this object, falling back to its first child, and makes its material
  /// fully transparent white so the marker stays invisible until FadeIn.
  /// </summary>
  void Awake()
  {
    if (eventNaviMaterial == null)
    {
      Renderer rd = this.gameObject.GetComponent<Renderer>();
      if (rd == null)
      {
        if (this.gameObject.transform.childCount > 0)
        {
          Utility.LogError("RenderNull FindRender :" + this.gameObject.name);
          rd = this.gameObject.transform.GetChild(0).GetComponent<Renderer>();
        }         
      }
      if (rd != null)
      {
        eventNaviMaterial = rd.material;
        eventNaviMaterial.color = new Color(1f, 1f, 1f, 0f); 
      }
    }

    BoxCollider collider = this.GetComponent<BoxCollider>();
    if (collider == null)
    {
      collider = this.gameObject.AddComponent<BoxCollider>();
    }

    // The 150-unit depth catches the player whatever its z position.
    collider.size = new Vector3(1f, 1f, 150f);

    collider.center = new Vector3(0f, 0f, -SettingManager.EtcObjectInstance().NaviLocalPositionZ * Z_POSITION_MINUS_VALUE);
    collider.isTrigger = true;

    originalScale = this.transform.localScale;
    // A marker scaled 15 x 7.5 x 1 gets an activeScale of 16 x 8.5 x 1.
    activeScale = new Vector3(originalScale.x + 1f, originalScale.y + 1f, originalScale.z);
    audioSource = this.gameObject.GetComponent<AudioSource>();
    // audioSource is passed by ref so the helper can put a component there.
    AudioSourceUtil.AddComponentAudioSource(ref audioSource,this.gameObject,false);
    // The linked objects get their start states before any switch toggles them, and eventKeyCode
    // is set before SetEvent copies it.
    InitActiveObject();
    SetKeyCode();
  }

	public void Show ()
	{
		ActiveEvent(true);
	}

	public void Hide ()
	{
		ActiveEvent (false);
	}

	/// <summary>
	/// Changes active state, the naviIsDiable flag and the collider only when the state actually
	/// differs. The child objects are set every call.
	/// </summary>
	private void ActiveEvent (bool active)
	{
		if (this.gameObject != null)
		{
			if (this.gameObject.activeSelf != active)
			{
				this.gameObject.SetActive (active);

        if (naviEvent != null)
        {
          naviEvent.naviIsDiable = !active;  
        }

				SetEventEnable(active);
			}
		}

		if (activeEventChild != null)
		{
			for (int i = 0; i < activeEventChild.Length; i++)
			{
				if (activeEventChild [i] == null)
				{
					Utility.LogError("ActiveEventChild Null Object = " + this.gameObject.name);
				}
				else
				{
					activeEventChild [i].gameObject.SetActive (active);
				}
			}
		}
	}

  /// <summary>
  /// Null entries are logged instead of stopping the loop.
  /// </summary>
  public void InitActiveObject()
  {
    if (active_Objects != null)
    {
      foreach (GameObject activeChild in active_Objects)
      {
        if (activeChild != null)
        {
          activeChild.SetActive(activeObjs_StartActive);
        }
        else
        {
          Utility.LogError("Null activeChild Object :" + this.gameObject.name); 
        }	
      }
    }

    if (reverseActive_Objects != null)
    {
      foreach (GameObject reverseActiveChild in reverseActive_Objects)
      {
        if (reverseActiveChild != null)
        {
          reverseActiveChild.SetActive(!activeObjs_StartActive);
        }
        else
        {
          Utility.LogError("Null Object :" + this.gameObject.name);
        }
      }
    }
  }

  /// <summary>
  /// An unmatched value leaves eventKeyCode as it was.
  /// </summary>
  public void SetKeyCode()
  {
    if (useKeyType.Equals(eUseKeyType.S))
    {
      eventKeyCode = KeyCode.S;
    }
    else if (useKeyType.Equals(eUseKeyType.W))
    {
      eventKeyCode = KeyCode.W;
    }
    else if (useKeyType.Equals(eUseKeyType.E))
    {
      eventKeyCode = KeyCode.E;
    }
    else if (useKeyType.Equals(eUseKeyType.NONE))
    {
      eventKeyCode = KeyCode.None;
    }
  }

  /// <summary>
  /// Door and stair navigators also register themselves on non-player objects that carry an
  /// ObjectEventNavi.
  /// </summary>
  private bool IsObjectMoveEventType()
  {
    if (this.eventNaviType == eEventNaviType.ENTER_DOOR || this.eventNaviType == eEventNaviType.EXIT_DOOR || this.eventNaviType == eEventNaviType.STAIRS_UP || this.eventNaviType == eEventNaviType.STAIRS_DOWN)
    {
      return true;
    }

    return false;
  }

  private void AddObjectNaviEvent(Collider other)
  {
    if (!IsObjectMoveEventType())
    {
      return;
    }

    ObjectEventNavi objEventNavi = null;

    objEventNavi = other.GetComponent<ObjectEventNavi>();

    // Binds only when the ObjectEventNavi holds no navigator, so of several overlapping navigators
    // the first one entered is kept.
    if (objEventNavi != null && objEventNavi.IsNullEventNavi())
    {
      objEventNavi.SetEventNavi(this);
    }
  }

  private void RemoveObjectNaviEvent(Collider other)
  {
    if (!IsObjectMoveEventType())
    {
      return;
    }

    ObjectEventNavi objEventNavi = null;
    objEventNavi = other.GetComponent<ObjectEventNavi>();

   
    // Clears whatever navigator the ObjectEventNavi holds.
    if (objEventNavi != null && !objEventNavi.IsNullEventNavi())
    {
      objEventNavi.SetEventNavi(null);
    }
  }

  /// <summary>
  /// Ignores colliders not tagged Player. Door, cabinet and dialogue markers fade in before the
  /// MoveChar lookup, so they fade in even if that lookup fails. Each type is then mapped to its
  /// handler through SetEvent; both stair types share OnEventStairMove, and BUY and the default
  /// only log.
  /// </summary>
  private void SetPlayerEnterEvent(Collider other)
  {
    if (other.tag != "Player")
    {
      return;
    }

    switch (this.eventNaviType)
    {
      case EventNavigator.eEventNaviType.ENTER_DOOR:
      case EventNavigator.eEventNaviType.HIDE_MOVE_CABINET:
      case EventNavigator.eEventNaviType.EXIT_DOOR:
      case EventNavigator.eEventNaviType.DIALOGUE:
        FadeInEvent();
        break;
    }

    playerMoveCharScript = other.transform.GetComponent<MoveChar>();

    if (playerMoveCharScript == null)
    {
      return;
    }

    Utility.Log("Event Add");

    tmPlayer = playerMoveCharScript.transform;

    switch (eventNaviType)
    {
      case eEventNaviType.STAIRS_UP:
        SetEvent(OnEventStairMove);
        break;

      case eEventNaviType.STAIRS_DOWN:
        SetEvent(OnEventStairMove);
        break;

      case eEventNaviType.ENTER_DOOR:
        SetEvent(OnEventFrontMove);
        break;

      case eEventNaviType.EXIT_DOOR:
        SetEvent(OnEventBackMove);
        break;

      case eEventNaviType.MOVE_SCENE:
        SetEvent(OnEventMoveScene);
        break;

      case eEventNaviType.CUT_SCENE:
        SetEvent(OnEventCutScene);
        break;

      case eEventNaviType.HIDE_MOVE_CABINET:
        SetEvent(HideCabinetEvent);
        break;

      case eEventNaviType.DIALOGUE:
        SetEvent(OnEventDialogue);
        break;

      case eEventNaviType.SWITCH:
        SetEvent(SetSwitchUnlock);
        break;

      case eEventNaviType.BUY:
        SetEvent(() => { Debug.Log(eEventNaviType.BUY); });
        break;

      case eEventNaviType.SWITCH_SAVE:
        SetEvent(SaveUiOn);
        break;

      case eEventNaviType.ITEM:
        SetEvent(GetItemEvent);
        break;

      case eEventNaviType.MOVE_MONSTER:
        SetEvent(SetMoveMonster);
        break;

      case eEventNaviType.BGM_PLAY:
        SetEvent(SetBGM);
        break;

      case eEventNaviType.UNLOCK:
        SetEvent(SetUnlockEvent);
        break;

      case eEventNaviType.VENDING_MACHINE_A:
        SetEvent(VendingMachineOn_A);
        break;

      case eEventNaviType.VENDING_MACHINE_B:
        SetEvent(VendingMachineOn_B);
        break;

      case eEventNaviType.SET_MONSTER_BAN_AREA:
        SetEvent(SetMonsterBanArea);
        break;

      case eEventNaviType.MOVE_ANI_OBJECT:
        SetEvent(MoveAniObject);
        break;

      case eEventNaviType.QUESTCONTROL_FOR_QUEST:
        SetEvent(QuestControlForQuestEvent);
        break;

      case eEventNaviType.DEBUFF:
        SetEvent(SetDebuffEvent);
        break;

      case eEventNaviType.LIFE_ADD:
        SetEvent(SetLifeAddEvent);
        break;

      default:
        SetEvent(() => { Debug.Log("None Event"); });
        break;
    }
  }

  /// <summary>
  /// Counts how many comma-separated quests in clearQuestID are cleared and clears the questIdArray
  /// entry one below that count. With "a,b,c" where a and b are cleared, the count is 2 and
  /// questIdArray[1] is cleared. With none cleared, clearQuestID2 is cleared instead. When the
  /// count reaches or passes the array length, the last entry is cleared.
  /// </summary>
  private void QuestControlForQuestEvent()
  {
    if (this.questIdArray == null || this.questIdArray.Length == 0)
    {
      return;
    }

    if (string.IsNullOrEmpty(this.clearQuestID))
    {
      return;
    }

    string[] conditions = this.clearQuestID.Split(',');

    // Split never returns null, so this check never returns.
    if (conditions == null)
    {
      return;
    }

    int clearCount = 0; 
    for (int i = 0; i < conditions.Length; i++)
    {
      if (QuestManager.Instance.IsClearQuest(conditions[i]))
      {
        clearCount += 1;
      }
    }

    //배열은 조건 개수보다 1개 적어야한다.
    int index = clearCount - 1;

    if (index < 0)
    {
      if (!string.IsNullOrEmpty(clearQuestID2))
      {
        QuestManager.Instance.ClearQuest(clearQuestID2);
      }
      return;
    }
  
    if (clearCount < this.questIdArray.Length)
    {
      QuestManager.Instance.ClearQuest(this.questIdArray[index]);
    }
    else
    {
      QuestManager.Instance.ClearQuest(this.questIdArray[this.questIdArray.Length - 1]);
    }
  }

  /// <summary>
  /// The debuff is always applied. The full-screen effect and the camera shake need
  /// isViewEffectScreen and a known player.
  /// </summary>
  private void SetDebuffEvent()
  {
    if (this.debuffType == Debuff.E_Debuff.None)
    {
      return;
    }

    StatusManager.Instance.SetPlayerAddDebuff(this.debuffType);


    if (isViewEffectScreen)
    {
      if (playerMoveCharScript != null)
      {
        UiManager.Instance.OnDebuffEffectFullScreen(this.debuffType);

        OnCameraShake();
      }
    }

  }

  /// <summary>
  /// Any nonzero value is passed on, negative included, and the screen effect is the damage one
  /// whatever the sign.
  /// </summary>
  private void SetLifeAddEvent()
  {

    if (this.lifeAddValue == 0)
    {
      return;
    }

    StatusManager.Instance.AddPlayerLife(this.lifeAddValue);

    if (isViewEffectScreen)
    {
      if (playerMoveCharScript != null)
      {
        UiManager.Instance.OnDamageEffectFullScreen();

        OnCameraShake();
      }
    }
  }

  /// <summary>
  /// Adds a JCameraShake to this object on first use and reuses it later.
  /// </summary>
  private void OnCameraShake()
  {
    if (!this.isCameraShake)
    {
      return;
    }

    JCameraShake cameraSkhakeScript = this.gameObject.GetComponent<JCameraShake>();

    if (cameraSkhakeScript == null)
    {
      cameraSkhakeScript = this.gameObject.AddComponent<JCameraShake>();
    }

    if (null != cameraSkhakeScript)
    {
      cameraSkhakeScript.SetShake(JCameraShake.ShakeState.eDownShake);
    }
  }

  /// <summary>
  /// Finds or creates an NpcWayGroup object under the object named Map. It then instantiates a
  /// spawn point and a one-stop waypoint group, points them at moveStartTarget and moveTarget, and
  /// runs the NPC walk coroutine.
  /// </summary>
  private void MoveAniObject()
  {
    GameObject goWayPointGroup_Folder = GameObject.Find("NpcWayGroup");

    if (goWayPointGroup_Folder == null)
    {
      GameObject goMap = GameObject.Find("Map");
      goWayPointGroup_Folder = new GameObject();
      goWayPointGroup_Folder.name = "NpcWayGroup";
      goWayPointGroup_Folder.transform.parent = goMap.transform;
    }

    GameObject goSpawnPoint = NGUITools.AddChild(goWayPointGroup_Folder, Resources.Load("Prefab/Npc/Npc_SpawnPoint") as GameObject);
    GameObject goWayPointGroup = NGUITools.AddChild(goWayPointGroup_Folder, Resources.Load("Prefab/Npc/Npc_WayPointGroup") as GameObject);



    if (goSpawnPoint == null)
    {
      return;
    }

    MonSpawn monSpawn = goSpawnPoint.GetComponent<MonSpawn>();

    if (monSpawn == null)
    {
      return;
    }

    MonWayPoint monWayPoint = goWayPointGroup.GetComponentInChildren<MonWayPoint>();

    if (monWayPoint == null)
    {
      return;
    }

    monSpawn.Tile = this.moveStartTarget;
    monSpawn.NPCType = (int)this.createObjectType;
    monSpawn.IsNPC = true;

    goWayPointGroup.GetComponent<MonWayPointGroup>().MoveTotalCount = 1;

    monWayPoint.Tile = this.moveTarget;


    // Input stays blocked until MoveAniObjectEndEvent or the NPC's end callback releases it.
    if (this.isPlayerDontInputKey)
    {
      this.playerMoveCharScript.SetDontDownKeyForEvent(true);
    }

    StartCoroutine(MoveAniObejctCoroutine(goSpawnPoint, goWayPointGroup));
  }

  /// <summary>
  /// Runs after the NPC reaches its waypoint. noneKeyEnter is cleared during the wait and restored
  /// near the end. The steps run in order: clear the second quest, unblock input, hand the spawned
  /// objects to a destroy helper, move the player onto the NPC, reactivate the player, retarget the
  /// camera, and notify the player that the event ended.
  /// </summary>
  private IEnumerator MoveAniObjectEndEvent(GameObject goSpawnPoint, GameObject goWayPointGroup)
  {

    bool saveNonekeyEnter = this.noneKeyEnter;
    if (this.noneKeyEnter)
    {
      this.noneKeyEnter = false;
    }

    yield return new WaitForSeconds(endDelay);

    if (!string.IsNullOrEmpty(clearQuestID2))
    {
      QuestManager.Instance.ClearQuest(clearQuestID2);
    }

    if (isPlayerDontInputKey)
    {
      this.playerMoveCharScript.SetDontDownKeyForEvent(false);
    }

    if (isEndDestroy)//이벤트가 끝나고 오브젝트를 지우는 경우나, 퀘스트를 걸어놓고 끝난뒤 퀘스트 체크가 필요한 경우
    {

      // The object initializer sets the parent, making the helper a sibling of this navigator, and
      // the name before the component is added.
      DestroyForQuestEvent destroyEvent = new GameObject() 
      { 
        transform = { parent = this.transform.parent }, 
        name = "DestroyEventNavi"
      }.AddComponent<DestroyForQuestEvent>();

      if (destroyEvent != null)
      {
        destroyEvent.SetDestroyQuestId(destroyCheckQuestID);
        destroyEvent.AddDestroyObject(goSpawnPoint);
        destroyEvent.AddDestroyObject(goWayPointGroup);
        destroyEvent.EventStart();
      }
      else
      {
        Utility.LogError("DestroyEvent Error Not Create DestroyScript");
      }
    }

    // Child 0 of the spawn point is the NPC, the same object the walk coroutine moved.
    Transform tmNpc = goSpawnPoint.transform.GetChild(0);

    if (isPlayerMoveTargetTile && tmNpc != null)
    {
      // The player takes the NPC's x, y and x scale, which sets its facing, and keeps its own z
      // and other scale axes.
      playerMoveCharScript.transform.position = new Vector3(tmNpc.position.x, tmNpc.position.y, this.playerMoveCharScript.transform.position.z);
      playerMoveCharScript.transform.localScale = new Vector3(tmNpc.localScale.x, this.playerMoveCharScript.transform.localScale.y, this.playerMoveCharScript.transform.localScale.z);
    }

    if (isPlayerInActive)
    {
      AudioListener audioListner = tmNpc.GetComponent<AudioListener>();
      if (audioListner != null)
      {
        GameObject.Destroy(audioListner);  
      }

      playerMoveCharScript.gameObject.SetActive(true);
    }

    if (isFollowCamera)
    {
      Camera2DFollow follow = GameObject.FindObjectOfType<Camera2DFollow>();

      if (follow != null)
      {
        follow.SetTarget(this.playerMoveCharScript.transform);
      }
    }

    this.noneKeyEnter = saveNonekeyEnter;

    if (playerMoveCharScript != null)
    {
      playerMoveCharScript.UpdateActiveNaviEvent(false);
    }
  }

  /// <summary>
  /// Activates the spawn point and waits one frame before reading its first child as the NPC. If
  /// the start x is greater than the target x the NPC faces -1, otherwise +1; a start x of 5 and a
  /// target x of 2 give -1.
  /// </summary>
  private IEnumerator MoveAniObejctCoroutine(GameObject goSpawnPoint, GameObject goWayPointGroup)
  {
    goSpawnPoint.SetActive(true);

    yield return 0;

    GameObject goNpc = goSpawnPoint.transform.GetChild(0).gameObject;
    float npcDirection = this.moveStartTarget.transform.position.x > this.moveTarget.transform.position.x ? -1f : 1f;
    goNpc.transform.localScale = new Vector3(npcDirection, goNpc.transform.localScale.y, goNpc.transform.localScale.z);

    MonControl monControl = goNpc.GetComponent<MonControl>();

    monControl.Init();
    monControl.NPCWayPointGroup = goWayPointGroup;
    goNpc.transform.position = new Vector3(goNpc.transform.position.x, goNpc.transform.position.y, playerMoveCharScript.transform.position.z + this.addPositionZ);

    if (isPlayerMoveTargetTile && goNpc != null)
    {
      goNpc.transform.position = new Vector3(goNpc.transform.position.x, playerMoveCharScript.transform.position.y, playerMoveCharScript.transform.position.z);
    }

    // The first callback clears clearQuestID. The second starts the end coroutine, unless this
    // object has been deactivated, since StartCoroutine cannot run on an inactive object; in that
    // case it only restores input.
    monControl.InitMoveNpcEvent(() =>
    {
      if (!string.IsNullOrEmpty(clearQuestID))
      {
        QuestManager.Instance.ClearQuest(clearQuestID);

        if (playerMoveCharScript != null)
        {
          playerMoveCharScript.UpdateActiveNaviEvent(false);
        }
      }
    }, () =>
    {
      if (this.gameObject.activeSelf == false)
      {
        if (isPlayerDontInputKey)
        {
          playerMoveCharScript.SetDontDownKeyForEvent(false);
        }
        return;
      }
      StartCoroutine(MoveAniObjectEndEvent(goSpawnPoint, goWayPointGroup));
    });


    if (isFollowCamera)
    {
      Camera2DFollow follow = GameObject.FindObjectOfType<Camera2DFollow>();

      if (follow != null)
      {
        follow.SetTarget(monControl.transform);
      }
    }

    // While the player is hidden, the NPC carries the AudioListener. MoveAniObjectEndEvent removes
    // it and reactivates the player.
    if (isPlayerInActive)
    {
      playerMoveCharScript.gameObject.SetActive(false);
      goNpc.AddComponent<AudioListener>();
    }

    yield return new WaitForSeconds(this.startDelay);

    monControl.OnPatrol(0f);

    yield return 0;
  }

  private void SetMonsterBanArea()
  {
    if (this.mapManager == null)
    {
      return;
    }

    this.mapManager.SetMonsterBanArea(this.IsMonsterBan);
  }


  private void VendingMachineOn_A()
  {
    UiManager.Instance.VendingMachineOn_A();
  }

  private void VendingMachineOn_B()
  {
    UiManager.Instance.VendingMachineOn_B();
  }

  /// <summary>
  /// A player leaving the zone fades the marker out and flags the event disabled.
  /// </summary>
  private void SetPlayerOutEvent(Collider other)
  {
    if (other.tag != "Player")
    {
      return;
    }

    OutEvent(true);
  }

  void OnTriggerEnter(Collider other)
  {
    // Object registration runs before player handling on entry, and the same order is used on
    // exit.
    AddObjectNaviEvent(other);
    SetPlayerEnterEvent(other);
  }

  void OnTriggerExit(Collider other)
  {
    RemoveObjectNaviEvent(other);
    SetPlayerOutEvent(other);
  }

  /// <summary>
  /// Acts only if the player still holds this navigator's event. It passes false because fade
  /// coroutines cannot run on a disabled object.
  /// </summary>
  private void OnDisable()
  {
    if (playerMoveCharScript == null)
    {
      return;
    }

    if (!playerMoveCharScript.ContainsEvent(naviEvent))
    {
      return;
    }

    OutEvent(false);
  }

  /// <summary>
  /// Default key per type: W for entering doors and cabinets, S for exit doors, none for monster
  /// moves and BGM, E otherwise.
  /// </summary>
  private KeyCode GetKey(eEventNaviType eventNaviType)
  {
    KeyCode eventKey = KeyCode.None;

    switch (eventNaviType)
    {
      case eEventNaviType.ENTER_DOOR:
      case eEventNaviType.HIDE_MOVE_CABINET:
        eventKey = KeyCode.W;
        break;

      case eEventNaviType.EXIT_DOOR:
        eventKey = KeyCode.S;
        break;

      case eEventNaviType.MOVE_MONSTER:
      case eEventNaviType.BGM_PLAY:
        eventKey = KeyCode.None;
        break;

      case eEventNaviType.UNLOCK:
      default:
        eventKey = KeyCode.E;
        break;
    }

    return eventKey;
  }
	

  private void SaveUiOn()
  {
    Utility.Log("SaveUi On");
    // clearQuestID is passed to the save UI.
    UiManager.Instance.SaveOn(clearQuestID);
  }

  private void HideCabinetEvent()
  {
    Utility.Log(eEventNaviType.HIDE_MOVE_CABINET.ToString());
    if (playerMoveCharScript == null)
    {
      return;
    }

    StartCoroutine(CabinetEventCoroutine());
  }

  /// <summary>
  /// Blocks player input and plays the wood sound, then either hides in place or teleports to
  /// moveTarget.
  /// </summary>
  private IEnumerator CabinetEventCoroutine()
  {
    playerMoveCharScript.SetDontDownKeyForEvent(true);
    AudioManager.Instance.Play2dEffect(AudioManager.E_FxSound.HIDE_WOOD);

    if (moveTarget == null)
    {
      yield return StartCoroutine(PlayerHide());
    }
    else
    {
      yield return StartCoroutine(PlayerCabinetMove());
    }

  }

  private IEnumerator PlayerCabinetMove()
  {
    // 0.5 - 0.1 gives a 0.4 s wait before the fade-and-move.
    yield return new WaitForSeconds(fadeSpeedMiddle-0.1f);
    yield return StartCoroutine(MoveEvent(true));

    SetSwitchUnlock();//스위치 단위 활성 처리

    // Input comes back only after the teleport has finished.
    playerMoveCharScript.SetDontDownKeyForEvent(false);

    CabinetManager cabiMg = this.transform.GetComponentInParent<CabinetManager>();
	
    if (cabiMg != null)
    {
      cabiMg.InEvent.SetActive(false);
    }
  }
		
  /// <summary>
  /// HideModeOnOff returns the new hide state. When it returns false, meaning the player came out,
  /// the switch objects are flipped a second time after 0.1 s, which returns them to their earlier
  /// states, and the cabinet's InEvent is closed.
  /// </summary>
  private IEnumerator PlayerHide()
  {
    yield return new WaitForSeconds(fadeSpeedMiddle-0.1f);
    SetSwitchUnlock();
	
    bool isHide = playerMoveCharScript.HideModeOnOff();
    if (isHide == false)
    {
      //숨는 동작 다시 번복
      CabinetManager cabiMg = this.transform.GetComponentInParent<CabinetManager>();
      if (cabiMg != null)
      {
        yield return new WaitForSeconds (fadeSpeedFast);
        SetSwitchUnlock();
        cabiMg.InEvent.SetActive(false);
      }
    }

    playerMoveCharScript.SetDontDownKeyForEvent(false);
  }

  private void SetBGM()
  {
    Utility.Log(eEventNaviType.BGM_PLAY.ToString());
    if (this.eventSoundClip == null)
    {
      AudioManager.Instance.StopBGM();
    }
    else
    {
      AudioManager.Instance.Play2dBGM(this.eventSoundClip);  
    }
  }

  /// <summary>
  /// Hides the mesh and puts the player in interaction mode while the unlock wheel runs. On success
  /// a message is shown; when it closes, movement, the mesh and the quest are restored and the
  /// player is notified. On failure only the mesh and movement come back.
  /// </summary>
  private void SetUnlockEvent()
  {
    if (playerMoveCharScript == null)
    {
      Utility.LogError("Not Found MoveCharScript");
      return;
    }

    Utility.Log("Unlock EventStart");
    transform.GetComponent<MeshRenderer>().enabled = false;
    this.playerMoveCharScript.SetStateMode(MoveChar.ESTATE_MODE.INTERACTION);
    DialogueManager.Instance.ActiveWheel.UnLockEvent(ref audioSource, ref eventSoundClip, this.isCustomSlotSpeed, this.wheelPlusValue, this.wheelMinusValue, transform, () =>
      {
        //성공

        if (playerMoveCharScript != null)
        {
          Utility.Log("EventSuccess");

          string message = DBRoader.Instance.GetText(SettingManager.StringDefineInstance.UnlockText);

          DialogueManager.Instance.ShowMessage(message, () =>
            {
              this.playerMoveCharScript.SetStateMode(MoveChar.ESTATE_MODE.SHOW_SYSTEM_TEXT);
            }, () =>
          {
            this.playerMoveCharScript.SetStateMode(MoveChar.ESTATE_MODE.MOVE);
            transform.GetComponent<MeshRenderer>().enabled = true;
            QuestManager.Instance.ClearQuest(clearQuestID);
            playerMoveCharScript.UpdateActiveNaviEvent(false);

          }, false);

        }
      }, () =>
      {
        //실패
        transform.GetComponent<MeshRenderer>().enabled = true;
        if (playerMoveCharScript != null)
        {
          Utility.Log("EventFail");
          this.playerMoveCharScript.SetStateMode(MoveChar.ESTATE_MODE.MOVE);
        }
      });
  }

  /// <summary>
  /// A full inventory shows a message and ends before the search wheel starts. On wheel success the
  /// message text depends on the item: an empty itemID gives the not-found text, a Note item gives
  /// the note text, and anything else gets the item name formatted in.
  /// </summary>
  private void GetItemEvent()
  {
    if (ItemManager.Instance == null)
    {
      Utility.LogError("Not Found ItemManager");
      return;
    }

    if (playerMoveCharScript == null)
    {
      Utility.LogError("Not Found MoveCharScript");
      return;
    }

    Utility.Log("Get Event Start : " + itemID + "/ count :" + getCount);

    if (ItemManager.Instance.IsFullItem(itemID, getCount))
    {
      string message = DBRoader.Instance.GetText(SettingManager.StringDefineInstance.FullItemInven);

      DialogueManager.Instance.ShowMessage(message, () =>
        {
          this.playerMoveCharScript.SetStateMode(MoveChar.ESTATE_MODE.SHOW_SYSTEM_TEXT);
        }, () =>
        {
          this.playerMoveCharScript.SetStateMode(MoveChar.ESTATE_MODE.MOVE);
        }, false);

      return;
    }

    transform.GetComponent<MeshRenderer>().enabled = false;
    this.playerMoveCharScript.SetStateMode(MoveChar.ESTATE_MODE.INTERACTION);
    DialogueManager.Instance.ActiveWheel.SearchEvent(ref audioSource, ref eventSoundClip, this.isCustomSlotSpeed, this.wheelPlusValue, this.wheelMinusValue, transform, () =>
      {
        //성공

        if (playerMoveCharScript != null)
        {
          Utility.Log("EventSuccess");

          bool isNote = false;

          if (!string.IsNullOrEmpty(itemID))
          {
            isNote = ItemManager.Instance.IsItemType(this.itemID, Item.E_ItemType.Note);
          }

          bool isNullItem = string.IsNullOrEmpty(itemID);

          string itemName = ItemManager.Instance.GetItemName(this.itemID);
          string message = string.Empty;

          if (isNullItem)
          {
            message = DBRoader.Instance.GetText(SettingManager.StringDefineInstance.ItemNotGetText);
          }
          else if (isNote)
          {
            message = DBRoader.Instance.GetText(SettingManager.StringDefineInstance.ItemGetNoteText);
          }
          else
          {
            message = string.Format(DBRoader.Instance.GetText(SettingManager.StringDefineInstance.ItemGetText), itemName);
          }

          DialogueManager.Instance.ShowMessage(message, () =>
            {
              // The item is added when the message appears, not when it closes.
              if (!isNullItem)
              {
                AudioManager.Instance.Play2dEffect(AudioManager.E_FxSound.ITEM_GET);
                ItemManager.Instance.AddItem(this.itemID, this.getCount);
                ItemManager.Instance.ResetItemViewInfo();
              }
              this.playerMoveCharScript.SetStateMode(MoveChar.ESTATE_MODE.SHOW_SYSTEM_TEXT);
            }, () =>
          {
            this.playerMoveCharScript.SetStateMode(MoveChar.ESTATE_MODE.MOVE);
            transform.GetComponent<MeshRenderer>().enabled = true;
            QuestManager.Instance.ClearQuest(clearQuestID);
            playerMoveCharScript.UpdateActiveNaviEvent(false);
          }, false);

        }

      }, () =>
      {
        //실패
        transform.GetComponent<MeshRenderer>().enabled = true;
        if (playerMoveCharScript != null)
        {
          Utility.Log("EventFail");
          this.playerMoveCharScript.SetStateMode(MoveChar.ESTATE_MODE.MOVE);
        }
      });
  }

  /// <summary>
  /// Flips every object in both arrays, so if they started opposite to each other they stay
  /// opposite.
  /// </summary>
  private void SetSwitchUnlock()
  {
    Utility.Log(eEventNaviType.SWITCH.ToString() + " NaviName :" + gameObject.name);

    foreach (GameObject active_Object in active_Objects)
    {
      active_Object.SetActive(!active_Object.activeSelf);
      Utility.Log("switch " + active_Object.name + "/active : " + active_Object.activeSelf);
    }

    foreach (GameObject reverseActive_Object in reverseActive_Objects)
    {
      reverseActive_Object.SetActive(!reverseActive_Object.activeSelf);
      Utility.Log("switch " + reverseActive_Object.name + "/active : " + reverseActive_Object.activeSelf);
    }
  }

  /// <summary>
  /// Clears the quest, falls back to the parent TileManager's object when moveTarget is null, and
  /// asks the scene manager to move the monster. It then flags the event disabled and deactivates
  /// this navigator, so it fires at most once.
  /// </summary>
  private void SetMoveMonster()
  {
    Debug.Log(eEventNaviType.MOVE_MONSTER);

    if (QuestManager.Instance == null)
    {
      Utility.LogError("Not Found Quest Manager");
      return;
    }

    QuestManager.Instance.ClearQuest(clearQuestID);

    GameObject targetTile = this.moveTarget;

    if (targetTile == null)
    {
      TileManager tiles = this.transform.GetComponentInParent<TileManager>();
	
      if (tiles != null)
      {
        targetTile = tiles.gameObject;
      }
    }

    SceneManagerComa.Instance.MoveMonster(this.typeLevel, targetTile, deleteOnly);
    OutEvent(false);
    this.gameObject.SetActive(false);
  }

  /// <summary>
  /// Builds the NaviEvent for the current entry. The wrapper is appended with +=, so it runs after
  /// the handler.
  /// </summary>
  private void SetEvent(MoveChar.NavigatorFunc func)
  {
    MoveChar.NaviEvent _naviEvent = new MoveChar.NaviEvent();
    _naviEvent.level = this.eventLevel;
    _naviEvent.func = func;
    _naviEvent.key = this.eventKeyCode;
    _naviEvent.eventNaviType = this.eventNaviType;
    _naviEvent.FirstShowEvent = true;
    _naviEvent.noneKeyEnter = this.noneKeyEnter;
    _naviEvent.naviIsDiable = false;
    _naviEvent.eventNavigator = this;


    _naviEvent.ActiveEnterFunc = this.ActiveEnterEvent;
    _naviEvent.ActiveOutFunc = this.ActiveOutEvent;
    // Dialogue plays its sound only on first display. BGM_PLAY and ITEM skip it because they use
    // eventSoundClip elsewhere. Every type except dialogue then tells the player the event has
    // finished.
    _naviEvent.func += () =>
      {
        if (_naviEvent.eventNaviType == EventNavigator.eEventNaviType.DIALOGUE)
        {
          if (_naviEvent.FirstShowEvent)
          {
            AudioSourceUtil.PlayFx(ref audioSource, ref eventSoundClip, false);
          }
        }
        else if (_naviEvent.eventNaviType != EventNavigator.eEventNaviType.BGM_PLAY && _naviEvent.eventNaviType != EventNavigator.eEventNaviType.ITEM)
        {
          AudioSourceUtil.PlayFx(ref audioSource, ref eventSoundClip, false);
        }

        _naviEvent.FirstShowEvent = false;

        //Dialogue Event 중 EventEnd에서 체크하게 됨
        if (_naviEvent.eventNaviType != EventNavigator.eEventNaviType.DIALOGUE)
        {
          if (this.playerMoveCharScript != null)
          {
            this.playerMoveCharScript.UpdateActiveNaviEvent(false);
          }
          else
          {
            if (this.gameObject.activeSelf == true)
            {
              Utility.LogError("Not Found playerMoveCharScript");            
            }
          }
        }

        EndInActive();
      };
    this.naviEvent = _naviEvent;

    // Auto-run path. Movement-type events stop the player first, which is reached only after
    // SetPlayerEnterEvent has found the player. DEBUFF and LIFE_ADD are not registered with the
    // player afterwards, while other types are still added after running.
    if (noneKeyEnter)
    {
      if (IsNoneEnterStopMove(_naviEvent))
      {
        playerMoveCharScript.StopMove();
      }

			
      _naviEvent.func();
		
      if (_naviEvent.eventNaviType == EventNavigator.eEventNaviType.DEBUFF || _naviEvent.eventNaviType == EventNavigator.eEventNaviType.LIFE_ADD)
      {
        return;
      }
    }

    if (playerMoveCharScript != null)
    {
      playerMoveCharScript.AddNaviEvent(this.naviEvent);
    }
  }

  /// <summary>
  /// Also called from the event wrapper, so with isEndInActive the zone stops reacting until
  /// SetEventEnable(true) or Show re-enables the collider.
  /// </summary>
  private void EndInActive()
  {
    if (isEndInActive)
    {
      ActiveOutEvent();
      SetEventEnable(false);
    }
  }

  public void SetEventEnable(bool isActive)
  {
    BoxCollider collider = this.GetComponent<BoxCollider>();

    if (collider != null)
    {
      collider.enabled = isActive; 
    }
  }

  /// <summary>
  /// Types that take control of the player or scene need the player stopped before auto-running.
  /// </summary>
  private bool IsNoneEnterStopMove(MoveChar.NaviEvent _naviEvent)
  {
    if(_naviEvent == null)
    {
      return false;
    }

    if (_naviEvent.eventNaviType == EventNavigator.eEventNaviType.DIALOGUE ||
        _naviEvent.eventNaviType == EventNavigator.eEventNaviType.CUT_SCENE ||
        _naviEvent.eventNaviType == EventNavigator.eEventNaviType.ENTER_DOOR ||
        _naviEvent.eventNaviType == EventNavigator.eEventNaviType.EXIT_DOOR ||
        _naviEvent.eventNaviType == EventNavigator.eEventNaviType.HIDE_MOVE_CABINET ||
        _naviEvent.eventNaviType == EventNavigator.eEventNaviType.MOVE_SCENE ||
        _naviEvent.eventNaviType == EventNavigator.eEventNaviType.STAIRS_UP ||
        _naviEvent.eventNaviType == EventNavigator.eEventNaviType.STAIRS_DOWN)
    {
      return true;
    }

    return false;
  }

  private bool IsNotActiveNaviEvent()
  {
    return eventNaviType == eEventNaviType.NONE;
  }

  /// <summary>
  /// Started by name so ActiveOutEvent can stop it with StopCoroutine("ActiveEventCoroutine").
  /// </summary>
  private void ActiveEnterEvent()
  {
    if (IsNotActiveNaviEvent())
    {
      return;
    }

    if (isActiveEventPlaying)
    {
      return;
    }

    isActiveEventPlaying = true;
    this.transform.localScale = originalScale;
    StartCoroutine("ActiveEventCoroutine");
  }

  /// <summary>
  /// Restores the resting scale and collider size, since the coroutine may have been stopped
  /// mid-pulse.
  /// </summary>
  private void ActiveOutEvent()
  {
    if (IsNotActiveNaviEvent())
    {
      return;
    }

    if (!isActiveEventPlaying)
    {
      return;
    }

    isActiveEventPlaying = false;
    StopCoroutine("ActiveEventCoroutine");
    this.transform.localScale = originalScale;
    BoxCollider collider = this.GetComponent<BoxCollider>();

    if (collider != null)
    {
      collider.size = new Vector3(1f, 1f, 150f);
    }
  }

  /// <summary>
  /// Swaps between the two scales every 0.2 s. While enlarged, the collider shrinks so its world
  /// size stays about the same: 16 x 0.93 ≈ 14.9 and 8.5 x 0.88 ≈ 7.5 for a 15 x 7.5 marker.
  /// </summary>
  private IEnumerator ActiveEventCoroutine()
  {
    BoxCollider boxCollider = this.GetComponent<BoxCollider>();

    while (isActiveEventPlaying)
    {
      this.transform.localScale = activeScale;
      boxCollider.size = new Vector3(0.93f, 0.88f, 150f);
      yield return new WaitForSeconds(0.2f);
      this.transform.localScale = originalScale;
      boxCollider.size = new Vector3(1f, 1f, 150f);
      yield return new WaitForSeconds(0.2f);
    }
  }

  /// <summary>
  /// Hides the marker mesh and hands the fade delay, target level, position and facing to the scene
  /// manager.
  /// </summary>
  private void OnEventMoveScene()
  {
    if (playerMoveCharScript == null)
    {
      Utility.LogError("Not Found playerMoveCharScript");
      return;
    }

    Utility.Log("Move Scene");

    MeshRenderer rd = this.gameObject.GetComponent<MeshRenderer>();

    if (rd != null)
    {
      rd.enabled = false; 
    }
		
    float delay = GetFadeMoveDelay();

    SceneManagerComa.Instance.SceneMove(delay, true, true, moveLevel, movePos, charDirectionX);
  }

  private void OnEventCutScene()
  {
    if (playerMoveCharScript == null)
    {
      Utility.LogError("Not Found playerMoveCharScript");
      return;
    }

    Utility.Log("Cut Scene");

    MeshRenderer rd = this.gameObject.GetComponent<MeshRenderer>();

    if (rd != null)
    {
      rd.enabled = false; 
    }

    float delay = GetFadeMoveDelay();

    // The renderer is passed along with the cut-scene settings.
    SceneManagerComa.Instance.CutScentAfterSceneMove(delay, true, true, moveLevel, movePos, charDirectionX, cutSceneAfterMoveLevel, cutSceneID, rd);
  }

  private void OnEventFrontMove()
  {	
    Utility.Log("OnEventFrontMove");

    float delay = GetFadeMoveDelay();

    SceneManagerComa.Instance.MoveEventStart(delay, true, this);
  }

  private void OnEventStairMove()
  {
    Utility.Log("OnEventStairMove");

    // Stairs cost stamina and pass false to MoveEventStart, while both door types pass true.
    playerMoveCharScript.OnReduceStairStamina();

    float delay = GetFadeMoveDelay();

    SceneManagerComa.Instance.MoveEventStart(delay, false, this);
  }

  private void OnEventBackMove()
  {
    Debug.Log("OnEventBackMove");

    float delay = GetFadeMoveDelay();

    SceneManagerComa.Instance.MoveEventStart(delay, true, this);
  }

  /// <summary>
  /// Logs and does nothing when the player or moveTarget is missing. UI opening is blocked during
  /// the fade. The callback re-checks both references and then teleports the player to moveTarget
  /// plus the map base offsets for y and z.
  /// </summary>
  private IEnumerator MoveEvent(bool cameraStop)
  {
    if (tmPlayer == null)
    {
      Utility.LogError("player Not Found targetName : "+this.gameObject.name);
    }
    else if (moveTarget == null)
    {
      Utility.LogError("moveEvent moveTarget Not Found targetName : "+this.gameObject.name);
    }
    else
    {
      float delay = GetFadeMoveDelay();
			UiManager.Instance.SetUiNotOpenMode(true);
      yield return StartCoroutine(SceneManagerComa.Instance.MovePlayerFadeInOutEvent(playerMoveCharScript, delay, cameraStop, false, () => 
        {
          if (tmPlayer == null)
          {
            return;
          }

          if (moveTarget == null)
          {
            return;
          }
          tmPlayer.position = new Vector3(moveTarget.transform.position.x, moveTarget.transform.position.y + SettingManager.PlayerInstance().basePositionYforMap, moveTarget.transform.position.z + SettingManager.PlayerInstance().basePositionZforMap);	
        }));

			UiManager.Instance.SetUiNotOpenMode(false);
    }

    yield return 0;
  }

  /// <summary>
  /// EventProcess returning true keeps the player in dialogue mode; false returns it to move mode.
  /// </summary>
  private void OnEventDialogue()
  {
    if (DialogueManager.Instance.EventProcess(dialogueTextIds, isEndFadeEvent))
    {
      Utility.Log("DIALOGUE MODE ON :"+ dialogueTextIds);
      playerMoveCharScript.SetStateMode(MoveChar.ESTATE_MODE.DIALOGUE);
    }
    else
    {
      Utility.Log("DIALOGUE MODE OFF");
      playerMoveCharScript.SetStateMode(MoveChar.ESTATE_MODE.MOVE);
    }
  }

  /// <summary>
  /// Cabinet markers skip the fade-out. The wheel is always stopped and the event flagged disabled.
  /// </summary>
  private void OutEvent(bool isFadeEvent)
  {
    if (isFadeEvent)
    {
      switch (this.eventNaviType)
      {
        //이문의 경우 예외처리
        case eEventNaviType.HIDE_MOVE_CABINET:
          break;

        default:
          FadeOutEvent();
          break;
      }
    }

    if (DialogueManager.Instance != null)
    {
      DialogueManager.Instance.ActiveWheel.StopWheel();
    }

    if (this.naviEvent != null)
    {
      this.naviEvent.naviIsDiable = true;
    }
  }
 

  /// <summary>
  /// Each fade stops the other by name before starting, so only one runs at a time.
  /// </summary>
  private void FadeInEvent()
  {
    ActiveOutEvent();
    StopCoroutine("FadeOut");
    StartCoroutine("FadeIn");
  }

  private void FadeOutEvent()
  {
    ActiveOutEvent();
    StopCoroutine("FadeIn");
    StartCoroutine("FadeOut");
  }

  private float GetFadeMoveDelay()
  {
    // MIDDLE is also the default when moveFadeDelay matches no case.
    float delay = fadeSpeedMiddle;

    if (moveFadeDelay == eMoveFadeDelay.FAST)
    {
      delay = fadeSpeedFast;
    }
    else if (moveFadeDelay == eMoveFadeDelay.MIDDLE)
    {
      delay = fadeSpeedMiddle;
    }
    else if (moveFadeDelay == eMoveFadeDelay.SLOW)
    {
      delay = fadeSpeedSlow;
    }

    return delay;
  }
	
  /// <summary>
  /// Alpha rises by 0.5 every 0.1 s while it is at most 1. From 0 it goes 0.5, 1.0, 1.5 and then
  /// stops.
  /// </summary>
  private IEnumerator FadeIn()
  {
    if (eventNaviMaterial != null)
    {
      while (eventNaviMaterial.color.a <= 1f)
      {
        yield return new WaitForSeconds(fadeSpeedFast);
        eventNaviMaterial.color = new Color(1f, 1f, 1f, eventNaviMaterial.color.a + 0.5f);
      }
    }
  }

  /// <summary>
  /// Alpha falls by 0.8 every 0.1 s while it is at least 0. From 1.5 it goes 0.7, -0.1 and then
  /// stops.
  /// </summary>
  private IEnumerator FadeOut()
  {
    if (eventNaviMaterial != null)
    {
      while (eventNaviMaterial.color.a >= 0f)
      {
        yield return new WaitForSeconds(fadeSpeedFast);
        eventNaviMaterial.color = new Color(1f, 1f, 1f, eventNaviMaterial.color.a - 0.8f);
      }
    }
  }
}
