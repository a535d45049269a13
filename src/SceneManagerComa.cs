using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Moves between levels and places (kept across scenes) and starts each scene: after a level has
/// loaded it runs the scene's managers' Init in order and then puts the player on the asked entry
/// point, or applies the save DataManager is loading. Also does the fade moves EventNavigator asks
/// for (doors, stairs, cabinets, cutscene then level move) and moves monsters.
/// </summary>
public class SceneManagerComa : MonoBehaviour
{
	/// <summary>
	/// Levels; each name is its scene name (and the slot title of a save without save event).
	/// </summary>
	public enum E_SCENE_LEVEL
	{
		NONE,
		TITLE,
		HOSPITAL,
	}

	/// <summary>
	/// Entry points of a level: children of the scene root "TargetPosition" named like these.
	/// </summary>
	public enum E_TARGET_POSITION
	{
		NONE,
		START,
		CORRIDOR,
	}

	private const string targetPositionRootName = "TargetPosition";
	// Where a new game starts.
	private const E_SCENE_LEVEL firstLevel = E_SCENE_LEVEL.HOSPITAL;
	private const E_TARGET_POSITION firstTargetPosition = E_TARGET_POSITION.START;
	// Seconds over which the monster appear sound fades out (a move into a map monsters cannot enter, a monster removed).
	private const float monsterSoundFadeOutTime = 2f;

	// The level move under way: level, entry point and what to do once the player is placed.
	private MoveSceneData moveSceneData;
	private bool isSceneMoving;
	// Set when a level load is asked; the first FixedUpdate/Update after the load inits the scene.
	private bool isSceneInitWaiting;
	// An object of the scene being left: the load destroys it, which tells that the new scene is there.
	private GameObject goLoadMarker;

	static SceneManagerComa instance_;
	public static SceneManagerComa Instance
	{
		get { return instance_; }
	}

	static void Load(GameObject go)
	{
		instance_ = go.GetComponent<SceneManagerComa>();
	}

	void Awake()
	{
		Init();
	}

	public void Init()
	{
		Load(gameObject);
		moveSceneData = null;
		isSceneMoving = false;
		isSceneInitWaiting = false;
	}

	/// <summary>
	/// The game was started right in this scene (not through a move): init it.
	/// </summary>
	void Start()
	{
		InitScene(GetCurrentLevel());
	}

	void FixedUpdate()
	{
		CheckSceneInit();
	}

	void Update()
	{
		CheckSceneInit();
	}

	/// <summary>
	/// Application.LoadLevel finishes at the end of a frame, destroying the marker. This kept object
	/// runs before the new scene's objects, so its first step after the load inits the scene before
	/// the player and the UI read the managers.
	/// </summary>
	private void CheckSceneInit()
	{
		if (isSceneInitWaiting == false || goLoadMarker != null)
		{
			return;
		}

		isSceneInitWaiting = false;
		InitScene(GetCurrentLevel());
	}

	public E_SCENE_LEVEL GetCurrentLevel()
	{
		E_SCENE_LEVEL level;
		if (Enum.TryParse(Application.loadedLevelName, out level))
		{
			return level;
		}

		return E_SCENE_LEVEL.NONE;
	}

	public bool IsGameLevel(E_SCENE_LEVEL level)
	{
		return level != E_SCENE_LEVEL.NONE && level != E_SCENE_LEVEL.TITLE;
	}

	// ========================
	// Scene init
	// ========================

	private void InitScene(E_SCENE_LEVEL level)
	{
		if (level == E_SCENE_LEVEL.TITLE)
		{
			InitTitle();
		}
		else if (IsGameLevel(level))
		{
			InitLevel(level);
		}
	}

	/// <summary>
	/// Title: the load, album and option windows open through the scene's UiManager (the language
	/// is ready since ApplicationManager's Awake).
	/// </summary>
	private void InitTitle()
	{
		moveSceneData = null;
		FindObjectOfType<UiManager>().Init();

		Utility.Log("Title Init");
	}

