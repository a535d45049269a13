/*
 * Loads the game's data tables from a prefab and serves them, along with localized text lookups,
 * through one lazily created shared instance. Instance instantiates the loader prefab on first
 * use. Its Awake then instantiates the table prefab as a child and caches each table component in
 * a field. The Get...DB methods return those cached components as they are. GetCharName, GetText
 * and GetDialogueText choose a table by ApplicationManager.forceLanguege and the id, and return
 * the row text or a placeholder. Awake must have filled the fields before any getter is used,
 * because each field starts null.
 */
using UnityEngine;

using System.Linq;
using System;
using GoogleFu;

public class DBRoader : MonoBehaviour
{
	/// <summary>
	/// Cached singleton, assigned only by the Instance getter, so a DBRoader placed in a scene by
	/// other means is not stored here.
	/// </summary>
	static DBRoader instance_;
	/// <summary>
	/// Table prefab instance. Awake loads and caches tables only while this is null, so a value
	/// assigned in the Inspector leaves every table field null.
	/// </summary>
	public GameObject ComaDB;

	/// <summary>
	/// Each field below caches one component of ComaDB. GetComponent yields null when the prefab
	/// lacks that component, and the matching getter then returns null.
	/// </summary>
	private DialogueText _dialogueTextDB;

	//Quest
	private QuestText_Eng      _questText_EngDB;
	private QuestText_Kor      _questText_KorDB;
	private QuestText_Rsn      _questText_RsnDB;
	private QuestText_Frn      _questText_FrnDB;
	private QuestText_Thi      _questText_ThiDB;
	private QuestText_Chi      _questText_ChiDB;
	private QuestText_Jpn      _questText_JpnDB;
	private QuestText_Tur      _questText_TurDB;
	private QuestText_Spa      _questText_SpaDB;
	//Normal
	private NormalText_Eng     _normalText_EngDB;
	private NormalText_Kor     _normalText_KorDB;
	private NormalText_Rsn     _normalText_RsnDB;
	private NormalText_Frn     _normalText_FrnDB;
	private NormalText_Thi     _normalText_ThiDB;
	private NormalText_Chi     _normalText_ChiDB;
	private NormalText_Jpn     _normalText_JpnDB;
	private NormalText_Tur     _normalText_TurDB;
	private NormalText_Spa     _normalText_SpaDB;

	private SystemText_Eng     _systemText_EngDB;
	private SystemText_Kor     _systemText_KorDB;
	private SystemText_Rsn     _systemText_RsnDB;
	private SystemText_Frn     _systemText_FrnDB;
	private SystemText_Thi     _systemText_ThiDB;
	private SystemText_Chi     _systemText_ChiDB;
	private SystemText_Jpn     _systemText_JpnDB;
	private SystemText_Tur     _systemText_TurDB;
	private SystemText_Spa     _systemText_SpaDB;

	private CharNameText_Eng   _charNameText_EngDB;
	private CharNameText_Kor   _charNameText_KorDB;
	private CharNameText_Rsn   _charNameText_RsnDB;
	private CharNameText_Frn   _charNameText_FrnDB;
	private CharNameText_Thi   _charNameText_ThiDB;
	private CharNameText_Chi   _charNameText_ChiDB;
	private CharNameText_Jpn   _charNameText_JpnDB;
	private CharNameText_Tur   _charNameText_TurDB;
	private CharNameText_Spa   _charNameText_SpaDB;

	private QuestList          _questListDB;

	private ItemData _itemDataDB;

	private AchievementList _achievementListDB;

	private ActiveEvent _activeEventDB;
	
	private CutsceneText _cutSceneTextDB;

	private VisionList         _visionListDB;
	
	private MiniMapList        _miniMapListDB;

	private VendingMachineList _vendingMachineListDB;

	private SaveEventList 	   _saveEventListDB;
	
	private ScreenList _screenListDB;

