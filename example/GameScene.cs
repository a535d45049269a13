// Example host (Unity's part, not game code): the game level "HOSPITAL", built in code as Unity would load it.
using UnityEngine;

/// <summary>
/// The one game level: three maps in a row of floors (Ward, Corridor, Basement), one zone of each
/// EventNavigator type (two ITEM zones: coins and a note; two CUT_SCENE zones: the nurse, after which
/// the game goes on, and the way out, which ends the game on the title), the player, the HUD and the
/// managers, one monster with its route.
/// A map is a floor at its own height; its zones stand on tiles 40 units apart along x, so a walk of
/// 1.6 s (25 units/s) goes from one zone to the next. Tiles stand at (x, map y, 0): the player stands
/// at tile + (0, -7, -50), a monster at tile + (0, -9, -53), a zone's trigger at tile + (0, -7, -150).
/// </summary>
public static class GameScene
{
	public const string SceneName = "HOSPITAL";

	// Floor heights of the maps (no map at y 0: MoveChar takes a zero target for "none").
	public const float WardY = 100f;
	public const float CorridorY = 200f;
	public const float BasementY = -100f;

	// Zone spacing along x.
	private const float Step = 40f;

	// Size of a zone's hint sprite (its trigger is this in x and y, 150 deep).
	private static readonly Vector3 zoneScale = new Vector3(15f, 7.5f, 1f);