	/// <summary>
	/// A game level: the managers' Init in order, the navigators, then the player on the entry point
	/// of the move or the loaded save's state.
	/// </summary>
	private void InitLevel(E_SCENE_LEVEL level)
	{
		FindObjectOfType<LocalizationManager>().Init();
		FindObjectOfType<QuestManager>().Init();
		FindObjectOfType<ItemManager>().Init();
		FindObjectOfType<StatusManager>().Init();
		FindObjectOfType<UiManager>().Init();
		FindObjectOfType<DialogueManager>().Init();

		MoveChar player = MoveChar.FindPlayer();
		player.InitNaviEvent();
		Camera2DFollow.Instance.SetTarget(player.transform);

		if (DataManager.Instance.IsLoadDataWaiting())
		{
			DataManager.Instance.ApplyLoadData(player);
		}
		else if (moveSceneData != null)
		{
			MovePlayerToTargetPosition(player, moveSceneData.targetPos);
		}

		if (moveSceneData != null)
		{
			moveSceneData.eventFunc();
		}
		moveSceneData = null;

		// HUD on, its buttons locked or not by the quests; navigators shown or hidden by them.
		UiManager.Instance.SetAllActive(true);
		player.UpdateActiveNaviEvent(false);

		Utility.Log("Level Init : " + level);
	}

	/// <summary>
	/// Puts the player on the entry point (the child of "TargetPosition"), with the map offsets of
	/// MoveChar's place move. NONE leaves him where the scene put him.
	/// </summary>
	private void MovePlayerToTargetPosition(MoveChar player, E_TARGET_POSITION targetPosition)
	{
		if (targetPosition == E_TARGET_POSITION.NONE)
		{
			return;
		}

		GameObject goRoot = GameObject.Find(targetPositionRootName);
		Transform target = goRoot == null ? null : goRoot.transform.Find(targetPosition.ToString());
		if (target == null)
		{
			Utility.LogError("Not Found TargetPosition : " + targetPosition);
			return;
		}

		MovePlayerToPlace(player, target.gameObject);
	}

	/// <summary>
	/// MoveChar's place move: target position plus the map offsets (basePositionY/ZforMap), and the
	/// player's current place becomes the target's name.
	/// </summary>
	private void MovePlayerToPlace(MoveChar player, GameObject target)
	{
		player.moveEventOn(target.transform.position);
		player.setNextMovePlace(target.name);
		player.SendMessage("MoveNextPlace");
	}

	/// <summary>
	/// Faces the player left (below 0) or right (above 0); 0 keeps his facing.
	/// </summary>
	private void SetPlayerDirection(MoveChar player, float directionX)
	{
		if (directionX == 0f)
		{
			return;
		}

		Vector3 scale = player.transform.localScale;
		player.transform.localScale = new Vector3(Mathf.Abs(scale.x) * (directionX < 0f ? -1f : 1f), scale.y, scale.z);
	}

	// ========================
	// Level moves
	// ========================

	/// <summary>
	/// New game: the first level at its start point, with the fresh state the managers' Init give.
	/// </summary>
	public void GameStart()
	{
		DataManager.Instance.ClearLoadData();
		SceneMove(0f, true, true, firstLevel, firstTargetPosition, 0f);
	}

	/// <summary>
	/// Loads level and puts the player on targetPosition facing charDirectionX. fadeTime is the
	/// length of the fade to black before the load (isFadeOut) and from black after it (isFadeIn).
	/// A move asked while another runs is ignored.
	/// </summary>
	public void SceneMove(float fadeTime, bool isFadeOut, bool isFadeIn, E_SCENE_LEVEL level, E_TARGET_POSITION targetPosition, float charDirectionX)
	{
		if (level == E_SCENE_LEVEL.NONE)
		{
			Utility.LogError("SceneMove Level NONE");
			return;
		}

		if (isSceneMoving)
		{
			Utility.LogWarning("SceneMove Ignored (moving) : " + level);
			return;
		}

		moveSceneData = new MoveSceneData();
		moveSceneData.nextLevel = level;
		moveSceneData.targetPos = targetPosition;
		moveSceneData.eventFunc = () =>
		{
			SetPlayerDirection(MoveChar.FindPlayer(), charDirectionX);
		};

		StartCoroutine(SceneMoveCoroutine(fadeTime, isFadeOut, isFadeIn, level));
	}