	public static DBRoader Instance
	{
		get
		{
			// On first access the loader prefab is loaded from Resources and instantiated. Unity
			// runs its Awake during Instantiate when the prefab is active, so the tables are
			// already cached by the time instance_ is returned.
			if (instance_ == null)
			{
				GameObject obj = ((GameObject)Instantiate( Resources.Load( "DB/ComaDBRoader" ) ));
				obj.name = "ComaDBRoader";
				ApplicationManager app = FindObjectOfType<ApplicationManager>();
				if(app != null)
				{
					obj.transform.parent = app.transform;
				}
				obj.transform.localPosition = Vector3.zero;
				instance_ = obj.GetComponent<DBRoader>();
				// The object is first parented under ApplicationManager when one exists, then
				// moved under "_DontDestroy" when that exists, so the later parent wins.
				// Reassigning parent keeps the world position, so the zeroed local position
				// applies only to the first parent.
				GameObject dont = GameObject.Find("_DontDestroy");
				if (dont != null)
				{
					obj.transform.parent = dont.transform;
				}
			}

			return instance_;
		}
	}

  	void Awake ()
    {
	GameObject obj = null;
	// Runs only while ComaDB is unassigned. The table prefab is made a child of this loader so it
	// moves with it under the same parent.
	if(ComaDB == null)
	{
			obj = ((GameObject)Instantiate( Resources.Load( "DB/ComaDB" ) ));
			obj.name = "ComaDB";
			obj.transform.parent = this.transform;
			ComaDB = obj;

			_dialogueTextDB = ComaDB.GetComponent<DialogueText>();
			_questText_EngDB = ComaDB.GetComponent<QuestText_Eng>();
			_charNameText_EngDB = ComaDB.GetComponent<CharNameText_Eng>();
			_systemText_EngDB = ComaDB.GetComponent<SystemText_Eng>();
			_normalText_EngDB = ComaDB.GetComponent<NormalText_Eng>();

			_questText_KorDB = ComaDB.GetComponent<QuestText_Kor>();
			_charNameText_KorDB = ComaDB.GetComponent<CharNameText_Kor>();
			_systemText_KorDB = ComaDB.GetComponent<SystemText_Kor>();
			_normalText_KorDB = ComaDB.GetComponent<NormalText_Kor>();

			_questText_RsnDB = ComaDB.GetComponent<QuestText_Rsn>();
			_charNameText_RsnDB = ComaDB.GetComponent<CharNameText_Rsn>();
			_systemText_RsnDB = ComaDB.GetComponent<SystemText_Rsn>();
			_normalText_RsnDB = ComaDB.GetComponent<NormalText_Rsn>();

			_questText_FrnDB = ComaDB.GetComponent<QuestText_Frn>();
			_charNameText_FrnDB = ComaDB.GetComponent<CharNameText_Frn>();
			_systemText_FrnDB = ComaDB.GetComponent<SystemText_Frn>();
			_normalText_FrnDB = ComaDB.GetComponent<NormalText_Frn>();

			_questText_ThiDB = ComaDB.GetComponent<QuestText_Thi>();
			_charNameText_ThiDB = ComaDB.GetComponent<CharNameText_Thi>();
			_systemText_ThiDB = ComaDB.GetComponent<SystemText_Thi>();
			_normalText_ThiDB = ComaDB.GetComponent<NormalText_Thi>();

			_questText_ChiDB = ComaDB.GetComponent<QuestText_Chi>();
			_charNameText_ChiDB = ComaDB.GetComponent<CharNameText_Chi>();
			_systemText_ChiDB = ComaDB.GetComponent<SystemText_Chi>();
			_normalText_ChiDB = ComaDB.GetComponent<NormalText_Chi>();

			_questText_JpnDB = ComaDB.GetComponent<QuestText_Jpn>();
			_charNameText_JpnDB = ComaDB.GetComponent<CharNameText_Jpn>();
			_systemText_JpnDB = ComaDB.GetComponent<SystemText_Jpn>();
			_normalText_JpnDB = ComaDB.GetComponent<NormalText_Jpn>();

			_questText_TurDB = ComaDB.GetComponent<QuestText_Tur>();
			_charNameText_TurDB = ComaDB.GetComponent<CharNameText_Tur>();
			_systemText_TurDB = ComaDB.GetComponent<SystemText_Tur>();
			_normalText_TurDB = ComaDB.GetComponent<NormalText_Tur>();

			_questText_SpaDB = ComaDB.GetComponent<QuestText_Spa>();
			_charNameText_SpaDB = ComaDB.GetComponent<CharNameText_Spa>();
			_systemText_SpaDB = ComaDB.GetComponent<SystemText_Spa>();
			_normalText_SpaDB = ComaDB.GetComponent<NormalText_Spa>();

			_questListDB = ComaDB.GetComponent<QuestList>();

			_itemDataDB = ComaDB.GetComponent<ItemData>();

			_achievementListDB = ComaDB.GetComponent<AchievementList>();

			_activeEventDB = ComaDB.GetComponent<ActiveEvent>();
			
			_cutSceneTextDB = ComaDB.GetComponent<CutsceneText>();

			_visionListDB = ComaDB.GetComponent<VisionList>();
			
			_miniMapListDB = ComaDB.GetComponent<MiniMapList>();

			_vendingMachineListDB = ComaDB.GetComponent<VendingMachineList>();

			_saveEventListDB = ComaDB.GetComponent<SaveEventList>();
			
			_screenListDB = ComaDB.GetComponent<ScreenList>();

			// These three fields are declared further down the class, next to their getters.
			_albumListDB = ComaDB.GetComponent<AlbumList>();

			_debuffListDB = ComaDB.GetComponent<DebuffList>();

			_autoChangeCostumeDB = ComaDB.GetComponent<AutoChangeCostume>();
	}

    }