	public static void Build()
	{
		SceneParts.EnsureDontDestroy();

		GameObject goMap = SceneParts.Make("Map", null);
		GameObject ward = MakeMap(goMap, "Ward", WardY);
		GameObject corridor = MakeMap(goMap, "Corridor", CorridorY);
		GameObject basement = MakeMap(goMap, "Basement", BasementY);

		// Tiles the zones stand on and move to.
		GameObject wardStart = MakeTile(ward, "Ward_Start", 0f);
		GameObject wardDoor = MakeTile(ward, "Ward_Door", Step);
		GameObject corridorDoor = MakeTile(corridor, "Corridor_Door", 0f);
		GameObject corridorStairs = MakeTile(corridor, "Corridor_Stairs", Step);
		GameObject basementStairs = MakeTile(basement, "Basement_Stairs", 0f);

		// Entry points of the level.
		GameObject targetPosition = SceneParts.Make("TargetPosition", null);
		SceneParts.Make(SceneManagerComa.E_TARGET_POSITION.START.ToString(), targetPosition, wardStart.transform.position);
		SceneParts.Make(SceneManagerComa.E_TARGET_POSITION.CORRIDOR.ToString(), targetPosition, corridorDoor.transform.position);

		Camera2DFollow cameraFollow = MakeCamera();

		// Managers of the level (SceneManagerComa inits them in order).
		GameObject uiRoot = SceneParts.Make("UIRoot", null, new Vector3(0f, 5000f, 0f));
		SceneParts.Make("QuestManager", null).AddComponent<QuestManager>();
		SceneParts.Add<ItemManager>(SceneParts.Make("ItemManager", null), "maxBagItemCount", 5);

		GameObject player = MakePlayer(wardStart);
		MakeUi(uiRoot, player);

		// ---- Ward: START (quest control), talk, locker (coins), chart (note), bed (save), light switch,
		// shop counter (BUY), dirty needle (blight), first-aid kit (life), door to the Corridor ----
		Zone(wardStart, "QuestControlZone", EventNavigator.eEventNaviType.QUESTCONTROL_FOR_QUEST,
			"noneKeyEnter", true, "clearQuestID", "Q_1", "questIdArray", new string[] { "Q_2" }, "clearQuestID2", "Q_1");
		Zone(wardDoor, "DoorToCorridor", EventNavigator.eEventNaviType.ENTER_DOOR,
			"moveTarget", corridorDoor, "charDirection", EventNavigator.eDirection.RIGHT);
		Zone(MakeTile(ward, "Ward_Patient", -Step), "TalkZone", EventNavigator.eEventNaviType.DIALOGUE,
			"dialogueTextIds", new string[] { "D_1", "D_2", "D_5" });
		Zone(MakeTile(ward, "Ward_Locker", -2 * Step), "LockerZone", EventNavigator.eEventNaviType.ITEM,
			"itemID", "I_1", "getCount", 5, "clearQuestID", "Q_4", "activeEventId", "AE_1");
		Zone(MakeTile(ward, "Ward_Chart", -3 * Step), "ChartZone", EventNavigator.eEventNaviType.ITEM,
			"itemID", "I_11", "getCount", 1, "clearQuestID", "Q_5", "activeEventId", "AE_5");
		Zone(MakeTile(ward, "Ward_Bed", -4 * Step), "BedSaveZone", EventNavigator.eEventNaviType.SWITCH_SAVE,
			"clearQuestID", "SV_1");
		GameObject lampTile = MakeTile(ward, "Ward_Lamp", -5 * Step);
		GameObject lampOn = SceneParts.Make("LampOn", lampTile, new Vector3(0f, 20f, 0f));
		GameObject lampOff = SceneParts.Make("LampOff", lampTile, new Vector3(0f, 20f, 0f));
		Zone(lampTile, "LightSwitchZone", EventNavigator.eEventNaviType.SWITCH,
			"activeObjs_StartActive", true, "active_Objects", new GameObject[] { lampOn }, "reverseActive_Objects", new GameObject[] { lampOff });
		Zone(MakeTile(ward, "Ward_Counter", -6 * Step), "CounterZone", EventNavigator.eEventNaviType.BUY);
		Zone(MakeTile(ward, "Ward_Needle", -7 * Step), "DirtyNeedleZone", EventNavigator.eEventNaviType.DEBUFF,
			"noneKeyEnter", true, "debuffType", Debuff.E_Debuff.Blighted, "isViewEffectScreen", true, "isCameraShake", true);
		Zone(MakeTile(ward, "Ward_FirstAid", -8 * Step), "FirstAidZone", EventNavigator.eEventNaviType.LIFE_ADD,
			"noneKeyEnter", true, "lifeAddValue", 1);

		// ---- Corridor: door back, stairs down, nurse station (unlock), vending machines, the nurse
		// (cutscene) and her walk ----
		Zone(corridorDoor, "DoorToWard", EventNavigator.eEventNaviType.EXIT_DOOR,
			"moveTarget", wardDoor, "charDirection", EventNavigator.eDirection.LEFT);
		Zone(corridorStairs, "StairsDown", EventNavigator.eEventNaviType.STAIRS_DOWN,
			"moveTarget", basementStairs, "charDirection", EventNavigator.eDirection.RIGHT);
		Zone(MakeTile(corridor, "Corridor_Station", -Step), "StationLockZone", EventNavigator.eEventNaviType.UNLOCK,
			"clearQuestID", "Q_10", "activeEventId", "AE_2");
		Zone(MakeTile(corridor, "Corridor_VendingA", -2 * Step), "VendingMachineA", EventNavigator.eEventNaviType.VENDING_MACHINE_A);
		Zone(MakeTile(corridor, "Corridor_VendingB", -3 * Step), "VendingMachineB", EventNavigator.eEventNaviType.VENDING_MACHINE_B);
		Zone(MakeTile(corridor, "Corridor_Nurse", -4 * Step), "NurseCutSceneZone", EventNavigator.eEventNaviType.CUT_SCENE,
			"noneKeyEnter", true, "cutSceneID", "CS_1", "activeEventId", "AE_3", "cutSceneAfterMoveLevel", false);
		GameObject nurseStart = MakeTile(corridor, "Corridor_NurseStart", -6.5f * Step);
		GameObject nurseEnd = MakeTile(corridor, "Corridor_NurseEnd", -8.5f * Step);
		Zone(MakeTile(corridor, "Corridor_NurseWalk", -5 * Step), "NurseWalkZone", EventNavigator.eEventNaviType.MOVE_ANI_OBJECT,
			"noneKeyEnter", true, "moveStartTarget", nurseStart, "moveTarget", nurseEnd,
			"createObjectType", MonSpawn.E_NpcSpawnType.Nurse, "startDelay", 1f, "endDelay", 1f,
			"isEndDestroy", true, "destroyCheckQuestID", "Q_31", "isPlayerDontInputKey", true,
			"clearQuestID", "Q_30", "clearQuestID2", "Q_31", "activeEventId", "AE_4");

		// ---- Basement: stairs up, cabinet and the monster's route on the right; speaker (BGM),
		// shelter (monster ban of the Ward), cage lever (move monster), exit (move scene) and the way
		// out of the hospital (last cutscene, then the title) on the left ----
		Zone(basementStairs, "StairsUp", EventNavigator.eEventNaviType.STAIRS_UP,
			"moveTarget", corridorStairs, "charDirection", EventNavigator.eDirection.LEFT);
		GameObject cabinetTile = MakeTile(basement, "Basement_Cabinet", 3 * Step);
		GameObject cabinet = SceneParts.Make("Cabinet", cabinetTile);
		GameObject cabinetInEvent = SceneParts.Make("InEvent", cabinet, new Vector3(0f, 0f, -1f));
		SceneParts.Add<CabinetManager>(cabinet, "InEvent", cabinetInEvent);
		Zone(cabinet, "CabinetZone", EventNavigator.eEventNaviType.HIDE_MOVE_CABINET,
			"activeObjs_StartActive", false, "active_Objects", new GameObject[] { cabinetInEvent });
		Zone(MakeTile(basement, "Basement_Speaker", -Step), "SpeakerZone", EventNavigator.eEventNaviType.BGM_PLAY,
			"noneKeyEnter", true, "eventSoundClip", Resources.Load("Sound/BGM/BGM1", typeof(AudioClip)));
		Zone(MakeTile(basement, "Basement_Shelter", -2 * Step), "ShelterZone", EventNavigator.eEventNaviType.SET_MONSTER_BAN_AREA,
			"noneKeyEnter", true, "mapManager", ward, "IsMonsterBan", true);
		GameObject monsterMoveTile = MakeTile(basement, "Basement_Far", 8 * Step);
		Zone(MakeTile(basement, "Basement_Lever", -3 * Step), "LeverZone", EventNavigator.eEventNaviType.MOVE_MONSTER,
			"noneKeyEnter", true, "clearQuestID", "Q_35", "moveTarget", monsterMoveTile);
		Zone(MakeTile(basement, "Basement_Exit", -4 * Step), "ExitZone", EventNavigator.eEventNaviType.MOVE_SCENE,
			"moveLevel", SceneManagerComa.E_SCENE_LEVEL.HOSPITAL, "movePos", SceneManagerComa.E_TARGET_POSITION.CORRIDOR);
		Zone(MakeTile(basement, "Basement_WayOut", -5 * Step), "WayOutCutSceneZone", EventNavigator.eEventNaviType.CUT_SCENE,
			"noneKeyEnter", true, "cutSceneID", "CS_1", "cutSceneAfterMoveLevel", true,
			"moveLevel", SceneManagerComa.E_SCENE_LEVEL.TITLE);

		// The monster patrols the right part of the Basement, past the cabinet.
		GameObject patrolFar = MakeTile(basement, "Basement_PatrolFar", 6 * Step);
		GameObject patrolNear = MakeTile(basement, "Basement_PatrolNear", 1.5f * Step);
		MakeMonster(patrolFar, patrolNear);

		// Debug button of the view tilt.
		SceneParts.Add<EditModeManager>(SceneParts.Make("EditModeManager", null),
			"viewFlash", player.transform.Find("ViewGroup/ViewFlash").gameObject,
			"viewFlashX", player.transform.Find("ViewGroup/ViewFlash_X").gameObject);

		SceneParts.Set(cameraFollow, "target", player.transform);
	}