	private IEnumerator SceneMoveCoroutine(float fadeTime, bool isFadeOut, bool isFadeIn, E_SCENE_LEVEL level)
	{
		isSceneMoving = true;

		MoveChar player = MoveChar.FindPlayer();
		if (player != null)
		{
			player.StopMove();
			player.SetDontDownKeyForEvent(true);
			UiManager.Instance.SetUiNotOpenMode(true);
		}

		if (isFadeOut)
		{
			yield return StartCoroutine(FadeBlackWindow(0f, 1f, fadeTime));
		}

		// Sounds of this level stop; the next one starts its own.
		AudioManager.Instance.RemoveAllEffectBgm();
		AudioManager.Instance.StopBGM();

		Utility.Log("Scene Move : " + level + " " + moveSceneData.targetPos);
		goLoadMarker = new GameObject("SceneLoadMarker");
		isSceneInitWaiting = true;
		Application.LoadLevel(level.ToString());

		while (isSceneInitWaiting)
		{
			yield return null;
		}

		isSceneMoving = false;

		if (isFadeIn && IsGameLevel(level))
		{
			player = MoveChar.FindPlayer();
			player.SetDontDownKeyForEvent(true);
			yield return StartCoroutine(FadeBlackWindow(1f, 0f, fadeTime));
			player.SetDontDownKeyForEvent(false);
		}
	}

	/// <summary>
	/// Plays the cutscene, then (isMoveLevelAfter) moves to level; ending a cutscene on the title
	/// counts as a game clear. Without a move the navigator's hidden sprite is shown again and the
	/// zones are shown or hidden by their active-event rows, now that the cutscene cleared its quests.
	/// </summary>
	public void CutScentAfterSceneMove(float fadeTime, bool isFadeOut, bool isFadeIn, E_SCENE_LEVEL level, E_TARGET_POSITION targetPosition, float charDirectionX, bool isMoveLevelAfter, string cutSceneId, MeshRenderer naviRenderer)
	{
		DialogueManager.Instance.CutScene(cutSceneId, () =>
		{
			if (isMoveLevelAfter)
			{
				if (level == E_SCENE_LEVEL.TITLE)
				{
					ApplicationManager.AddGameClearCount();
				}

				SceneMove(fadeTime, isFadeOut, isFadeIn, level, targetPosition, charDirectionX);
			}
			else
			{
				if (naviRenderer != null)
				{
					naviRenderer.enabled = true;
				}
				MoveChar.FindPlayer().UpdateActiveNaviEvent(false);
			}
		});
	}

	/// <summary>
	/// A cutscene covers the screen: the HUD is hidden and the player and the windows take no keys
	/// until it ends.
	/// </summary>
	public void UiCameraModeOn(bool isOn)
	{
		UiManager.Instance.SetAllActive(!isOn);
		UiManager.Instance.SetUiNotOpenMode(isOn);

		MoveChar player = MoveChar.FindPlayer();
		player.StopMove();
		player.SetDontDownKeyForEvent(isOn);
	}

	// ========================
	// Moves inside a level
	// ========================

	/// <summary>
	/// Door (isDoor) or stairs: fades out, puts the player on navi.moveTarget (plus the map
	/// offsets) facing navi.charDirection, fades in. The player's MapCheckManager then reports the
	/// new map.
	/// </summary>
	public void MoveEventStart(float fadeTime, bool isDoor, EventNavigator navi)
	{
		if (navi.moveTarget == null)
		{
			Utility.LogError("MoveEvent moveTarget Not Found : " + navi.gameObject.name);
			return;
		}

		Utility.Log((isDoor ? "Door" : "Stairs") + " Move : " + navi.moveTarget.name);

		MoveChar player = MoveChar.FindPlayer();
		GameObject target = navi.moveTarget;
		float directionX = (float)navi.charDirection;

		StartCoroutine(MovePlayerFadeInOutEvent(player, fadeTime, true, true, () =>
		{
			MovePlayerToPlace(player, target);
			SetPlayerDirection(player, directionX);
		}));
	}

