// Rules under the title and the labels: DBRoader's text lookup, LocalizationManager's language list, ArrowSelecter's control lock.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TextRulesTests
{
	// DBRoader.GetText: "N_" ids read NormalText, "Q_S_" QuestText, others SystemText, in the chosen language; unknown ids and empty tables give "rowId : <id>".
	[Fact]
	public void DBRoader_TextTableByIdAndLanguage()
	{
		using (GameHost host = new GameHost("title"))
		{
			DBRoader dbRoader = DBRoader.Instance;

			ApplicationManager.forceLanguege = ApplicationManager.E_Languege.English;
			Assert.Equal("Buy this item?", dbRoader.GetText("N_15"));
			Assert.Equal("Wake up in the ward.", dbRoader.GetText("Q_S_1"));
			Assert.Equal("New Game", dbRoader.GetText("S_UI_1"));
			Assert.Equal("rowId : N_99", dbRoader.GetText("N_99"));
			Assert.Equal("rowId : Q_S_99", dbRoader.GetText("Q_S_99"));
			Assert.Equal("rowId : S_UI_99", dbRoader.GetText("S_UI_99"));
			Assert.Equal("Error: not found system textId:", dbRoader.GetText(string.Empty));

			ApplicationManager.forceLanguege = ApplicationManager.E_Languege.Korean;
			Assert.Equal("이 물건을 구입하시겠습니까?", dbRoader.GetText("N_15"));
			Assert.Equal("병동에서 깨어나기.", dbRoader.GetText("Q_S_1"));
			Assert.Equal("새 게임", dbRoader.GetText("S_UI_1"));

			// French is in the enum but its tables have no rows.
			ApplicationManager.forceLanguege = ApplicationManager.E_Languege.French;
			Assert.Equal("rowId : N_15", dbRoader.GetText("N_15"));
			Assert.Equal("rowId : Q_S_1", dbRoader.GetText("Q_S_1"));
			Assert.Equal("rowId : S_UI_1", dbRoader.GetText("S_UI_1"));
			ApplicationManager.forceLanguege = ApplicationManager.E_Languege.English;
		}
	}

	// DBRoader.GetCharName: the speaker's name in the chosen language; an empty or unknown id gives an empty name (the dialogue box goes on).
	[Fact]
	public void DBRoader_CharacterName()
	{
		using (GameHost host = new GameHost("title"))
		{
			DBRoader dbRoader = DBRoader.Instance;

			ApplicationManager.forceLanguege = ApplicationManager.E_Languege.Korean;
			Assert.Equal("간호사", dbRoader.GetCharName("C_2"));
			ApplicationManager.forceLanguege = ApplicationManager.E_Languege.English;
			Assert.Equal("Nurse", dbRoader.GetCharName("C_2"));
			Assert.Equal(string.Empty, dbRoader.GetCharName(string.Empty));
			Assert.Equal(string.Empty, dbRoader.GetCharName("C_99"));
		}
	}

	// LocalizationManager: only active languages are offered, in enum order, named by SystemText; picker position <-> language both ways.
	[Fact]
	public void LocalizationManager_ActiveLanguages()
	{
		using (GameHost host = new GameHost("title"))
		{
			LocalizationManager localization = LocalizationManager.Instance;
			Assert.Equal(new string[] { "English", "한국어" }, localization.GetTextArray());
			Assert.Equal(ApplicationManager.E_Languege.Korean, localization.GetActiveLanguegeEnumValue(1));
			Assert.Equal(1, localization.GetActiveLanguegeValueFromLoadData((int)ApplicationManager.E_Languege.Korean));

			// Another build's list: French, Japan and Spain only (English first in the enum, not active).
			List<LocalizationData> dataList = Resources.Load<LocalizationDB>("DB/LocalizationDB").GetLocalDataList();
			foreach (LocalizationData data in dataList)
			{
				data.isActive = data.eLanguage == ApplicationManager.E_Languege.French
					|| data.eLanguage == ApplicationManager.E_Languege.Japan
					|| data.eLanguage == ApplicationManager.E_Languege.Spain;
			}
			Assert.Equal(new string[] { "Français", "日本語", "Español" }, localization.GetTextArray());
			Assert.Equal(ApplicationManager.E_Languege.Spain, localization.GetActiveLanguegeEnumValue(2));
			Assert.Equal(ApplicationManager.E_Languege.English, localization.GetActiveLanguegeEnumValue(3));
			Assert.Equal(2, localization.GetActiveLanguegeValueFromLoadData((int)ApplicationManager.E_Languege.Spain));
			Assert.Equal(0, localization.GetActiveLanguegeValueFromLoadData((int)ApplicationManager.E_Languege.English));

			// A list that stops after Japan: Turkey and Spain, past its end, are offered by their enum names.
			dataList.RemoveRange(7, dataList.Count - 7);
			Assert.Equal(new string[] { "Français", "日本語", "Turkey", "Spain" }, localization.GetTextArray());
			Assert.Equal(ApplicationManager.E_Languege.Spain, localization.GetActiveLanguegeEnumValue(3));
			Assert.Equal(3, localization.GetActiveLanguegeValueFromLoadData((int)ApplicationManager.E_Languege.Spain));
		}
	}

	// ArrowSelecter: mouse clicks wait until the menu has shown 0.5 s; menu keys are ignored while a window is open; a later title skips the splash.
	[Fact]
	public void ArrowSelecter_ControlLock()
	{
		using (GameHost host = new GameHost("title"))
		{
			host.Run("wait 7", "E", "wait 0.1", "click LoadButton", "wait 0.1");
			Assert.DoesNotContain("LoadUi", host.Screen());

			// Album open: S W W E would reach Load and open it if the menu still listened.
			host.Run("wait 0.4", "S", "S", "E", "wait 0.3", "S", "W", "W", "E", "wait 0.3");
			string screen = host.Screen();
			Assert.Contains("AlbumUI/EmptyText", screen);
			Assert.DoesNotContain("LoadUi", screen);
			host.Run("Q", "wait 0.3");
			Assert.NotNull(GameObject.Find("MainPage/Arrows/AlbumArrow"));
			host.Run("S");
			Assert.NotNull(GameObject.Find("MainPage/Arrows/OptionArrow"));

			// New game, then back to the title (as the game over does): the menu at once, New highlighted, keys working.
			host.Run("DownArrow", "DownArrow", "E", "wait 0.5");
			SceneManagerComa.Instance.SceneMove(0f, true, true, SceneManagerComa.E_SCENE_LEVEL.TITLE, SceneManagerComa.E_TARGET_POSITION.NONE, 0f);
			host.Run("wait 0.2");
			Assert.Null(GameObject.Find("Title/SiPage"));
			Assert.NotNull(GameObject.Find("MainPage/Arrows/NewArrow"));
			host.Run("S");
			Assert.NotNull(GameObject.Find("MainPage/Arrows/LoadArrow"));
		}
	}
}