	public AutoChangeCostume GetAutoChangeCostume()
	{
		return _autoChangeCostumeDB;
	}
	
	private AlbumList _albumListDB;
	public AlbumList GetAlbumListDB()
	{
		return _albumListDB;
	}
	
	private DebuffList _debuffListDB;
	public DebuffList GetDebuffListDB()
	{
		return _debuffListDB;
	}
	
	/// <summary>
	/// Finds the debuff row whose _debufftype equals the enum name, e.g. E_Debuff.Bleeding matches
	/// "Bleeding". FirstOrDefault gives null when no row matches and takes the first match when
	/// names repeat. Debuff.GetDebuffInstance stores the result as the debuff's row.
	/// </summary>
	public DebuffListRow GetDebuffListDB_Row(Debuff.E_Debuff eDebuff)
	{
		return _debuffListDB.Rows.FirstOrDefault(t => t._debufftype.Equals(eDebuff.ToString()));
	}
	
	private AutoChangeCostume _autoChangeCostumeDB= null;



	public ScreenList GetScreenListDB()
	{
		return _screenListDB;
	}

	public VendingMachineList GetVendingMachineListDB()
	{
		return _vendingMachineListDB;
	}

	public SaveEventList GetSaveEventListDB()
	{
		return _saveEventListDB;
	}

	public MiniMapList GetMiniMapListDB()
	{
		return _miniMapListDB;
	}

	public VisionList GetVisionListDB()
	{
		return _visionListDB;
	}

	public CutsceneText GetCutSceneTextDB()
	{
		return _cutSceneTextDB;
	}

	public ActiveEvent GetActiveEventDB()
	{
		return _activeEventDB;
	}

	public AchievementList GetAchievementListDB()
	{
		return _achievementListDB;
	}

	public QuestList GetQuestListDB()
	{
		return _questListDB;
	}

	public ItemData GetItemDB()
	{
		return _itemDataDB;
	}

