// The world: walking, the light, doors, searches, zones, the monster, hiding, the NPC walk and the view tilt, played with keys in the example's game scene.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldPlayTests
{
	// Walking moves the player; running is faster and drains stamina (heartbeat, then CanX at 0); rest refills it.
	[Fact]
	public void WalkAndRun()
	{
		using (GameHost host = new GameHost("game"))
		{
			Transform player = MoveChar.FindPlayer().transform;
			UISprite bar = Find("UIRoot/MainGameUI/LeftTop/Stamina/Bar").GetComponent<UISprite>();
			host.Run("wait 0.2");

			float x = player.position.x;
			host.Run("hold D 1");
			float walked = player.position.x - x;
			Assert.InRange(walked, 20f, 30f);
			Assert.False(host.Logged("HEARTBEAT"));

			x = player.position.x;
			host.Run("hold LeftShift A 1");
			Assert.True(x - player.position.x > walked * 1.5f, "running is faster than walking");
			Assert.True(StatusManager.Instance.GetPlayerCurStamina() < StatusManager.Instance.GetPlayerRunPossibleStamina());
			Assert.True(bar.fillAmount < 1f);
			Assert.True(host.Logged("HEARTBEAT"));

			// Letting go of the move key while still holding the run key ends the run.
			EngineLoop.HoldKey(KeyCode.LeftShift, true);
			EngineLoop.HoldKey(KeyCode.A, true);
			host.Run("wait 0.2");
			Assert.True(MoveChar.FindPlayer().IsRun());
			EngineLoop.HoldKey(KeyCode.A, false);
			host.Run("wait 0.2");
			EngineLoop.HoldKey(KeyCode.LeftShift, false);
			Assert.False(MoveChar.FindPlayer().IsRun());

			host.Run("hold LeftShift D 13");
			Assert.True(host.Logged("HEAVY_BREATHING"));
			Assert.Contains(Debuff.E_Debuff.CanX, StatusManager.Instance.GetPlayerDebuffEnumList());
			Assert.False(StatusManager.Instance.IsPlayerRunPossible());
			x = player.position.x;
			host.Run("hold LeftShift A 1");
			Assert.InRange(x - player.position.x, 20f, 30f);

			int exhausted = StatusManager.Instance.GetPlayerCurStamina();
			float exhaustedFill = bar.fillAmount;
			host.Run("wait 3");
			Assert.True(StatusManager.Instance.GetPlayerCurStamina() >= exhausted + 5, "resting refills stamina");
			Assert.True(bar.fillAmount > exhaustedFill);
		}
	}

	// F does nothing before Q_10; after the nurse-station lock (Q_10) it toggles the light and its LIGHT box.
	[Fact]
	public void Flashlight()
	{
		using (GameHost host = new GameHost("game"))
		{
			MoveChar player = MoveChar.FindPlayer();
			GameObject lightBox = Find("Player/CollisionGroup/LIGHT");
			GameObject flashLight = Find("Player/FlashLight");
			host.Run("wait 0.2", "F", "wait 0.5");
			Assert.False(player.IsFlashOn());
			Assert.False(lightBox.activeSelf);

			host.Run("hold D 1.6", "E", "wait 1.2", "hold A 1.6", "E");
			PressUntilWheelCloses(host);
			host.Run("wait 0.3", "E", "wait 0.3");
			Assert.True(QuestManager.Instance.IsClearQuest("Q_10"));

			host.Run("F", "wait 0.5");
			Assert.True(player.IsFlashOn());
			Assert.True(lightBox.activeSelf);
			Assert.True(flashLight.activeSelf);

			host.Run("F", "wait 0.5");
			Assert.False(player.IsFlashOn());
			Assert.False(lightBox.activeSelf);
			Assert.False(flashLight.activeSelf);
		}
	}

	// A door fades and puts the player in the next map; stairs cost 20 stamina.
	[Fact]
	public void DoorsAndStairs()
	{
		using (GameHost host = new GameHost("game"))
		{
			Transform player = MoveChar.FindPlayer().transform;
			MapCheckManager mapCheck = player.GetComponentInChildren<MapCheckManager>();
			GameObject blackWindow = Find("MainCamera/BlackWindow");
			host.Run("wait 0.2", "hold D 1.6");
			Assert.Equal("Ward", mapCheck.currentMapName);

			host.Run("E", "wait 0.3");
			Assert.True(blackWindow.activeSelf, "the door fades to black");
			host.Run("wait 0.9");
			Assert.False(blackWindow.activeSelf);
			Assert.Equal("Corridor", mapCheck.currentMapName);
			Assert.Equal(GameScene.CorridorY - 7f, player.position.y, 1);

			int stamina = StatusManager.Instance.GetPlayerCurStamina();
			host.Run("hold D 1.6", "E");
			Assert.Equal(stamina - 20, StatusManager.Instance.GetPlayerCurStamina());
			host.Run("wait 1.2");
			Assert.Equal("Basement", mapCheck.currentMapName);
			Assert.Equal(GameScene.BasementY - 7f, player.position.y, 1);
		}
	}

	// The locker's search wheel: giving up adds nothing; filling it shows "You got Coin.", adds 5 coins, clears Q_4.
	[Fact]
	public void SearchForAnItem()
	{
		using (GameHost host = new GameHost("game"))
		{
			MoveChar player = MoveChar.FindPlayer();
			GameObject wheel = Find("UIRoot/ActiveWheel/Wheel");
			GameObject lockerZone = Find("Map/Ward/Tiles/Ward_Locker/LockerZone");
			host.Run("wait 0.2", "hold A 3.2", "E", "E", "E");
			Assert.True(wheel.activeSelf);
			Assert.Equal(MoveChar.ESTATE_MODE.INTERACTION, player.GetState());

			host.Run("Q", "wait 0.2");
			Assert.False(wheel.activeSelf);
			Assert.Equal(MoveChar.ESTATE_MODE.MOVE, player.GetState());
			Assert.Equal(0, ItemManager.Instance.GetItemCount("I_1"));
			Assert.False(QuestManager.Instance.IsClearQuest("Q_4"));

			host.Run("E");
			PressUntilWheelCloses(host);
			Assert.Contains("\"You got Coin.\"", host.Screen());
			Assert.Equal(5, ItemManager.Instance.GetItemCount("I_1"));

			host.Run("wait 0.3", "E", "wait 0.3");
			Assert.True(QuestManager.Instance.IsClearQuest("Q_4"));
			Assert.False(lockerZone.activeSelf, "the locker zone hides once Q_4 is clear (AE_1)");
			Assert.Equal(MoveChar.ESTATE_MODE.MOVE, player.GetState());
		}
	}

	// Quest control, light switch, dirty needle, first-aid kit, speaker (BGM) and shelter (monster ban) zones in a row.
	[Fact]
	public void ZonesInARow()
	{
		using (GameHost host = new GameHost("game"))
		{
			GameObject lampOn = Find("Map/Ward/Tiles/Ward_Lamp/LampOn");
			GameObject lampOff = Find("Map/Ward/Tiles/Ward_Lamp/LampOff");
			host.Run("wait 0.2");
			Assert.True(QuestManager.Instance.IsClearQuest("Q_1"));
			Assert.False(QuestManager.Instance.IsClearQuest("Q_2"));
			Assert.True(lampOn.activeSelf);
			Assert.False(lampOff.activeSelf);

			host.Run("hold A 8", "E", "wait 0.2");
			Assert.False(lampOn.activeSelf);
			Assert.True(lampOff.activeSelf);

			host.Run("hold A 3.2");
			Assert.Contains(Debuff.E_Debuff.Blighted, StatusManager.Instance.GetPlayerDebuffEnumList());

			StatusManager.Instance.AddPlayerLife(-2);
			int life = StatusManager.Instance.GetPlayerCurLife();
			host.Run("hold A 1.6");
			Assert.Equal(life + 1, StatusManager.Instance.GetPlayerCurLife());

			// back through START (the quest-control zone's next quest), then down to the Basement
			host.Run("hold LeftShift D 7.2");
			Assert.True(QuestManager.Instance.IsClearQuest("Q_2"));
			host.Run("E", "wait 1.2", "hold D 1.6", "E", "wait 1.2");
			Assert.False(host.Logged("BGM1"));
			host.Run("hold A 1.6");
			Assert.True(host.Logged("BGM1"));

			MapManager ward = Find("Map/Ward").GetComponent<MapManager>();
			Assert.False(ward.IsMonsterAccessBanCheck());
			host.Run("hold A 1.6");
			Assert.True(ward.IsMonsterAccessBanCheck());
		}
	}

	// The monster patrols, spots a walking player (find sound), loses him in a cabinet (scout), chases and
	// attacks him (hearts drop), and follows him up the stairs into the Corridor.
	[Fact]
	public void Monster()
	{
		using (GameHost host = new GameHost("game"))
		{
			MoveChar player = MoveChar.FindPlayer();
			MonControl monster = Find("Monster").GetComponent<MonControl>();
			host.Run("wait 0.2", "hold D 1.6", "E", "wait 1.2", "hold D 1.6", "E", "wait 1.2");
			Assert.Equal(MonControl.EMonsterMode.eMonPatrol, monster.GetCurrentMode());
			Assert.True(monster.transform.position.x < 230f, "it walks from its first point toward the second");
			Assert.False(host.Logged("MONSTER_APPEAR1"));

			host.Run("hold D 4.8");
			Assert.True(host.Logged("MONSTER_APPEAR1"));
			Assert.Equal(MonControl.EMonsterMode.eMonFind, monster.GetCurrentMode());

			// hide in the cabinet (x 120): the chase turns into a scout
			host.Run("E");
			HashSet<MonControl.EMonsterMode> modes = WatchMonster(host, monster, 3.5f);
			Assert.True(player.IsHide());
			Assert.Contains(MonControl.EMonsterMode.eMonScout, modes);
			Assert.Equal(5, StatusManager.Instance.GetPlayerCurLife());

			// out again, walk toward it: spotted, chased and hit
			host.Run("E", "wait 0.6", "hold A 0.8", "wait 2");
			Assert.Equal(MonControl.EMonsterMode.eMonAttack, monster.GetCurrentMode());
			Assert.True(StatusManager.Instance.GetPlayerCurLife() < 5);

			// run to the stairs (x 0) and up: it follows into the Corridor
			host.Run(string.Format(CultureInfo.InvariantCulture, "hold LeftShift A {0:0.00}", player.transform.position.x / 50f), "E", "wait 1.2");
			Assert.Equal("Corridor", player.GetComponentInChildren<MapCheckManager>().currentMapName);
			Assert.Equal("Basement", monster.GetCurrentMapName());
			Assert.Equal(MonControl.EMonsterMode.eMonChase, monster.GetCurrentMode());
			host.Run("wait 2.5", "hold A 1");
			Assert.Equal("Corridor", monster.GetCurrentMapName());
		}
	}

	// E in the cabinet hides the player (Hidden debuff, HIDE state); the monster walks past; E again leaves.
	[Fact]
	public void Hide()
	{
		using (GameHost host = new GameHost("game"))
		{
			MoveChar player = MoveChar.FindPlayer();
			MonControl monster = Find("Monster").GetComponent<MonControl>();
			host.Run("wait 0.2", "hold D 1.6", "E", "wait 1.2", "hold D 1.6", "E", "wait 1.2", "hold LeftShift D 2.4", "E", "wait 0.6");
			Assert.Equal(MoveChar.ESTATE_MODE.HIDE, player.GetState());
			Assert.Contains(Debuff.E_Debuff.Hidden, StatusManager.Instance.GetPlayerDebuffEnumList());
			Assert.True(monster.transform.position.x > 130f);

			HashSet<MonControl.EMonsterMode> modes = WatchMonster(host, monster, 5.5f);
			Assert.True(monster.transform.position.x < 110f, "the monster has passed the cabinet");
			Assert.DoesNotContain(MonControl.EMonsterMode.eMonFind, modes);
			Assert.DoesNotContain(MonControl.EMonsterMode.eMonChase, modes);
			Assert.Equal(5, StatusManager.Instance.GetPlayerCurLife());

			host.Run("E", "wait 0.6");
			Assert.Equal(MoveChar.ESTATE_MODE.MOVE, player.GetState());
			Assert.False(player.IsHide());
		}
	}

	// Walking into the nurse's zone spawns her from her prefab (Q_30); she walks to her target, then Q_31
	// clears and she, her route and the zone are removed.
	[Fact]
	public void ScriptedNpcWalk()
	{
		using (GameHost host = new GameHost("game"))
		{
			GameObject walkZone = Find("Map/Corridor/Tiles/Corridor_NurseWalk/NurseWalkZone");
			host.Run("wait 0.2", "hold D 1.6", "E", "wait 1.2", "hold A 6.4");
			GameObject cutScene = Find("UIRoot/CutSceneUi");
			for (int i = 0; i < 20 && (QuestManager.Instance.IsClearQuest("Q_25") == false || cutScene.activeInHierarchy); ++i)
			{
				host.Run("E", "wait 0.5");
			}
			Assert.False(QuestManager.Instance.IsClearQuest("Q_30"));

			host.Run("hold A 1.6", "wait 0.1");
			MonControl nurse = Object.FindObjectsOfType<MonControl>().Single(monControl => monControl.IsNPC);
			Assert.Equal("Npc", nurse.gameObject.name);
			Assert.NotNull(nurse.GetComponentInParent<MonSpawn>());
			Assert.Equal(-260f, nurse.transform.position.x, 0);
			Assert.True(QuestManager.Instance.IsClearQuest("Q_30"));
			Assert.False(QuestManager.Instance.IsClearQuest("Q_31"));

			host.Run("wait 4.5");
			Assert.InRange(nurse.transform.position.x, -345f, -300f);

			host.Run("wait 4");
			Assert.True(QuestManager.Instance.IsClearQuest("Q_31"));
			Assert.DoesNotContain(Object.FindObjectsOfType<MonControl>(), monControl => monControl.IsNPC);
			Assert.Equal(0, Find("Map/NpcWayGroup").transform.childCount);
			Assert.False(walkZone.activeSelf);
		}
	}

	// The EditModeManager's debug button turns the player's ViewFlash tilt on and off.
	[Fact]
	public void ViewTiltDebugButton()
	{
		using (GameHost host = new GameHost("game"))
		{
			GameObject viewFlash = Find("Player/ViewGroup/ViewFlash");
			host.Run("wait 0.2");
			Assert.False(viewFlash.activeSelf);
			host.Run("gui ViewTiltOn");
			Assert.True(viewFlash.activeSelf);
			host.Run("gui ViewTiltOff");
			Assert.False(viewFlash.activeSelf);
		}
	}

	/// <summary>An object by its full path, active or not.</summary>
	private static GameObject Find(string path)
	{
		int slash = path.IndexOf('/');
		GameObject root = EngineLoop.Objects.First(go => go.transform.parent == null && go.name == (slash < 0 ? path : path.Substring(0, slash)));
		return slash < 0 ? root : root.transform.Find(path.Substring(slash + 1)).gameObject;
	}

	/// <summary>Presses E (one press every two frames) until the search/lock wheel closes.</summary>
	private static void PressUntilWheelCloses(GameHost host)
	{
		GameObject wheel = Find("UIRoot/ActiveWheel/Wheel");
		for (int i = 0; i < 80 && wheel.activeSelf; ++i)
		{
			host.Run("E");
		}
		Assert.False(wheel.activeSelf);
	}

	/// <summary>The monster's modes seen every 0.1 s for that long.</summary>
	private static HashSet<MonControl.EMonsterMode> WatchMonster(GameHost host, MonControl monster, float seconds)
	{
		HashSet<MonControl.EMonsterMode> modes = new HashSet<MonControl.EMonsterMode>();
		for (float time = 0f; time < seconds; time += 0.1f)
		{
			host.Run("wait 0.1");
			modes.Add(monster.GetCurrentMode());
		}
		return modes;
	}
}
