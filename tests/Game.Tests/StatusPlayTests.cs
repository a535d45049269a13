// Life, debuffs and game over, and the cutscene, played from the example's game scene.
using UnityEngine;
using Xunit;

public class StatusPlayTests
{
	private const string CutScenePath = "UIRoot/CutSceneUi/";

	// The needle poisons (green heart, icon, tint, a tick); life 0 opens the game over window about 1.2 s later, E returns to the title.
	[Fact]
	public void LifeDebuffsGameOver()
	{
		using (GameHost host = new GameHost("game"))
		{
			// Run to the dirty needle (Ward x -280).
			host.Run("hold LeftShift A 5.6");
			string screen = host.Screen();
			Assert.Contains(Debuff.E_Debuff.Blighted, StatusManager.Instance.GetPlayerDebuffEnumList());
			Assert.Contains("hearts: 5 [HP3", screen);
			Assert.Contains("sprite UIRoot/MainGameUI/LeftTop/Debuffs/DebuffIcon(Clone)/Icon: Blighted", screen);
			Assert.Contains("sprite UIRoot/PoisonEffect: poison_screen", screen);

			// A hit shows its marks from the first step; a second bleed tint restarts the first one's hold.
			MoveChar.FindPlayer().GetComponentInChildren<DamagedEffectParts>().StartDamagedEffect();
			host.Run("wait 0.01");
			Assert.Contains("/HitMark_", host.Screen());
			UiManager.Instance.OnDebuffEffectFullScreen(Debuff.E_Debuff.Bleeding);
			host.Run("wait 0.8");
			UiManager.Instance.OnDebuffEffectFullScreen(Debuff.E_Debuff.Bleeding);
			host.Run("wait 0.8");
			Assert.Contains("sprite UIRoot/BleedEffect: bleed_screen", host.Screen());

			// The blight takes a heart after 6 s.
			host.Run("wait 6");
			Assert.Equal(4, StatusManager.Instance.GetPlayerCurLife());
			host.Run("wait 0.4");
			Assert.Contains("hearts: 4 [HP3", host.Screen());

			// Life 0: dead at once, the game over window about 1.2 s later.
			StatusManager.Instance.AddPlayerLife(-9);
			Assert.Equal(0, StatusManager.Instance.GetPlayerCurLife());
			host.Run("wait 1");
			Assert.Contains("anim=dead", host.Screen());
			Assert.False(UiManager.Instance.IsGameOverUiOn());
			host.Run("wait 0.3");
			Assert.True(UiManager.Instance.IsGameOverUiOn());
			Assert.NotNull(GameObject.Find("UIRoot/EtcUI/GameOverUI"));
			// Losing the focus keeps the game over window.
			UiManager.Instance.ApplicationPausePopup();
			Assert.True(UiManager.Instance.IsGameOverUiOn());

			// The window takes keys after a second.
			host.Run("wait 1", "E", "wait 0.5");
			Assert.Equal(SceneManagerComa.E_SCENE_LEVEL.TITLE, SceneManagerComa.Instance.GetCurrentLevel());
		}
	}

	// Slides with name and text, E advances, each row clears its quest and achievement, then the level move (game clear); X skips after one clear.
	[Fact]
	public void Cutscene()
	{
		using (GameHost host = new GameHost("game"))
		{
			// Ward door, the Corridor's stairs down, then the way out of the Basement (x -200).
			host.Run("hold D 1.6", "E", "wait 1.2", "hold D 1.6", "E", "wait 1.2", "hold LeftShift A 4", "wait 2");
			string screen = host.Screen();
			Assert.Contains("texture " + CutScenePath + "Picture: CutScene_1", screen);
			Assert.Contains("label " + CutScenePath + "NameLabel: \"Nurse\"", screen);
			Assert.Contains("label " + CutScenePath + "TextLabel: \"You're awake... thank God. Don't make a sound.\"", screen);
			Assert.DoesNotContain("SkipBtn", screen);
			Assert.True(QuestManager.Instance.IsClearQuest("Q_20"));
			Assert.True(AchievementManager.Instance.IsClear("AC_1"));
			Assert.False(QuestManager.Instance.IsClearQuest("Q_15"));

			host.Run("E", "wait 2");
			screen = host.Screen();
			Assert.Contains("texture " + CutScenePath + "Picture: CutScene_2", screen);
			Assert.Contains("label " + CutScenePath + "TextLabel: \"Take this map.", screen);
			Assert.True(QuestManager.Instance.IsClearQuest("Q_15"));

			host.Run("E", "wait 2");
			screen = host.Screen();
			Assert.Contains("label " + CutScenePath + "NameLabel: \"Javier\"", screen);
			Assert.True(QuestManager.Instance.IsClearQuest("Q_25"));
			Assert.True(AchievementManager.Instance.IsClear("AC_2"));

			// The last E ends the chain: the zone's level move to the title counts a game clear.
			host.Run("E", "wait 1.5");
			Assert.Equal(SceneManagerComa.E_SCENE_LEVEL.TITLE, SceneManagerComa.Instance.GetCurrentLevel());
			Assert.Equal(1, ApplicationManager.gameClearCount);

			// A new launch: the nurse's cutscene (Corridor x -160) shows the skip button, X ends the chain.
			host.Restart("game");
			host.Run("hold D 1.6", "E", "wait 1.2", "hold LeftShift A 3.2", "wait 1");
			Assert.Contains("sprite " + CutScenePath + "SkipBtn: BtnSkip", host.Screen());
			// Running into it ended the run: the stamina refills while the slides show.
			Assert.False(MoveChar.FindPlayer().IsRun());
			int stamina = StatusManager.Instance.GetPlayerCurStamina();
			host.Run("wait 1");
			Assert.True(StatusManager.Instance.GetPlayerCurStamina() > stamina);
			Assert.False(QuestManager.Instance.IsClearQuest("Q_25"));
			host.Run("X", "wait 0.5");
			Assert.DoesNotContain(CutScenePath, host.Screen());
			Assert.True(QuestManager.Instance.IsClearQuest("Q_15"));
			Assert.True(QuestManager.Instance.IsClearQuest("Q_25"));
			// Its zone (AE_3, off once Q_25 is clear) is gone.
			Assert.Null(GameObject.Find("NurseCutSceneZone"));
		}
	}
}