	/// <summary>
	/// A map: MapManager, its "UnderBox" trigger (the floor the MapCheckManagers stand in), "ground",
	/// "wall", and "Tiles" holding the tiles.
	/// </summary>
	private static GameObject MakeMap(GameObject goMap, string name, float y)
	{
		GameObject map = SceneParts.Make(name, goMap, new Vector3(0f, y, 0f));
		map.AddComponent<MapManager>();

		// Covers the player (z -50), monsters (-53) and walking NPCs (-40) along the whole floor.
		GameObject underBox = SceneParts.Make("UnderBox", map, new Vector3(0f, -8f, -45f));
		SceneParts.Box(underBox, new Vector3(800f, 30f, 50f), true);

		SceneParts.Make("ground", map);
		SceneParts.Make("wall", map);
		SceneParts.Make("Tiles", map);
		return map;
	}

	/// <summary>
	/// A floor tile at x of the map: Map/&lt;map&gt;/Tiles/&lt;name&gt;, with its TileManager layers.
	/// </summary>
	private static GameObject MakeTile(GameObject map, string name, float x)
	{
		GameObject tile = SceneParts.Make(name, map.transform.Find("Tiles").gameObject, new Vector3(x, 0f, 0f));
		GameObject bottom = SceneParts.Make("Bottom", tile);
		GameObject bottomTag = SceneParts.Make("BottomTag", tile);
		SceneParts.Add<TileManager>(tile, "Bottom", bottom, "BottomTag", bottomTag);
		return tile;
	}

