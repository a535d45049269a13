/*
 * Holds shared game constants and the player's keyboard bindings as nested classes, each reached
 * through a lazily created static accessor on this MonoBehaviour. Each accessor builds its object
 * on first use and hands that same object to every later caller, so a field changed through one
 * caller is seen by all. PlayerSetting wraps Unity's Input so other code asks for an action such
 * as run, pause or back rather than for keys. QuestDefine supplies the quest ids that decide
 * whether the note, bag and map windows may open.
 */
using UnityEngine;

public class SettingManager : MonoBehaviour {


    // ========================
    // ObjectVariable
    // ========================

    public class SetObject 
    {
        /// <summary>
        /// Fields are public and mutable on the one shared instance; bottomTagPositionZ (-150 by
        /// default) is copied into each tile's BottomTag local z in TileManager.Awake, keeping that
        /// object's x and y.
        /// </summary>
        public float backPositionZ = -10f;
        public float frontPositionZ = -60f;

        public float bottomPositionY = -6f;
        public float centerPositionY = 15f;
        public float upperPositionY = 36f;
        public float objectBaseScaleXY = 0.1f;

        public float bottomTagPositionZ = -150f;


        // set Data NaviCameraRoot
        public float NaviLocalPositionZ = -150f;
        public float CameraOffSetZ = -130f;


        //몬스터는 특수성을 고려하여 바로 클릭이 위치를 계산하겠습니다.
        public float monsterPositionBaseZ = -53f;
        public float monsterPositionBaseY = -9f;
    }

	private static SetObject etcObject;

	/// <summary>
	/// Creates the shared SetObject on the first call and returns that same object afterward, so
	/// the field defaults only hold until some caller overwrites them.
	/// </summary>
	public static SetObject EtcObjectInstance(){
		if (etcObject == null) {
			etcObject = new SetObject ();
		}
		return etcObject;
	}


	// ========================
	// PlayerVariable
	// ========================

    // when load field set player position
    public class PlayerSetting
    {
        public float basePositionZforMap = -50f;
        public float basePositionYforMap = -7f;

        /// <summary>
        /// With isDown true the key counts only on the frame it goes down (GetKeyDown); with false
        /// it counts on every frame it is held (GetKey), so a caller polling each frame gets either
        /// one event or a continuous signal.
        /// </summary>
        private bool OnKey(bool isDown, KeyCode key1)
        {
            if (isDown)
            {
                return Input.GetKeyDown(key1);
            }
            return Input.GetKey(key1);
        }

        /// <summary>
        /// Two-key form: either key satisfies the check, e.g. OnUpKey is true for W or for UpArrow.
        /// </summary>
        private bool OnKey(bool isDown, KeyCode key1, KeyCode key2)
        {
            if (isDown)
            {
                return Input.GetKeyDown(key1) || Input.GetKeyDown(key2);
            }
            return Input.GetKey(key1) || Input.GetKey(key2);
        }

        /// <summary>
        /// The direction, interaction, skip, vision and back wrappers default isDown to true, so a
        /// bare call reports a fresh press; the other wrappers make the caller choose.
        /// </summary>
        public bool OnUpKey(bool isDown = true)
        {
            return OnKey(isDown, KeyCode.W,KeyCode.UpArrow);
        }

        public bool OnRightKey(bool isDown = true)
        {
            return OnKey(isDown, KeyCode.D, KeyCode.RightArrow);
        }

        public bool OnLeftKey(bool isDown = true)
        {
            return OnKey(isDown, KeyCode.A, KeyCode.LeftArrow);
        }

        public bool OnDownKey(bool isDown = true)
        {
            return OnKey(isDown, KeyCode.S, KeyCode.DownArrow);
        }

        public bool OnTabKey(bool isDown)
        {
            return OnKey(isDown, KeyCode.Tab);
        }

        public bool OnRunKey(bool isDown)
        {
            return OnKey(isDown, KeyCode.LeftShift);
        }

        /// <summary>
        /// Reports the frame LeftShift is released, pairing with OnRunKey so a run can start on
        /// press and stop on release.
        /// </summary>
        public bool OnRunCancelKey()
        {
            return Input.GetKeyUp(KeyCode.LeftShift);
        }

        public bool OnFlashKey(bool isDown)
        {
            // X is also the key of OnSkipKey, so one X press satisfies both checks on the same
            // frame.
            return OnKey(isDown, KeyCode.F, KeyCode.X);
        }


        public bool OnInteractionKey(bool isDown = true)
        {
            return OnKey(isDown, KeyCode.E, KeyCode.Space);
        }

        public bool OnEventRKey(bool isDown)
        {
            return OnKey(isDown, KeyCode.R);
        }

        public bool OnSkipKey(bool isDown = true)
        {
            return OnKey(isDown, KeyCode.X);
        }

