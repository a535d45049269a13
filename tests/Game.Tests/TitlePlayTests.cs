// The title menu, its option, album and load windows, and the language of the labels.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class TitlePlayTests
{
	private static readonly string[] menuNames = new string[] { "New", "Load", "Album", "Option", "Exit" };

	// The menu entries whose arrow is shown and whose button is white (the highlight), e.g. "Album".
	private static string Highlighted()
	{
		List<string> shown = new List<string>();
		foreach (string name in menuNames)
		{
			bool isArrow = GameObject.Find("MainPage/Arrows/" + name + "Arrow") != null;
			bool isWhite = GameObject.Find("MainPage/Buttons/" + name + "Button").GetComponent<UISprite>().color == Color.white;
			if (isArrow || isWhite)
			{
				shown.Add(name + (isArrow ? string.Empty : " without arrow") + (isWhite ? string.Empty : " gray"));
			}
		}
		return string.Join(", ", shown);
	}

	private static string LabelText(string path)
	{
		return GameObject.Find(path).GetComponent<UILabel>().text;
	}

	private static float LabelSize(string path)
	{
		return GameObject.Find(path).transform.localScale.x;
	}

	// Splash, enter page, menu with version; W/S and arrows move with wrap; E on New starts the level; a click selects its button (Exit quits).
	[Fact]
	public void TitleMenu()
	{
		using (GameHost host = new GameHost("title"))
		{
			host.Run("wait 1");
			Assert.Contains("sprite UIRoot/Title/SiPage/Logo", host.Screen());
			host.Run("wait 6");
			Assert.Contains("EnterPage/PressLabel: \"Press E to start\"", host.Screen());

			host.Run("E", "wait 0.6");
			Assert.Contains("MainPage/VersionLabel: \"Ver 1.0.0\"", host.Screen());
			Assert.Equal("New", Highlighted());

			host.Run("S", "S");
			Assert.Equal("Album", Highlighted());
			host.Run("W", "W", "W");
			Assert.Equal("Exit", Highlighted());
			host.Run("DownArrow");
			Assert.Equal("New", Highlighted());

			host.Run("E", "wait 0.5");
			Assert.Equal(SceneManagerComa.E_SCENE_LEVEL.HOSPITAL, SceneManagerComa.Instance.GetCurrentLevel());
			Assert.Equal(0f, MoveChar.FindPlayer().transform.position.x);

			// A new launch: a click selects its own button, whatever the keys lit (S lights Exit before the second
			// click on Option); a click on Exit ends the program.
			host.Restart("title");
			host.Run("wait 7", "E", "wait 0.6", "click OptionButton", "wait 0.5", "Q", "wait 0.5", "S", "click OptionButton");
			Assert.False(host.Logged("eExitArrow ArrowSelect"));
			Assert.Contains("OptionUI/Title", host.Screen());
			host.Run("Q", "wait 0.5");
			Assert.False(HostCommands.Run("click ExitButton", TextWriter.Null));
			Assert.True(host.Logged("eExitArrow ArrowSelect"));
		}
	}

	// The option window's language and volume rows; a click on a value (once its row is selected), Left/Right
	// and a handle drag change it; the language relabels; Q closes; kept across a launch.
	[Fact]
	public void Options()
	{
		using (GameHost host = new GameHost("title"))
		{
			host.Run("wait 7", "E", "wait 0.6", "S", "S", "S", "E", "wait 0.3");
			string screen = host.Screen();
			Assert.Contains("OptionUI/Rows/Languege/Title: \"Language\"", screen);
			Assert.Contains("OptionUI/Rows/Languege/Bar/SelectText: \"English\"", screen);
			Assert.Contains("OptionUI/Rows/Bgm/Title: \"Music\"", screen);
			Assert.Contains("OptionUI/Rows/Fx/Title: \"Sound Effects\"", screen);
			Assert.Contains("SelectArrow: Arrow (at UIRoot/EtcUI/OptionUI/Rows/Languege/Title)", screen);
			Assert.Null(GameObject.Find("MainPage/Buttons"));
			Assert.Null(GameObject.Find("MainPage/Arrows"));

			// With the music row selected, the first click on the language value only selects its row; the next one
			// changes it.
			host.Run("S", "click UIRoot/EtcUI/OptionUI/Rows/Languege/Bar/SelectText", "wait 0.3");
			Assert.Contains("SelectArrow: Arrow (at UIRoot/EtcUI/OptionUI/Rows/Languege/Title)", host.Screen());
			Assert.Equal(ApplicationManager.E_Languege.English, ApplicationManager.forceLanguege);
			host.Run("click UIRoot/EtcUI/OptionUI/Rows/Languege/Bar/SelectText", "wait 0.3");
			Assert.Equal(ApplicationManager.E_Languege.Korean, ApplicationManager.forceLanguege);
			screen = host.Screen();
			Assert.Contains("OptionUI/Rows/Languege/Bar/SelectText: \"한국어\"", screen);
			Assert.Contains("OptionUI/Rows/Bgm/Title: \"배경음\"", screen);

			// Down to the music row (a held S moves one row): Left lowers its bar (0.01 a frame) and leaves the language alone.
			host.Run("hold S 0.5", "hold A 0.5");
			Assert.Contains("SelectArrow: Arrow (at UIRoot/EtcUI/OptionUI/Rows/Bgm/Title)", host.Screen());
			float musicVolume = AudioManager.Instance.GetVolume(AudioManager.E_SoundType.BGM);
			Assert.InRange(musicVolume, 0.6f, 0.8f);
			Assert.Equal(1f, AudioManager.Instance.GetVolume(AudioManager.E_SoundType.FX));
			Assert.Equal(ApplicationManager.E_Languege.Korean, ApplicationManager.forceLanguege);

			// Dragging the music handle: fill and volume follow its offset over the 240-unit bar.
			UISprite fill = GameObject.Find("Bgm/Bar/SelectBar/Fill").GetComponent<UISprite>();
			host.Run("drag Bgm/Bar/SelectBar/Handle -60 0 0.5");
			Assert.Equal(musicVolume - 0.25f, fill.fillAmount, 3);
			host.Run("drag Bgm/Bar/SelectBar/Handle 30 0 0.5");
			Assert.Equal(musicVolume - 0.125f, fill.fillAmount, 3);
			host.Run("drag Bgm/Bar/SelectBar/Handle 300 0 0.5");
			Assert.Equal(1f, fill.GetComponentInParent<OptionBar>().GetSelectBarFillValue());
			host.Run("drag Bgm/Bar/SelectBar/Handle -210 0 0.5");
			Assert.Equal(0.125f, fill.fillAmount, 3);
			musicVolume = AudioManager.Instance.GetVolume(AudioManager.E_SoundType.BGM);
			Assert.Equal(fill.fillAmount, musicVolume);

			host.Run("Q", "wait 0.3");
			Assert.DoesNotContain("OptionUI", host.Screen());
			Assert.Equal("Option", Highlighted());

			host.Restart("title");
			Assert.Equal(ApplicationManager.E_Languege.Korean, ApplicationManager.forceLanguege);
			Assert.Equal(musicVolume, AudioManager.Instance.GetVolume(AudioManager.E_SoundType.BGM));
		}
	}

	// The album lists only the pictures whose achievement is cleared; Left/Right browse; Q returns to the menu.
	[Fact]
	public void Album()
	{
		using (GameHost host = new GameHost("title"))
		{
			host.Run("wait 7", "E", "wait 0.6", "S", "S", "E", "wait 0.3");
			string screen = host.Screen();
			Assert.Contains("AlbumUI/EmptyText: \"No pictures yet\"", screen);
			Assert.DoesNotContain("AlbumUI/Picture", screen);
			host.Run("Q", "wait 0.3");

			// The cutscene's last slide clears AC_2 (the cutscene test plays it; 15 s of game time, so here the manager directly).
			AchievementManager.Instance.AddClear("AC_2");
			host.Run("E", "wait 0.3", "D", "wait 0.3");
			screen = host.Screen();
			Assert.Contains("AlbumUI/Picture: Album_2", screen);
			Assert.Contains("AlbumUI/TitleLabel: \"Left Alone\"", screen);
			Assert.DoesNotContain("AlbumUI/RightArrow", screen);
			Assert.DoesNotContain("AlbumUI/LeftArrow", screen);
			host.Run("Q", "wait 0.3");

			AchievementManager.Instance.AddClear("AC_1");
			host.Run("E", "wait 0.3");
			screen = host.Screen();
			Assert.Contains("AlbumUI/Picture: Album_1", screen);
			Assert.Contains("AlbumUI/TitleLabel: \"The Nurse\"", screen);
			Assert.Contains("AlbumUI/RightArrow", screen);
			Assert.DoesNotContain("AlbumUI/LeftArrow", screen);

			host.Run("D", "wait 0.3");
			screen = host.Screen();
			Assert.Contains("AlbumUI/Picture: Album_2", screen);
			Assert.Contains("AlbumUI/LeftArrow", screen);
			Assert.DoesNotContain("AlbumUI/RightArrow", screen);
			host.Run("A", "wait 0.3");
			Assert.Contains("AlbumUI/Picture: Album_1", host.Screen());

			host.Run("Q", "wait 0.3");
			Assert.DoesNotContain("AlbumUI", host.Screen());
			Assert.Equal("Album", Highlighted());
		}
	}

	// A save made in one launch shows in the next launch's load window (date, title; empty slots empty) and E loads it back.
	[Fact]
	public void LoadSavedGame()
	{
		using (GameHost host = new GameHost("game"))
		{
			// To the bed (save point), with a quest, coins and two hearts less, saved on slot 1.
			host.Run("wait 0.2", "hold A 6.4");
			QuestManager.Instance.ClearQuest("Q_4");
			ItemManager.Instance.AddItem("I_1", 5);
			StatusManager.Instance.AddPlayerLife(-2);
			host.Run("E", "wait 0.3", "E", "wait 0.5", "Q", "wait 0.3");

			host.Restart("title");
			host.Run("wait 7", "E", "wait 0.6", "S", "E", "wait 0.3");
			Assert.Equal("Ward" + Environment.NewLine + "Bed 301", LabelText("LoadUi/Slots/Slot1/Data/TitleLabel"));
			Assert.Matches(new Regex(@"^\d{1,2}\.\d{1,2}\.\d{4} \d\d:\d\d:\d\d$"), LabelText("LoadUi/Slots/Slot1/Data/DateLabel"));
			Assert.Null(GameObject.Find("LoadUi/Slots/Slot1/Empty"));
			foreach (string slot in new string[] { "Slot2", "Slot3", "Slot4" })
			{
				Assert.Equal("Empty", LabelText("LoadUi/Slots/" + slot + "/Empty/EmptyLabel"));
				Assert.Null(GameObject.Find("LoadUi/Slots/" + slot + "/Data"));
			}

			// D selects slot 2 (scaled up); E on an empty slot does nothing; back on slot 1, E loads it.
			host.Run("D");
			Assert.Contains("LoadUi/Slots/Slot2/Frame: SaveSlot (scale 1.05)", host.Screen());
			host.Run("E", "wait 0.3");
			Assert.Equal(SceneManagerComa.E_SCENE_LEVEL.TITLE, SceneManagerComa.Instance.GetCurrentLevel());
			host.Run("A", "E", "wait 0.5");
			Assert.Equal(SceneManagerComa.E_SCENE_LEVEL.HOSPITAL, SceneManagerComa.Instance.GetCurrentLevel());
			Assert.Equal(-160.0, MoveChar.FindPlayer().transform.position.x, 1);
			Assert.True(QuestManager.Instance.IsClearQuest("Q_4"));
			Assert.Equal(5, ItemManager.Instance.GetItemCount("I_1"));
			Assert.Equal(3, StatusManager.Instance.GetPlayerCurLife());
		}
	}

	// LocalizationLabels take the chosen language's text and size: the title menu, the game scene's HUD, a window prefab.
	[Fact]
	public void LanguageOfLabels()
	{
		using (GameHost host = new GameHost("title"))
		{
			string newGameLabel = "MainPage/Buttons/NewButton/Label";
			host.Run("wait 7", "E", "wait 0.6");
			Assert.Equal("New Game", LabelText(newGameLabel));
			Assert.Equal(30f, LabelSize(newGameLabel));

			// Option: Korean; the menu labels come back in Korean at their Korean size.
			host.Run("S", "S", "S", "E", "wait 0.3", "D", "wait 0.3", "Q", "wait 0.3");
			Assert.Equal("새 게임", LabelText(newGameLabel));
			Assert.Equal(26f, LabelSize(newGameLabel));
			Assert.Equal("종료", LabelText("MainPage/Buttons/ExitButton/Label"));

			// New game (Option -> Exit -> New): the HUD labels of the scene, then the pause window's labels.
			host.Run("S", "S", "E", "wait 0.5");
			string bagLabel = "UIRoot/MainGameUI/MiddleBottom/BagButton/Label";
			Assert.Equal("가방", LabelText(bagLabel));
			Assert.Equal(18f, LabelSize(bagLabel));
			host.Run("Escape", "wait 0.3");
			Assert.Equal("일시 정지", LabelText("PauseUi/Title"));
			Assert.Equal("E 또는 Q를 눌러 계속", LabelText("PauseUi/Help"));
		}
	}
}