	/// <summary>
	/// Returns the character name from the current language's table, with English used for English
	/// and for any language without a case. A null or empty id returns an empty string without a
	/// lookup. Any exception during the lookup is logged and also leaves the result empty.
	/// </summary>
	public string GetCharName(string charNameId)
	{
		string text = string.Empty;
		if (string.IsNullOrEmpty(charNameId) == true)
			return text;

		try
		{
			switch (ApplicationManager.forceLanguege)
			{
            case ApplicationManager.E_Languege.Korean:  
                // GetRow gives null for an unknown id; the handler below catches the
                // NullReferenceException, so the name stays empty.
                text = _charNameText_KorDB.GetRow(charNameId)._text;
                break;
            case ApplicationManager.E_Languege.Russian:
                text = _charNameText_RsnDB.GetRow(charNameId)._text;
                break;
            case ApplicationManager.E_Languege.French:
                text = _charNameText_FrnDB.GetRow(charNameId)._text;
                break;
            case ApplicationManager.E_Languege.Thailand:
                text = _charNameText_ThiDB.GetRow(charNameId)._text;
                break;
            case ApplicationManager.E_Languege.China:
                text = _charNameText_ChiDB.GetRow(charNameId)._text;
                break;
            case ApplicationManager.E_Languege.Japan:
                text = _charNameText_JpnDB.GetRow(charNameId)._text;
                break;
            case ApplicationManager.E_Languege.Turkey:
                text = _charNameText_TurDB.GetRow(charNameId)._text;
                break;
            case ApplicationManager.E_Languege.Spain:
                text = _charNameText_SpaDB.GetRow(charNameId)._text;
                break;
            case ApplicationManager.E_Languege.English:
            default:
                text = _charNameText_EngDB.GetRow(charNameId)._text;
                break;
            }
        }
		catch(Exception error)
		{
			Utility.LogError(error.ToString());
		}
		
		return text;
	}
	
	/// <summary>
	/// Looks up a dialogue row by string id in a single table with no language switch. A
	/// UnityException from GetRow is logged and turned into null, while other exceptions reach the
	/// caller.
	/// </summary>
	public DialogueTextRow GetDialogueText(string rowId)
	{
		try
		{
			return _dialogueTextDB.GetRow(rowId);
		}
		catch (UnityException findError)
		{
			Utility.LogError("EventTextDB Error!!" + findError);
		}
		
		return null;
	}

	/// <summary>
	/// Same as the string overload, but keyed by the table's rowIds enum.
	/// </summary>
	public DialogueTextRow GetDialogueText (DialogueText.rowIds rowId)
	{
		try
		{
			return _dialogueTextDB.GetRow (rowId);
		}
		catch (UnityException findError)
		{
			Utility.LogError ("EventTextDB Error!!" + findError);
		}
		
		return null;
	}

	//text를 받기 위해선 string만 넣어주면 됨
	public string GetText (string textId)
	{
		string	text = string.Empty;
		
		// quest, normal 만 storyTextId가 존재하므로
		if (textId.Contains ("N_")) {	//npc가 존재
			text = this.GetQuestText (textId, true);
		} else if (textId.Contains ("Q_S_")) {	//npc가 존재안함
			text = this.GetQuestText (textId, false);
		} else {
			text = this.GetSystemText (textId);
		}
		
		return text;
	}