	/// <summary>
	/// Fades to black over fadeTime, runs moveFunc (which moves the player), fades back. The player
	/// takes no keys and is not sensed (collision group off) meanwhile; isCameraStop stops the camera
	/// during the fade out; isUiLock blocks the windows during the move (a caller that blocks them
	/// itself passes false).
	/// </summary>
	public IEnumerator MovePlayerFadeInOutEvent(MoveChar player, float fadeTime, bool isCameraStop, bool isUiLock, Utility.EventFunc moveFunc)
	{
		player.StopMove();
		player.SetDontDownKeyForEvent(true);
		player.SetCollisionGroupActive(false);
		if (isUiLock)
		{
			UiManager.Instance.SetUiNotOpenMode(true);
		}

		if (isCameraStop)
		{
			Camera2DFollow.Instance.SetTarget(null);
		}

		yield return StartCoroutine(FadeBlackWindow(0f, 1f, fadeTime));

		moveFunc();

		Camera2DFollow.Instance.SetTarget(player.transform);

		yield return StartCoroutine(FadeBlackWindow(1f, 0f, fadeTime));

		player.SetCollisionGroupActive(true);
		player.SetDontDownKeyForEvent(false);
		if (isUiLock)
		{
			UiManager.Instance.SetUiNotOpenMode(false);
		}

		// A map monsters cannot enter: the chase sound fades out.
		MapCheckManager mapCheckManager = player.GetComponentInChildren<MapCheckManager>();
		if (mapCheckManager != null && mapCheckManager.IsMonsterAccessBan())
		{
			AudioManager.Instance.SetMonsterAppearSoundFadeOut(monsterSoundFadeOutTime);
		}

		player.InitEnviroment();
	}

	/// <summary>
	/// Fades the camera's black window from one alpha to another over fadeTime (at least one
	/// frame); it is shown while not clear. A scene without Camera2DFollow has nothing to fade.
	/// </summary>
	private IEnumerator FadeBlackWindow(float fromAlpha, float toAlpha, float fadeTime)
	{
		if (Camera2DFollow.Instance == null)
		{
			yield break;
		}

		Material fadeMaterial = Camera2DFollow.Instance.GetBlackWindowMaterial();
		fadeMaterial.color = new Color(0f, 0f, 0f, fromAlpha);
		Camera2DFollow.Instance.SetActiveBlackWindow(true);

		float time = 0f;
		do
		{
			yield return null;
			time += Time.deltaTime;
			float rate = fadeTime <= 0f ? 1f : Mathf.Clamp01(time / fadeTime);
			fadeMaterial.color = new Color(0f, 0f, 0f, Mathf.Lerp(fromAlpha, toAlpha, rate));
		}
		while (time < fadeTime);

		if (toAlpha <= 0f)
		{
			Camera2DFollow.Instance.SetActiveBlackWindow(false);
		}
	}

	// ========================
	// Monster
	// ========================

	/// <summary>
	/// The monsters of spawn type typeLevel (MonSpawn.MonsterType) are put on tile (with the
	/// monster offsets) and patrol from there, or removed (deleteOnly).
	/// </summary>
	public void MoveMonster(int typeLevel, GameObject tile, bool deleteOnly)
	{
		MonControl[] monsters = FindObjectsOfType<MonControl>();
		bool isFound = false;

		for (int i = 0; i < monsters.Length; i++)
		{
			MonControl monster = monsters[i];
			if (monster.IsNPC || monster.m_nSpawnType != typeLevel)
			{
				continue;
			}

			isFound = true;

			if (deleteOnly)
			{
				monster.CameraStopAllShake();
				MonSpawn monSpawn = monster.GetComponentInParent<MonSpawn>();
				Destroy(monSpawn != null ? monSpawn.gameObject : monster.gameObject);
				AudioManager.Instance.SetMonsterAppearSoundFadeOut(monsterSoundFadeOutTime);
				Utility.Log("Delete Monster : " + monster.gameObject.name);
			}
			else if (tile != null)
			{
				monster.transform.position = MonWayPoint.PositionOnTile(tile);
				monster.OnPatrol();
				Utility.Log("Move Monster : " + monster.gameObject.name + " -> " + tile.name);
			}
		}

		if (isFound == false)
		{
			Utility.LogWarning("Not Found Monster Type : " + typeLevel);
		}
	}
}
