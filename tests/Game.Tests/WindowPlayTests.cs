// The talk box and the windows, played with keys and clicks in the example's game scene.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class WindowPlayTests
{
	// Colour of a HUD button whose quest is not cleared (MainGameUIButtonHandler).
	private static readonly Color lockedColor = new Color(36 / 255.0f, 36 / 255.0f, 36 / 255.0f);

	private static MoveChar.ESTATE_MODE PlayerState()
	{
		return MoveChar.FindPlayer().GetState();
	}

	private static Color SpriteColor(string path)
	{
		return GameObject.Find(path).GetComponent<UISprite>().color;
	}

	// The talk zone's box shows speaker and lines, E advances, Down picks the second choice, Q cancels (not on a choice).
	[Fact]
	public void Talk()
	{
		using (GameHost host = new GameHost("game"))
		{
			host.Run("wait 0.2", "hold A 1.6", "E", "wait 1.5");
			string screen = host.Screen();
			Assert.Contains("DialogueUi/NameLabel: \"Old Patient\"", screen);
			Assert.Contains("DialogueUi/Text1Label: \"Oh, you're finally awake.\"", screen);
			Assert.Contains("DialogueUi/Text2Label: \"You slept for twelve days, you know.\"", screen);
			Assert.Equal(MoveChar.ESTATE_MODE.DIALOGUE, PlayerState());

			host.Run("Q", "wait 0.3");
			Assert.DoesNotContain("DialogueUi/", host.Screen());
			Assert.Equal(MoveChar.ESTATE_MODE.MOVE, PlayerState());

			host.Run("E", "wait 1.5", "E", "wait 0.3");
			screen = host.Screen();
			Assert.Contains("DialogueUi/Text1Label: \"What happened here?\"", screen);
			Assert.Contains("SelectArrow: Arrow (at UIRoot/DialogueUi/Text1Label)", screen);
			// The choice line cannot be cancelled.
			host.Run("Q", "wait 0.2");
			Assert.Contains("DialogueUi/Text1Label: \"What happened here?\"", host.Screen());

			host.Run("DownArrow", "wait 0.2", "E", "wait 1.5");
			Assert.Contains("DialogueUi/Text1Label: \"Gone. Those who could run, ran.\"", host.Screen());
			host.Run("Q", "wait 0.3");

			// A message opened when another closes stays open.
			DialogueManager.Instance.ShowMessage("First", null, () => DialogueManager.Instance.ShowMessage("Second", null, null));
			host.Run("wait 0.3", "E", "wait 0.3");
			Assert.Contains("\"Second\"", host.Screen());

			// A speed tag reads the same on a system whose decimal separator is a comma.
			CultureInfo culture = CultureInfo.CurrentCulture;
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			UILabel label = new GameObject("TypedLabel").AddComponent<UILabel>();
			label.text = "[s0.05]ab";
			DialogueManager.Instance.ShowAniTextProcess(label);
			host.Run("wait 0.3");
			CultureInfo.CurrentCulture = culture;
			Assert.Equal("ab", label.text);
		}
	}

	// B opens the bag on the last item got; E uses it, arrows move, R drops, Tab switches pocket, B closes.
	[Fact]
	public void Bag()
	{
		using (GameHost host = new GameHost("game"))
		{
			host.Run("wait 0.2");
			QuestManager.Instance.ClearQuest("Q_4");
			ItemManager.Instance.AddItem("I_1", 2);
			ItemManager.Instance.AddItem("I_3", 1);
			ItemManager.Instance.AddItem("I_2", 1);
			StatusManager.Instance.AddPlayerLife(-2);

			host.Run("B", "wait 0.3");
			string screen = host.Screen();
			Assert.Contains("BagUI/Outer/BagTitle: \"Outer Pocket\"", screen);
			Assert.Contains("BagUI/Outer/ItemGroup/item_0/Icon: I_3", screen);
			Assert.Contains("Cursor: ItemSelect (at UIRoot/EtcUI/BagUI/Outer/ItemGroup/item_1/Icon)", screen);
			Assert.Contains("BagUI/Outer/ItemTitle: \"Bandage\"", screen);
			Assert.Contains("BagUI/Outer/ItemDes1: \"A clean roll of bandage.\"", screen);
			Assert.Contains("BagUI/Outer/ItemDes2: \"Use it to recover one heart.\"", screen);

			host.Run("E", "wait 0.3");
			Assert.Equal(4, StatusManager.Instance.GetPlayerCurLife());
			Assert.Equal(0, ItemManager.Instance.GetItemCount("I_2"));

			host.Run("LeftArrow", "wait 0.2");
			Assert.Contains("BagUI/Outer/ItemTitle: \"Energy Drink\"", host.Screen());
			host.Run("R", "wait 0.3");
			Assert.Equal(0, ItemManager.Instance.GetItemCount("I_3"));
			Assert.DoesNotContain("BagUI/Outer/ItemGroup/item_0/Icon", host.Screen());

			host.Run("Tab", "wait 0.3");
			screen = host.Screen();
			Assert.Contains("BagUI/Inner/BagTitle: \"Inner Pocket\"", screen);
			Assert.Contains("BagUI/Inner/ItemGroup/item_1/Icon: I_1", screen);

			host.Run("B", "wait 0.3");
			Assert.DoesNotContain("BagUI", host.Screen());
			Assert.Equal(MoveChar.ESTATE_MODE.MOVE, PlayerState());
		}
	}

	// Vending machine A: goods and money shown; too few coins, yes/no purchase (paid, item added), full bag (nothing paid).
	[Fact]
	public void VendingMachine()
	{
		using (GameHost host = new GameHost("game"))
		{
			host.Run("wait 0.2");
			ItemManager.Instance.AddItem("I_1", 1);
			ItemManager.Instance.AddItem("I_4", 4);
			host.Run("hold D 1.6", "E", "wait 1.2", "hold A 3.2", "E", "wait 0.3");
			string screen = host.Screen();
			Assert.Contains("VendingMachineUi/ItemGroup/item_0/Icon: I_2", screen);
			Assert.Contains("VendingMachineUi/ItemGroup/item_1/Icon: I_3", screen);
			Assert.Contains("VendingMachineUi/ItemTitle: \"Bandage [ff0101]200￦\"", screen);
			Assert.Contains("VendingMachineUi/CoinLabel: \"100￦\"", screen);

			host.Run("E", "wait 0.3");
			Assert.Contains("DialogueUi/Text1Label: \"You don't have enough coins.\"", host.Screen());
			host.Run("E", "wait 0.3", "D", "wait 0.2", "E", "wait 0.3");
			screen = host.Screen();
			Assert.Contains("DialogueUi/Text1Label: \"Buy this item?\"", screen);
			Assert.Contains("DialogueUi/YesLabel: \"Yes\"", screen);

			host.Run("E", "wait 0.5");
			Assert.Contains("DialogueUi/Text1Label: \"You got the item.\"", host.Screen());
			host.Run("E", "wait 0.3");
			Assert.Equal(0, ItemManager.Instance.GetItemCount("I_1"));
			Assert.Equal(1, ItemManager.Instance.GetItemCount("I_3"));
			Assert.Contains("VendingMachineUi/CoinLabel: \"0￦\"", host.Screen());

			// A full bag is refused even when the coins would pay, and nothing is paid.
			ItemManager.Instance.AddItem("I_1", 1);
			host.Run("E", "wait 0.3");
			Assert.Contains("DialogueUi/Text1Label: \"Your bag is full.\"", host.Screen());
			host.Run("E", "wait 0.3");
			Assert.Equal(1, ItemManager.Instance.GetItemCount("I_1"));
			host.Run("Q", "wait 0.3");
			Assert.DoesNotContain("VendingMachineUi", host.Screen());
			Assert.Equal(MoveChar.ESTATE_MODE.MOVE, PlayerState());
		}
	}

	// N after Q_10: tabs, the found note named, missing ones greyed, its description; a list drag moves the selection; D/A change tab; N closes.
	[Fact]
	public void Notes()
	{
		using (GameHost host = new GameHost("game"))
		{
			host.Run("wait 0.2");
			QuestManager.Instance.ClearQuest("Q_10");
			ItemManager.Instance.AddItem("I_11", 1);

			host.Run("N", "wait 0.5");
			string screen = host.Screen();
			Assert.Contains("NoteUi/Tabs/Tab1/Sprite: NoteTab1", screen);
			Assert.DoesNotContain("NoteTab1_Off", screen);
			Assert.Contains("NoteUi/Tabs/Tab2/Sprite: NoteTab2_Off", screen);
			Assert.Contains("NoteUi/Grid/Note_0: \"Patient Chart\" [black]", screen);
			Assert.Contains("NoteUi/Grid/Note_1: \"Not found yet\" [gray]", screen);
			Assert.Contains("NoteUi/DesTitle: \"Patient Chart\"", screen);
			Assert.Contains("NoteUi/Des1: \"Patient: Javier. Room 301.\"", screen);

			// Dragging the list up moves the selection down, dragging it down moves it back.
			host.Run("drag NoteUi/ScrollArea 0 100 1");
			Assert.Contains("NoteUi/Grid/Note_1/Arrow: Arrow", host.Screen());
			host.Run("drag NoteUi/ScrollArea 0 -100 1");
			Assert.Contains("NoteUi/Grid/Note_0/Arrow: Arrow", host.Screen());

			host.Run("hold D 0.1", "wait 0.3");
			screen = host.Screen();
			Assert.Contains("NoteUi/Tabs/Tab1/Sprite: NoteTab1_Off", screen);
			Assert.DoesNotContain("NoteTab2_Off", screen);
			Assert.Contains("NoteUi/Grid/Note_2: \"Not found yet\" [gray]", screen);
			Assert.DoesNotContain("NoteUi/Grid/Note_0", screen);
			Assert.DoesNotContain("NoteUi/DesTitle", screen);

			host.Run("hold A 0.1", "wait 0.3");
			Assert.DoesNotContain("NoteTab1_Off", host.Screen());
			host.Run("N", "wait 0.3");
			Assert.DoesNotContain("NoteUi", host.Screen());
		}
	}

	// M after Q_15: the open floors, the marker on the player's map and page (Corridor on 1F, Basement on B1), A/D page, M closes.
	[Fact]
	public void Map()
	{
		using (GameHost host = new GameHost("game"))
		{
			host.Run("wait 0.2");
			QuestManager.Instance.ClearQuest("Q_15");
			host.Run("hold D 1.6", "E", "wait 1.2", "M", "wait 0.3");
			string screen = host.Screen();
			Assert.Contains("MiniMap_1F(Clone)/MapGroup/Ward: MiniMapRoom", screen);
			Assert.Contains("PlayerMarker: PlayerPos (at UIRoot/EtcUI/MiniMap/Maps/MiniMap_1F(Clone)/MapGroup/Corridor)", screen);
			Assert.Contains("MiniMap/RightArrow", screen);
			Assert.DoesNotContain("MiniMap/LeftArrow", screen);

			host.Run("D", "wait 0.3");
			screen = host.Screen();
			Assert.Contains("MiniMap_B1(Clone)/MapGroup/Basement: MiniMapRoom", screen);
			Assert.DoesNotContain("MiniMap_1F(Clone)", screen);
			Assert.DoesNotContain("PlayerMarker", screen);
			Assert.Contains("MiniMap/LeftArrow", screen);

			host.Run("A", "wait 0.3");
			Assert.Contains("PlayerMarker: PlayerPos (at UIRoot/EtcUI/MiniMap/Maps/MiniMap_1F(Clone)/MapGroup/Corridor)", host.Screen());
			host.Run("M", "wait 0.3");
			Assert.DoesNotContain("EtcUI/MiniMap", host.Screen());

			// Down in the Basement the marker is on page B1 alone.
			host.Run("hold D 1.6", "E", "wait 1.5", "M", "wait 0.3");
			Assert.DoesNotContain("PlayerMarker", host.Screen());
			host.Run("D", "wait 0.3");
			Assert.Contains("PlayerMarker: PlayerPos (at UIRoot/EtcUI/MiniMap/Maps/MiniMap_B1(Clone)/MapGroup/Basement)", host.Screen());
		}
	}

	// With no current hint V closes at once; V shows the current hints one by one, E goes on, the last closes.
	[Fact]
	public void VisionHints()
	{
		using (GameHost host = new GameHost("game"))
		{
			// Fresh quests (as after a level load): no hint.
			host.Run("wait 0.2");
			QuestManager.Instance.Init();
			host.Run("V", "wait 0.3");
			Assert.DoesNotContain("DialogueUi/", host.Screen());
			Assert.Null(GameObject.Find("EtcUI/VisionUi"));
			Assert.Equal(MoveChar.ESTATE_MODE.MOVE, PlayerState());

			QuestManager.Instance.ClearQuest("Q_1");
			host.Run("V", "wait 0.5");
			Assert.Contains("Text1Label: \"My head hurts...", host.Screen());
			host.Run("E", "wait 0.3");
			Assert.DoesNotContain("DialogueUi/", host.Screen());

			QuestManager.Instance.ClearQuest("Q_10");
			host.Run("V", "wait 0.5");
			Assert.Contains("Text1Label: \"My head hurts...", host.Screen());
			host.Run("E", "wait 0.5");
			Assert.Contains("Text1Label: \"Someone is standing at the end of the corridor.\"", host.Screen());
			host.Run("E", "wait 0.3");
			Assert.DoesNotContain("DialogueUi/", host.Screen());
			Assert.Equal(MoveChar.ESTATE_MODE.MOVE, PlayerState());
		}
	}

	// The bed's E opens SaveUi; E saves the slot (file, title, date); an occupied slot asks, No keeps it; Q closes.
	[Fact]
	public void Save()
	{
		using (GameHost host = new GameHost("game"))
		{
			host.Run("wait 0.2", "hold A 6.4", "E", "wait 0.3");
			Assert.Contains("SaveUi/Slots/Slot1/Empty/EmptyLabel: \"Empty\"", host.Screen());

			host.Run("E", "wait 0.5");
			Assert.True(File.Exists(Path.Combine(host.DataDir, "SaveData0.xml")));
			DateTime saved = DataManager.Instance.GetLoadData(0).saveDateTime;
			string date = string.Format("{0}.{1}.{2} {3:00}:{4:00}:{5:00}", saved.Day, saved.Month, saved.Year, saved.Hour, saved.Minute, saved.Second);
			string screen = host.Screen();
			Assert.Contains("SaveUi/Slots/Slot1/Data/TitleLabel: \"Ward / Bed 301\"", screen);
			Assert.Contains("SaveUi/Slots/Slot1/Data/DateLabel: \"" + date + "\"", screen);

			host.Run("E", "wait 0.3");
			screen = host.Screen();
			Assert.Contains("Slot1/Overwrite/QuestionLabel: \"Overwrite this slot?\"", screen);
			Assert.Contains("SelectArrow: Arrow (at UIRoot/EtcUI/SaveUi/Slots/Slot1/Overwrite/NoBtn)", screen);
			host.Run("E", "wait 0.3");
			Assert.Equal(saved, DataManager.Instance.GetLoadData(0).saveDateTime);
			Assert.Contains("SaveUi/Slots/Slot1/Data/TitleLabel", host.Screen());

			host.Run("D", "wait 0.2", "E", "wait 0.5");
			Assert.False(DataManager.Instance.GetLoadData(1).isEmptyData);
			Assert.Contains("SaveUi/Slots/Slot2/Data/TitleLabel: \"Ward / Bed 301\"", host.Screen());

			host.Run("Q", "wait 0.3");
			Assert.DoesNotContain("SaveUi", host.Screen());
			Assert.Equal(MoveChar.ESTATE_MODE.MOVE, PlayerState());
		}
	}

	// Esc pauses (window shown, time stopped); E resumes and keys open windows again; Q resumes too.
	[Fact]
	public void Pause()
	{
		using (GameHost host = new GameHost("game"))
		{
			host.Run("wait 0.2", "Escape", "wait 0.3");
			Assert.Contains("PauseUi/Title: \"Paused\"", host.Screen());
			Assert.Equal(0f, Time.timeScale);
			float x = MoveChar.FindPlayer().transform.position.x;
			host.Run("hold D 1");
			Assert.Equal(x, MoveChar.FindPlayer().transform.position.x);

			host.Run("E", "wait 0.3");
			Assert.DoesNotContain("PauseUi", host.Screen());
			Assert.Equal(1f, Time.timeScale);
			host.Run("V", "wait 0.3");
			Assert.Contains("Text1Label: \"My head hurts...", host.Screen());

			host.Run("E", "wait 0.3", "Escape", "wait 0.3");
			Assert.Contains("PauseUi/Title", host.Screen());
			host.Run("Q", "wait 0.3");
			Assert.DoesNotContain("PauseUi", host.Screen());
			Assert.Equal(MoveChar.ESTATE_MODE.MOVE, PlayerState());
		}
	}

	// HUD clicks do what the keys do; the bag button is locked (dark, no effect) until Q_4.
	[Fact]
	public void HudButtons()
	{
		using (GameHost host = new GameHost("game"))
		{
			host.Run("wait 0.2");
			Assert.Equal(lockedColor, SpriteColor("MiddleBottom/BagButton"));
			Assert.Equal(lockedColor, SpriteColor("MiddleBottom/NoteButton"));
			Assert.Equal(lockedColor, SpriteColor("MiddleBottom/MapButton"));
			host.Run("click BagButton", "wait 0.3");
			Assert.DoesNotContain("BagUI", host.Screen());

			QuestManager.Instance.ClearQuest("Q_4");
			host.Run("click VisionButton", "wait 0.3");
			Assert.Contains("The nurse station in the corridor may have a flashlight.", host.Screen());
			host.Run("E", "wait 0.3");
			Assert.Equal(Color.white, SpriteColor("MiddleBottom/BagButton"));
			Assert.Equal(lockedColor, SpriteColor("MiddleBottom/NoteButton"));

			host.Run("click BagButton", "wait 0.3");
			Assert.Contains("BagUI/Outer/BagTitle", host.Screen());
			host.Run("click BagButton", "wait 0.3");
			Assert.DoesNotContain("BagUI", host.Screen());
		}
	}
}