	/// <summary>
	/// Works in two passes on forceLanguege. The first switch fetches the row as IGoogleFuRow from
	/// that language's system table, and the second casts it to the same language's row type to
	/// read _text, so both switches must list the same languages. A null or empty id returns the
	/// error format with the id filled in (blank for null). This method has no exception handler.
	/// </summary>
	private string GetSystemText (string textId)
	{
		string errorString = "Error: not found system textId:{0}";
		
		if (string.IsNullOrEmpty (textId)) {
			return string.Format (errorString, textId);
		}
		
		string text = string.Empty;
	
		IGoogleFuRow row = null;
		switch (ApplicationManager.forceLanguege) {
		case ApplicationManager.E_Languege.Korean:  
			row = _systemText_KorDB.GetRow (textId);
			break;
		case ApplicationManager.E_Languege.Russian:	
			row = _systemText_RsnDB.GetRow (textId);
			break;
		case ApplicationManager.E_Languege.French:	
			row = _systemText_FrnDB.GetRow (textId);
			break;
		case ApplicationManager.E_Languege.Thailand:	
			row = _systemText_ThiDB.GetRow (textId);
			break;
		case ApplicationManager.E_Languege.China:	
			row = _systemText_ChiDB.GetRow (textId);
			break;
		case ApplicationManager.E_Languege.Japan:	
			row = _systemText_JpnDB.GetRow (textId);
			break;
		case ApplicationManager.E_Languege.Turkey:	
			row = _systemText_TurDB.GetRow (textId);
			break;
		case ApplicationManager.E_Languege.Spain:	
			row = _systemText_SpaDB.GetRow (textId);
			break;
		case ApplicationManager.E_Languege.English:
		default:		
			row = _systemText_EngDB.GetRow (textId);
			break;
		}
		// A missing row yields the id itself, e.g. "rowId : TITLE_1", rather than an empty string.
		if (row == null) {
			text = "rowId : " + textId;
		}
		else {
			switch (ApplicationManager.forceLanguege) {
			case ApplicationManager.E_Languege.Korean:  
				text = ((SystemText_KorRow)row)._text;
				break;
			case ApplicationManager.E_Languege.Russian:
				text = ((SystemText_RsnRow)row)._text;
				break;
			case ApplicationManager.E_Languege.French:
				text = ((SystemText_FrnRow)row)._text;
				break;
			case ApplicationManager.E_Languege.Thailand:
				text = ((SystemText_ThiRow)row)._text;
				break;
			case ApplicationManager.E_Languege.China:
				text = ((SystemText_ChiRow)row)._text;
				break;
			case ApplicationManager.E_Languege.Japan:
				text = ((SystemText_JpnRow)row)._text;
				break;
			case ApplicationManager.E_Languege.Turkey:
				text = ((SystemText_TurRow)row)._text;
				break;
			case ApplicationManager.E_Languege.Spain:
				text = ((SystemText_SpaRow)row)._text;
				break;
			case ApplicationManager.E_Languege.English:
			default:
				text = ((SystemText_EngRow)row)._text;
				break;
			}
		}
		
		return text;
	}