	/// <summary>
	/// An event zone standing on a tile (or under a tile's object): its hint sprite (a MeshRenderer
	/// faded by the navigator) and the EventNavigator with its fields.
	/// </summary>
	private static EventNavigator Zone(GameObject parent, string name, EventNavigator.eEventNaviType type, params object[] fields)
	{
		GameObject go = SceneParts.Make(name, parent, new Vector3(0f, SettingManager.PlayerInstance().basePositionYforMap, SettingManager.EtcObjectInstance().NaviLocalPositionZ));
		go.transform.localScale = zoneScale;
		go.AddComponent<MeshRenderer>();
		EventNavigator navigator = SceneParts.Add<EventNavigator>(go, "eventNaviType", type);
		SceneParts.Set(navigator, fields);
		return navigator;
	}

	private static Camera2DFollow MakeCamera()
	{
		GameObject goCamera = SceneParts.Make("MainCamera", null, new Vector3(0f, WardY, -200f));
		GameObject blackWindow = SceneParts.Make("BlackWindow", goCamera, new Vector3(0f, 0f, 10f));
		blackWindow.AddComponent<MeshRenderer>();
		blackWindow.SetActive(false);
		return SceneParts.Add<Camera2DFollow>(goCamera, "blackWindow", blackWindow);
	}