        // 시야
        public bool OnVisionKey(bool isDown = true)
        {
            // Polled with isDown true by UiManager.Update to toggle the vision window; the B, M
            // and N wrappers below toggle bag, map and note the same way.
            return OnKey(isDown, KeyCode.V);
        }

        // 가방
        public bool OnBagKey(bool isDown)
        {
            return OnKey(isDown, KeyCode.B);
        }

        // 지도
        public bool OnMapKey(bool isDown)
        {
            return OnKey(isDown, KeyCode.M);
        }

        // 노트
        public bool OnNoteKey(bool isDown)
        {
            return OnKey(isDown, KeyCode.N);
        }

        //플래시 모드 강제종료 및, 대화에서 벗어나기
        public bool OnCancelKey(bool isDown)
        {
            // Q is also one of the two keys of OnEventBackKey, so a Q press satisfies both checks.
            return OnKey(isDown, KeyCode.Q);
        }

        // 플래시 모드 강제종료 및, 대화에서 벗어나기 , key1/key2
        public bool OnEventBackKey(bool isDown = true)
        {
            // UiManager.Update polls this with isDown true to close the current window on Q or Z.
            return OnKey(isDown, KeyCode.Q, KeyCode.Z);
        }

        // 일시정지, 나가기
        public bool OnPauseKey(bool isDown)
        {
            // UiManager.Update polls this with isDown true to open the pause window when no other
            // window is open.
            return OnKey(isDown, KeyCode.Escape);
        }
    }


    // when load field set player position
    public class MapSetting
    {   
        /// <summary>
        /// OutPositionZ starts at 0 and baseMapGroundType at the enum's default value until a
        /// caller assigns them on the shared instance.
        /// </summary>
        public float InPositionZ = -400f;
        public float OutPositionZ;
        public MapManager.E_MapGroundType baseMapGroundType;
    }

    private static PlayerSetting player;

    /// <summary>
    /// UiManager.Update calls this several times per frame; after the first call it only returns
    /// the stored object.
    /// </summary>
    public static PlayerSetting PlayerInstance()
    {
        if (player == null)
        {
            player = new PlayerSetting();
        }
        return player;
    }

    private static MapSetting _mapSetting;

    public static MapSetting MapSettingInstance
    {
        get
        {
            if (_mapSetting == null)
            {
                _mapSetting = new MapSetting();
            }
            return _mapSetting;
        }
    }


    // ========================
    // UiTextFont
    // ========================

    public class FontSize
    {
        /// <summary>
        /// Kor, Rsn and Eng each have a title and a content size; the Eng pair (35/28) is larger
        /// than the other two (28/25).
        /// </summary>
        public float KorSizeTitleText = 28f; //title
        public float KorSizeContentText = 25f; // content
        public float RsnSizeTitleText = 28f; //title
        public float RsnSizeContentText = 25f; // content
        public float EngSizeTitleText = 35f; //title
        public float EngSizeContentText = 28f; // content
    }
    private static FontSize _fontSize;

    public static FontSize FontSizeInstance
    {
        get
        {
            if (_fontSize == null)
            {
                _fontSize = new FontSize();
            }
            return _fontSize;
        }
    }


    public class StringDefine
    {
        public string ItemGetText = "S_S_2";
        public string ItemGetNoteText = "S_S_3";
        public string ItemNotGetText = "S_S_4";
        public string FullItemInven = "S_S_8";
        public string UnlockText = "S_S_5";
        public string InnerPocketText = "S_S_13";
        public string OuterPocketText = "S_S_14";
        public string EmptyNoteString = "S_S_19";
    }
    private static StringDefine _stringDefine;

    public static StringDefine StringDefineInstance
    {
        get
        {
            if (_stringDefine == null)
            {
                _stringDefine = new StringDefine();
            }
            return _stringDefine;
        }
    }


    //퀘스트

    public class QuestDefine
    {
        /// <summary>
        /// UiManager passes these to QuestManager.IsClearQuest before opening a window:
        /// GetNoteNFlash gates the note, GetBag the bag and GetMap the map.
        /// </summary>
        public string GetNoteNFlash = "Q_10";
        public string GetBag = "Q_4";
        public string GetMap = "Q_15";

        /// <summary>
        /// Builds a new list on each call, in the order note-and-flash, bag, map, so a caller may
        /// modify it without touching the fields.
        /// </summary>
        public System.Collections.Generic.List<string> getUiQuestList()
        {
            System.Collections.Generic.List<string> questList = new System.Collections.Generic.List<string>();
            questList.Add(GetNoteNFlash);
            questList.Add(GetBag);
            questList.Add(GetMap);
            return questList;
        }
    }
    private static QuestDefine _questDefine;

    public static QuestDefine QuestDefineInstance
    {
        get
        {
            if (_questDefine == null)
            {
                _questDefine = new QuestDefine();
            }
            return _questDefine;
        }
    }
}
