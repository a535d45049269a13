// Rule tests of the world part: the navigation events of the zones, map tracking, zones shown by quest,
// and the monster's decisions the play tests rest on.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldRulesTests
{
	// MoveChar: of the events the player stands in, only the highest level fires (the others get their leave call);
	// a disabled event is dropped, and then the next level fires.
	[Fact]
	public void NaviEvents_OnlyTheHighestLevelFiresAndDisabledOnesAreDropped()
	{
		using (GameHost host = new GameHost("game"))
		{
			MoveChar player = MoveChar.FindPlayer();
			host.Run("wait 0.2");
			int lowFired = 0;
			int lowLeft = 0;
			int highFired = 0;
			// the monster is told of every fired event's navigator: a talk zone's means nothing to it
			EventNavigator navigator = Find("Map/Ward/Tiles/Ward_Patient/TalkZone").GetComponent<EventNavigator>();
			MoveChar.NaviEvent low = NewEvent(1, navigator, () => ++lowFired, () => ++lowLeft);
			MoveChar.NaviEvent high = NewEvent(2, navigator, () => ++highFired, () => { });
			player.AddNaviEvent(low);
			player.AddNaviEvent(high);

			host.Run("E");
			Assert.Equal(1, highFired);
			Assert.Equal(0, lowFired);
			Assert.True(lowLeft > 0);

			high.naviIsDiable = true;
			host.Run("wait 0.2");
			Assert.False(player.ContainsEvent(high));
			Assert.True(player.ContainsEvent(low));
			host.Run("E");
			Assert.Equal(1, highFired);
			Assert.Equal(1, lowFired);
		}
	}

	// EventNavigator + MoveChar: leaving a zone drops its event (E does nothing); a walk-in LIFE_ADD zone fires once
	// per entry and is not kept for E.
	[Fact]
	public void Zones_LeavingDropsTheEventAndWalkInZonesFireOncePerEntry()
	{
		using (GameHost host = new GameHost("game"))
		{
			MoveChar player = MoveChar.FindPlayer();
			GameObject wheel = Find("UIRoot/ActiveWheel/Wheel");
			host.Run("wait 0.2", "hold A 3.2", "hold A 0.8", "E", "wait 0.2");
			Assert.False(wheel.activeSelf, "the locker's search does not start from outside its zone");
			Assert.Equal(MoveChar.ESTATE_MODE.MOVE, player.GetState());

			// between the dirty needle (x -280) and the first-aid kit (x -320)
			Teleport(player, -300f, GameScene.WardY);
			host.Run("wait 0.1");
			StatusManager.Instance.AddPlayerLife(-3);
			host.Run("hold A 0.8");
			Assert.Equal(3, StatusManager.Instance.GetPlayerCurLife());
			host.Run("E", "wait 0.2", "E", "wait 0.2");
			Assert.Equal(3, StatusManager.Instance.GetPlayerCurLife());
			host.Run("hold D 0.8", "hold A 0.8");
			Assert.Equal(4, StatusManager.Instance.GetPlayerCurLife());
		}
	}

	// MapCheckManager: the map is the UnderBox the player entered (the previous one kept, the others' ground and
	// wall hidden); the monster ban is the current map's.
	[Fact]
	public void MapCheck_TracksTheMapEnteredAndItsMonsterBan()
	{
		using (GameHost host = new GameHost("game"))
		{
			MoveChar player = MoveChar.FindPlayer();
			MapCheckManager mapCheck = player.GetComponentInChildren<MapCheckManager>();
			host.Run("wait 0.2");
			Assert.Equal("Ward", mapCheck.currentMapName);
			Assert.False(mapCheck.IsMonsterAccessBan());
			Find("Map/Ward").GetComponent<MapManager>().SetMonsterBanArea(true);
			Assert.True(mapCheck.IsMonsterAccessBan());
			Assert.False(Find("Map/Corridor/ground").activeSelf);

			Teleport(player, -20f, GameScene.CorridorY);
			host.Run("wait 0.1");
			Assert.Equal("Corridor", mapCheck.currentMapName);
			Assert.Equal("Ward", mapCheck.GetPrevMapName());
			Assert.False(mapCheck.IsMonsterAccessBan());
			Assert.True(Find("Map/Corridor/ground").activeSelf);
			Assert.True(Find("Map/Ward/ground").activeSelf);

			Teleport(player, -20f, GameScene.BasementY);
			host.Run("wait 0.1");
			Assert.Equal("Basement", mapCheck.currentMapName);
			Assert.Equal("Corridor", mapCheck.GetPrevMapName());
			Assert.True(Find("Map/Basement/ground").activeSelf);
			Assert.True(Find("Map/Corridor/wall").activeSelf);
			Assert.False(Find("Map/Ward/ground").activeSelf);
			Assert.False(Find("Map/Ward/wall").activeSelf);

			Teleport(player, -20f, GameScene.WardY);
			host.Run("wait 0.1");
			Assert.Equal("Ward", mapCheck.currentMapName);
			Assert.True(mapCheck.IsMonsterAccessBan());
		}
	}

	// MoveChar.UpdateActiveNaviEvent: a zone whose ActiveEvent quest is clear hides (and its event stops answering E);
	// with the fade it hides while the screen is black.
	[Fact]
	public void ActiveEvent_ZonesHideWhenTheirQuestClears()
	{
		using (GameHost host = new GameHost("game"))
		{
			MoveChar player = MoveChar.FindPlayer();
			GameObject lockerZone = Find("Map/Ward/Tiles/Ward_Locker/LockerZone");
			GameObject stationZone = Find("Map/Corridor/Tiles/Corridor_Station/StationLockZone");
			GameObject blackWindow = Find("MainCamera/BlackWindow");
			host.Run("wait 0.2", "hold A 3.2");

			QuestManager.Instance.ClearQuest("Q_4");
			Assert.True(lockerZone.activeSelf);
			player.UpdateActiveNaviEvent(false);
			Assert.False(lockerZone.activeSelf);
			Assert.True(stationZone.activeSelf);
			host.Run("E", "wait 0.2");
			Assert.False(Find("UIRoot/ActiveWheel/Wheel").activeSelf);
			Assert.Equal(MoveChar.ESTATE_MODE.MOVE, player.GetState());

			QuestManager.Instance.ClearQuest("Q_10");
			player.UpdateActiveNaviEvent(true);
			host.Run("wait 0.5");
			Assert.True(blackWindow.activeSelf);
			Assert.True(stationZone.activeSelf);
			host.Run("wait 1.5");
			Assert.True(blackWindow.activeSelf);
			Assert.False(stationZone.activeSelf);
			host.Run("wait 1.5");
			Assert.False(blackWindow.activeSelf);
		}
	}

	// MonControl: a still player is not seen but his flashlight is; an unbeatable player takes no damage and no hit
	// flash; a chased player who goes to a map closed to monsters is not followed. This monster has no camera shake.
	[Fact]
	public void Monster_SeesLightSparesUnbeatableAndGivesUpAtABannedMap()
	{
		using (GameHost host = new GameHost("game"))
		{
			MoveChar player = MoveChar.FindPlayer();
			MonControl monster = Find("Monster").GetComponent<MonControl>();
			Object.Destroy(monster.GetComponent<JCameraShake>());
			host.Run("wait 0.2", "hold D 1.6", "E", "wait 1.2", "hold D 1.6", "E", "wait 1.2", "hold D 1.6");
			HashSet<MonControl.EMonsterMode> modes = new HashSet<MonControl.EMonsterMode>();
			for (int i = 0; i < 95; ++i)
			{
				host.Run("wait 0.1");
				modes.Add(monster.GetCurrentMode());
			}
			Assert.DoesNotContain(MonControl.EMonsterMode.eMonFind, modes);
			Assert.Contains(MonControl.EMonsterMode.eMonIdle, modes);
			Assert.InRange(monster.transform.position.x - player.transform.position.x, 10f, 30f);

			QuestManager.Instance.ClearQuest("Q_10");
			player.GetComponent<CharStatus>().SetUnbeatableMode(true);
			host.Run("F", "wait 0.3");
			Assert.True(player.IsFlashOn());
			Assert.Equal(MonControl.EMonsterMode.eMonFind, monster.GetCurrentMode());
			Transform hitFlash = Find("UIRoot/MainGameUI/DamagedEffectFullObject").transform;
			for (int i = 0; i < 30; ++i)
			{
				host.Run("wait 0.1");
				Assert.Equal(0f, hitFlash.localScale.x);
			}
			Assert.Equal(MonControl.EMonsterMode.eMonAttack, monster.GetCurrentMode());
			Assert.Equal(5, StatusManager.Instance.GetPlayerCurLife());

			Find("Map/Corridor").GetComponent<MapManager>().SetMonsterBanArea(true);
			host.Run(string.Format(CultureInfo.InvariantCulture, "hold LeftShift A {0:0.00}", player.transform.position.x / 50f), "E", "wait 1.2");
			Assert.Equal("Corridor", player.GetComponentInChildren<MapCheckManager>().currentMapName);
			host.Run("wait 4");
			Assert.Equal("Basement", monster.GetCurrentMapName());
			Assert.Equal(MonControl.EMonsterMode.eMonPatrol, monster.GetCurrentMode());
		}
	}

	private static MoveChar.NaviEvent NewEvent(int level, EventNavigator navigator, MoveChar.NavigatorFunc func, MoveChar.NavigatorFunc leave)
	{
		MoveChar.NaviEvent naviEvent = new MoveChar.NaviEvent();
		naviEvent.level = level;
		naviEvent.eventNavigator = navigator;
		naviEvent.func = func;
		naviEvent.ActiveEnterFunc = () => { };
		naviEvent.ActiveOutFunc = leave;
		return naviEvent;
	}

	/// <summary>Puts the player on a floor point of a map (as MoveChar places him on a tile).</summary>
	private static void Teleport(MoveChar player, float x, float mapY)
	{
		player.transform.position = new Vector3(x, mapY + SettingManager.PlayerInstance().basePositionYforMap, SettingManager.PlayerInstance().basePositionZforMap);
	}

	/// <summary>An object by its full path, active or not.</summary>
	private static GameObject Find(string path)
	{
		int slash = path.IndexOf('/');
		GameObject root = EngineLoop.Objects.First(go => go.transform.parent == null && go.name == (slash < 0 ? path : path.Substring(0, slash)));
		return slash < 0 ? root : root.transform.Find(path.Substring(slash + 1)).gameObject;
	}
}