	/// <summary>
	/// The player on a tile: body, flashlight, view tilts, the four collision boxes, the map check and
	/// the hit effects.
	/// </summary>
	private static GameObject MakePlayer(GameObject tile)
	{
		Vector3 tilePosition = tile.transform.position;
		GameObject player = SceneParts.Make("Player", null, new Vector3(tilePosition.x,
			tilePosition.y + SettingManager.PlayerInstance().basePositionYforMap,
			tilePosition.z + SettingManager.PlayerInstance().basePositionZforMap));
		player.tag = "Player";

		CharacterController controller = player.AddComponent<CharacterController>();
		controller.radius = 2f;
		controller.height = 10f;
		player.AddComponent<GroupAnimator>();

		GameObject collisionGroup = SceneParts.Make("CollisionGroup", player);
		GameObject stand = MakeCollision(collisionGroup, "STAND", new Vector3(4f, 16f, 10f), CharCollision.E_CollisionState.DAMAGE);
		GameObject walk = MakeCollision(collisionGroup, "WALK", new Vector3(6f, 16f, 10f), CharCollision.E_CollisionState.SEARCH);
		GameObject run = MakeCollision(collisionGroup, "RUN", new Vector3(20f, 16f, 10f), CharCollision.E_CollisionState.SEARCH);
		GameObject light = MakeCollision(collisionGroup, "LIGHT", new Vector3(40f, 16f, 10f), CharCollision.E_CollisionState.SEARCH);

		GameObject mapCheck = SceneParts.Make("MapCheckManager", player);
		SceneParts.Box(mapCheck, new Vector3(1f, 20f, 20f), true);
		SceneParts.Add<MapCheckManager>(mapCheck, "IsMapOnOffPossible", true);

		GameObject body = SceneParts.Make("Body", player);
		GameObject flashLight = SceneParts.Make("FlashLight", player, new Vector3(10f, 0f, 0f));
		GameObject viewGroup = SceneParts.Make("ViewGroup", player);
		GameObject viewFlash = SceneParts.Make("ViewFlash", viewGroup);
		GameObject viewFlashX = SceneParts.Make("ViewFlash_X", viewGroup);
		GameObject viewCabinet = SceneParts.Make("ViewCabinet", viewGroup);
		viewFlash.SetActive(false);
		viewFlashX.SetActive(false);
		viewCabinet.SetActive(false);
		GameObject visionIcon = SceneParts.Make("VisionIcon", player, new Vector3(0f, 12f, 0f));
		SceneParts.Sprite(visionIcon, "vision_icon");

		// Hit flash (the full-screen object is MainGameUI's child) and hit marks: two groups of three
		// templates, cloned onto a UIAnchor of MainGameUI.
		GameObject damageFull = SceneParts.Make("DamagedEffectFullScreen", player);
		SceneParts.Add<DamagedEffectFullScreen>(damageFull, "ScaleingTime", 0.5f, "OpacityTime", 0.6f);
		GameObject damageParts = SceneParts.Make("DamagedEffectParts", player);
		SceneParts.Add<DamagedEffectParts>(damageParts, "ScaleValue", 1.5f, "ScaleingTime", 0.3f, "OpacityTime", 0.3f, "StopTime", 0.2f);
		for (int i = 1; i <= 6; ++i)
		{
			GameObject mark = SceneParts.Make("HitMark_" + i, damageParts);
			SceneParts.Sprite(mark, "hit_mark_" + i);
			mark.SetActive(false);
		}

		SceneParts.Add<MoveChar>(player,
			"goCollisionGroup", collisionGroup,
			"goStandCollision", stand,
			"goWalkCollision", walk,
			"goRunCollision", run,
			"goLightCollision", light,
			"goVisionIcon", visionIcon);
		SceneParts.Add<CharControl>(player,
			"goBody", body,
			"goFlashLight", flashLight,
			"goTilts", new GameObject[] { viewFlash, viewFlashX },
			"goCabinetTilt", viewCabinet);
		player.AddComponent<CharStatus>();
		return player;
	}

	private static GameObject MakeCollision(GameObject parent, string name, Vector3 size, CharCollision.E_CollisionState state)
	{
		GameObject go = SceneParts.Make(name, parent);
		SceneParts.Box(go, size, true);
		SceneParts.Add<CharCollision>(go, "collisionState", state);
		return go;
	}