	/// <summary>
	/// isNormalText picks the normal tables (ids with "N_") or the quest tables. Each branch
	/// repeats the fetch-then-cast pattern of GetSystemText. A missing row gives "rowId : " plus
	/// the id, and a null or empty id gives the error format.
	/// </summary>
	private string GetQuestText (string textId, bool isNormalText)
	{
		string errorString = "Error: not found textId:{0}";
		
		if (string.IsNullOrEmpty (textId)) {
			return string.Format (errorString, textId);
		}
		
		string text = string.Empty;
		try
		{
			if (isNormalText) {
				IGoogleFuRow row = null;
				switch (ApplicationManager.forceLanguege) {
				case ApplicationManager.E_Languege.Korean:  
					row = _normalText_KorDB.GetRow (textId);
					break;
				case ApplicationManager.E_Languege.Russian:	
					row = _normalText_RsnDB.GetRow (textId);
					break;
				case ApplicationManager.E_Languege.French:	
					row = _normalText_FrnDB.GetRow (textId);
					break;
				case ApplicationManager.E_Languege.Thailand:	
					row = _normalText_ThiDB.GetRow (textId);
					break;
				case ApplicationManager.E_Languege.China:	
					row = _normalText_ChiDB.GetRow (textId);
					break;
				case ApplicationManager.E_Languege.Japan:	
					row = _normalText_JpnDB.GetRow (textId);
					break;
				case ApplicationManager.E_Languege.Turkey:	
					row = _normalText_TurDB.GetRow (textId);
					break;
				case ApplicationManager.E_Languege.Spain:	
					row = _normalText_SpaDB.GetRow (textId);
					break;
				case ApplicationManager.E_Languege.English:
				default:		
					row = _normalText_EngDB.GetRow (textId);
					break;
				}
				if (row == null) {
					text = "rowId : " + textId;
				}
				else {
					switch (ApplicationManager.forceLanguege) {
					case ApplicationManager.E_Languege.Korean:  
						text = ((NormalText_KorRow)row)._text;
						break;
					case ApplicationManager.E_Languege.Russian:
						text = ((NormalText_RsnRow)row)._text;
						break;
					case ApplicationManager.E_Languege.French:
						text = ((NormalText_FrnRow)row)._text;
						break;
					case ApplicationManager.E_Languege.Thailand:
						text = ((NormalText_ThiRow)row)._text;
						break;
					case ApplicationManager.E_Languege.China:
						text = ((NormalText_ChiRow)row)._text;
						break;
					case ApplicationManager.E_Languege.Japan:
						text = ((NormalText_JpnRow)row)._text;
						break;
					case ApplicationManager.E_Languege.Turkey:
						text = ((NormalText_TurRow)row)._text;
						break;
					case ApplicationManager.E_Languege.Spain:
						text = ((NormalText_SpaRow)row)._text;
						break;
					case ApplicationManager.E_Languege.English:
					default:
						text = ((NormalText_EngRow)row)._text;
						break;
					}
				}
			
			} else {
				IGoogleFuRow row = null;
				switch (ApplicationManager.forceLanguege) {
				case ApplicationManager.E_Languege.Korean:  
					row = _questText_KorDB.GetRow (textId);
					break;
				case ApplicationManager.E_Languege.Russian:	
					row = _questText_RsnDB.GetRow (textId);
					break;
				case ApplicationManager.E_Languege.French:	
					row = _questText_FrnDB.GetRow (textId);
					break;
				case ApplicationManager.E_Languege.Thailand:	
					row = _questText_ThiDB.GetRow (textId);
					break;
				case ApplicationManager.E_Languege.China:	
					row = _questText_ChiDB.GetRow (textId);
					break;
				case ApplicationManager.E_Languege.Japan:	
					row = _questText_JpnDB.GetRow (textId);
					break;
                case ApplicationManager.E_Languege.Turkey:	
                    row = _questText_TurDB.GetRow                         (textId);
					break;
				case ApplicationManager.E_Languege.Spain:	
					row = _questText_SpaDB.GetRow (textId);
					break;
				case ApplicationManager.E_Languege.English:
				default:		
					row = _questText_EngDB.GetRow (textId);
					break;
				}
			
				if (row == null) {
					text = "rowId : " + textId;
				}
				else {
					switch (ApplicationManager.forceLanguege) {
					case ApplicationManager.E_Languege.Korean:  
						text = ((QuestText_KorRow)row)._text;
						break;
					case ApplicationManager.E_Languege.Russian:
						text = ((QuestText_RsnRow)row)._text;
						break;
					case ApplicationManager.E_Languege.French:
						text = ((QuestText_FrnRow)row)._text;
						break;
					case ApplicationManager.E_Languege.Thailand:
						text = ((QuestText_ThiRow)row)._text;
						break;
					case ApplicationManager.E_Languege.China:
						text = ((QuestText_ChiRow)row)._text;
						break;
					case ApplicationManager.E_Languege.Japan:
						text = ((QuestText_JpnRow)row)._text;
						break;
					case ApplicationManager.E_Languege.Turkey:
						text = ((QuestText_TurRow)row)._text;
						break;
					case ApplicationManager.E_Languege.Spain:
						text = ((QuestText_SpaRow)row)._text;
						break;
					case ApplicationManager.E_Languege.English:
					default:
						text = ((QuestText_EngRow)row)._text;
						break;
					}
				}
			}
			
		}
		catch (UnityException findError)
		{
			Utility.LogError (findError.ToString ());
			// On a UnityException, the formatted error replaces whatever text was set before the
			// throw.
			text = string.Format (errorString, textId);
		}
		return text;
	}
}