	/// <summary>
	/// The UI root (far from the world, scale 1): HUD (hearts, stamina bar, debuff icons, the four
	/// buttons), hit flash and anchors of MainGameUI, the window root, the wheel, the two tints, and
	/// the managers that drive them.
	/// </summary>
	private static void MakeUi(GameObject uiRoot, GameObject player)
	{
		GameObject mainGameUi = SceneParts.Make("MainGameUI", uiRoot);
		mainGameUi.tag = "MainGameUI";

		GameObject damagedFull = SceneParts.Make("DamagedEffectFullObject", mainGameUi, new Vector3(0f, 0f, -40f));
		SceneParts.Sprite(damagedFull, "damage_full_screen");
		damagedFull.transform.localScale = new Vector3(1280f, 720f, 1f);

		string[] anchorNames = new string[] { "AnchorLeft", "AnchorCenter", "AnchorRight" };
		for (int i = 0; i < anchorNames.Length; ++i)
		{
			GameObject anchor = SceneParts.Make(anchorNames[i], mainGameUi, new Vector3(-400f + 400f * i, 0f, 0f));
			anchor.tag = "UIAnchor";
		}

		// Left top: hearts, stamina bar, debuff icons.
		GameObject leftTop = SceneParts.Make("LeftTop", mainGameUi, new Vector3(-600f, 330f, 0f));
		GameObject life = SceneParts.Make("Life", leftTop);
		GameObject heart1 = SceneParts.Make("Heart1", life);
		SceneParts.Sprite(heart1, "HP2");
		heart1.SetActive(false);
		GameObject heart2 = SceneParts.Make("Heart2", life);
		SceneParts.Sprite(heart2, "HP1");
		heart2.SetActive(false);
		LifeManager lifeManager = SceneParts.Add<LifeManager>(life,
			"m_LifeObject1", heart1, "m_LifeObject2", heart2, "m_nMaxLife", 5,
			"m_fScale1", 1f, "m_fScale2", 1f, "m_fGap", 5f);

		GameObject stamina = SceneParts.Make("Stamina", leftTop, new Vector3(0f, -70f, 0f));
		GameObject bar = SceneParts.Make("Bar", stamina);
		UISprite barSprite = SceneParts.Sprite(bar, "stamina_bar");
		SteminaManager steminaManager = SceneParts.Add<SteminaManager>(stamina, "spriteBar", barSprite);

		GameObject debuffs = SceneParts.Make("Debuffs", leftTop, new Vector3(0f, -120f, 0f));

		// Middle bottom: the note, bag, map and vision buttons.
		GameObject middleBottom = SceneParts.Make("MiddleBottom", mainGameUi, new Vector3(0f, -320f, 0f));
		MainGameUIButtonHandler buttonHandler = middleBottom.AddComponent<MainGameUIButtonHandler>();
		GameObject noteButton = HudButton(middleBottom, "NoteButton", -180f, "btn_note", "OnClickNote", "S_UI_17");
		GameObject bagButton = HudButton(middleBottom, "BagButton", -60f, "btn_bag", "OnClickBag", "S_UI_18");
		GameObject mapButton = HudButton(middleBottom, "MapButton", 60f, "btn_map", "OnClickMap", "S_UI_19");
		GameObject visionButton = HudButton(middleBottom, "VisionButton", 180f, "btn_vision", "OnClickVision", "S_UI_20");
		SceneParts.Set(buttonHandler, "NoteObject", noteButton, "BagObject", bagButton, "MapObject", mapButton, "VisionObject", visionButton);

		SceneParts.Add<MainGameUi>(mainGameUi,
			"goMiddleBottomMenu", middleBottom,
			"goLeftTopMenu", leftTop,
			"mainGameUiBtnHandler", buttonHandler);

		GameObject etcUiRoot = SceneParts.Make("EtcUI", uiRoot);

		// The search / lock-pick wheel (stays active; its Wheel shows while it runs).
		GameObject goActiveWheel = SceneParts.Make("ActiveWheel", uiRoot, new Vector3(0f, 100f, -20f));
		GameObject wheel = SceneParts.Make("Wheel", goActiveWheel);
		UISprite wheelSprite = SceneParts.Sprite(wheel, "wheel_search");
		ActiveWheel activeWheel = SceneParts.Add<ActiveWheel>(goActiveWheel, "goWheel", wheel, "wheelSprite", wheelSprite);

		// Full-screen tints of poison and bleeding (hidden until a debuff starts them).
		FullScreenEffect poison = MakeTint(uiRoot, "PoisonEffect", "poison_screen");
		FullScreenEffect bleed = MakeTint(uiRoot, "BleedEffect", "bleed_screen");

		SceneParts.Add<StatusManager>(SceneParts.Make("StatusManager", null),
			"playerLifeManager", lifeManager,
			"playerSteminaManager", steminaManager,
			"playerDebuffUiParentTm", debuffs.transform);
		SceneParts.Add<UiManager>(SceneParts.Make("UiManager", null),
			"mainGameUi", mainGameUi,
			"etcUIRoot", etcUiRoot.transform,
			"damageEffectFullScreen", player.transform.Find("DamagedEffectFullScreen").gameObject,
			"poisonEffectFullScreen", poison,
			"bleedEffectFullScreen", bleed);
		SceneParts.Add<DialogueManager>(SceneParts.Make("DialogueManager", null),
			"_activeWheel", activeWheel,
			"uiRoot", uiRoot);
	}

	private static GameObject HudButton(GameObject handler, string name, float x, string spriteName, string functionName, string textId)
	{
		GameObject button = SceneParts.Button(handler, name, new Vector3(x, 0f, 0f), spriteName, handler, functionName);
		SceneParts.Label(button, "Label", new Vector3(0f, -30f, 0f), textId, 20f, 18f);
		return button;
	}

	private static FullScreenEffect MakeTint(GameObject uiRoot, string name, string spriteName)
	{
		GameObject go = SceneParts.Make(name, uiRoot, new Vector3(0f, 0f, -35f));
		go.transform.localScale = new Vector3(1280f, 720f, 1f);
		UISprite sprite = SceneParts.Sprite(go, spriteName);
		FullScreenEffect effect = SceneParts.Add<FullScreenEffect>(go, "effectSprite", sprite);
		go.SetActive(false);
		return effect;
	}

	/// <summary>
	/// The monster on its route's first point, and the route (a patrol group of two points).
	/// </summary>
	private static void MakeMonster(GameObject firstPointTile, GameObject secondPointTile)
	{
		GameObject route = SceneParts.Make("BasementPatrol", null);
		route.tag = "WayPointGroup";
		SceneParts.Add<MonWayPointGroup>(route, "isReverse", true);
		GameObject[] tiles = new GameObject[] { firstPointTile, secondPointTile };
		for (int i = 0; i < tiles.Length; ++i)
		{
			GameObject point = SceneParts.Make("WayPoint_" + i, route);
			point.tag = "WayPoint";
			SceneParts.Add<MonWayPoint>(point, "Tile", tiles[i]);
		}

		GameObject monster = SceneParts.Make("Monster", null, MonWayPoint.PositionOnTile(firstPointTile));
		SceneParts.Add<MonControl>(monster, "PatrolSpeed", 15f, "ChaseSpeed", 40f,
			"ChaseDelay", 1f, "AttackDelay", 1.5f, "ScoutRunSpeed", 30f);
		monster.AddComponent<MonCollision>();
		SceneParts.Add<MonAttack>(monster, "Damage", -1, "Debuff_Percent", 30);
		CharacterController controller = monster.GetComponent<CharacterController>();
		controller.radius = 2f;
		controller.height = 10f;
		monster.AddComponent<JCameraShake>();

		GameObject attackRange = SceneParts.Make("AttackRange", monster);
		SceneParts.Box(attackRange, new Vector3(8f, 30f, 30f), true);
		attackRange.AddComponent<RangeCheck>();
		GameObject detectionRange = SceneParts.Make("DetectionRange", monster);
		SceneParts.Box(detectionRange, new Vector3(60f, 30f, 30f), true);
		detectionRange.AddComponent<RangeCheck>();
		GameObject mapCheck = SceneParts.Make("MapCheckManager", monster);
		SceneParts.Box(mapCheck, new Vector3(1f, 20f, 20f), true);
		mapCheck.AddComponent<MapCheckManager>();
	}
}
