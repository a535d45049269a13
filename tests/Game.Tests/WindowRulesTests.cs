// Rules under the windows: bag limits and removal, the quest and save lists, window toggling and
// quest gates, and branches of the bag, vending, note and save windows that the play tests do not take.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class WindowRulesTests
{
	private static bool IsOpen(string window)
	{
		return GameObject.Find("EtcUI/" + window) != null;
	}

	// ItemManager.IsFullItem/AddItem: each pocket holds maxBagItemCount entries, notes have no limit, bad adds refused.
	[Fact]
	public void ItemManager_PocketLimits()
	{
		using (GameHost host = new GameHost("game"))
		{
			host.Run("wait 0.1");
			ItemManager items = ItemManager.Instance;
			Assert.Equal(5, items.GetMaxBagItemCount());
			Assert.True(items.AddItem("I_2", 3));
			Assert.False(items.IsFullItem("I_3", 2));
			Assert.True(items.IsFullItem("I_3", 3));
			Assert.False(items.IsFullItem("I_1", 5));

			// Over the limit: refused whole, nothing added.
			Assert.False(items.AddItem("I_3", 3));
			Assert.Equal(0, items.GetItemCount("I_3"));
			Assert.Equal(3, items.GetItemList(ItemManager.E_ItemInvenType.OUTER_BAG).Count);
			Assert.True(items.AddItem("I_1", 5));
			Assert.Equal(5, items.GetItemList(ItemManager.E_ItemInvenType.INNER_BAG).Count);

			Assert.True(items.AddItem("I_13", 6));
			Assert.False(items.IsFullItem("I_13", 10));
			Assert.Equal(6, items.GetItemList(ItemManager.E_ItemInvenType.NOTE).Count);

			Assert.False(items.AddItem("I_99", 1));
			Assert.False(items.AddItem("I_2", 0));
			Assert.Equal(14, items.GetList().Count);
		}
	}

	// ItemManager removal: one unit an entry down to zero, more than held is fine, the last-got ids follow the adds.
	[Fact]
	public void ItemManager_RemovalAndLastGotItems()
	{
		using (GameHost host = new GameHost("game"))
		{
			host.Run("wait 0.1");
			ItemManager items = ItemManager.Instance;
			items.AddItem("I_1", 3);
			items.AddItem("I_11", 1);
			Assert.Equal(3, items.GetItemCount("I_1"));
			Assert.Equal("I_1", items.lastGetInBagItemId);
			Assert.Equal("I_11", items.lastGetNoteId);

			Assert.True(items.RemoveItem("I_1", 1));
			Assert.Equal(2, items.GetItemCount("I_1"));
			Assert.Equal(string.Empty, items.lastGetInBagItemId);

			Assert.True(items.RemoveItem("I_1", 5));
			Assert.Equal(0, items.GetItemCount("I_1"));
			Assert.DoesNotContain(items.GetList(), item => item.id == "I_1");
			Assert.True(items.RemoveItem("I_2", 1));
			Assert.Single(items.GetList());
			Assert.Equal("I_11", items.lastGetNoteId);
		}
	}

	// ItemManager.SetList (a load): rows looked up again by id, saved counts kept, view counts and last ids reset.
	[Fact]
	public void ItemManager_SetListRestoresRowsAndCounts()
	{
		using (GameHost host = new GameHost("game"))
		{
			host.Run("wait 0.1");
			ItemManager items = ItemManager.Instance;
			items.AddItem("I_3", 1);
			items.SetList(new List<Item> { new Item { id = "I_1", count = 3 }, new Item { id = "I_2", count = 1 } });

			Assert.Equal(3, items.GetItemCount("I_1"));
			Assert.Equal(0, items.GetItemCount("I_3"));
			Assert.Equal("I_2", items.GetItemList(ItemManager.E_ItemInvenType.OUTER_BAG).Single().id);
			Assert.Equal(3, items.viewItemCount[0]);
			Assert.Equal(string.Empty, items.lastGetInBagItemId);

			// An entry holding several units loses one and stays.
			items.RemoveItem("I_1", 1);
			Assert.Equal(2, items.GetItemList(ItemManager.E_ItemInvenType.INNER_BAG).Single().count);
			Assert.False(items.IsFullItem("I_1", 4));
		}
	}

	// QuestManager save list: SetList puts saved clears back in DB order over a fresh list; unknown ids are refused.
	[Fact]
	public void QuestManager_SaveList()
	{
		using (GameHost host = new GameHost("game"))
		{
			host.Run("wait 0.1");
			QuestManager quests = QuestManager.Instance;
			quests.ClearQuest("Q_10");
			List<Quest> saved = quests.GetList().Select(quest => new Quest { questID = quest.questID, clearGoal = quest.clearGoal, stageTag = quest.stageTag, clear = quest.clear }).ToList();
			Assert.Equal(DBRoader.Instance.GetQuestListDB().rowNames, saved.Select(quest => quest.questID).ToArray());

			quests.SetList(saved);
			Assert.True(quests.IsClearQuest("Q_10"));
			Assert.True(quests.IsClearQuest("Q_1"));
			Assert.False(quests.IsClearQuest("Q_4"));
			int index = saved.FindIndex(quest => quest.questID == "Q_10");
			Assert.True(quests.viewQuestsClear[index].isClear);

			quests.SetList(null);
			Assert.False(quests.IsClearQuest("Q_10"));
			Assert.False(quests.viewQuestsClear[index].isClear);

			// A save of another quest list: matched by id, an unknown id skipped, a missing quest kept uncleared.
			saved.RemoveAt(0);
			saved.Reverse();
			saved.Add(new Quest { questID = "Q_OLD", clear = true });
			quests.SetList(saved);
			Assert.True(quests.IsClearQuest("Q_10"));
			Assert.True(quests.viewQuestsClear[index].isClear);
			Assert.False(quests.IsClearQuest("Q_1"));
			Assert.Null(quests.GetQuest("Q_OLD"));

			Assert.False(quests.IsClearQuest("Q_999"));
			Assert.True(host.Logged("Not Found Quest:Q_999"));
			Assert.False(quests.ClearQuest("Q_999"));
			Assert.False(quests.ClearQuest(string.Empty));
		}
	}

	// UiManager gates: bag, notes and map keys do nothing before Q_4, Q_10, Q_15; SetUiNotOpenMode(true) blocks the keys.
	[Fact]
	public void UiManager_QuestGatesAndNotOpenMode()
	{
		using (GameHost host = new GameHost("game"))
		{
			host.Run("wait 0.2", "B", "wait 0.2", "N", "wait 0.2", "M", "wait 0.2");
			Assert.False(IsOpen("BagUI"));
			Assert.False(IsOpen("NoteUi"));
			Assert.False(IsOpen("MiniMap"));
			Assert.Equal(MoveChar.ESTATE_MODE.MOVE, MoveChar.FindPlayer().GetState());

			QuestManager.Instance.ClearQuest("Q_4");
			UiManager.Instance.SetUiNotOpenMode(true);
			host.Run("B", "wait 0.2", "Escape", "wait 0.2");
			Assert.False(IsOpen("BagUI"));
			Assert.False(IsOpen("PauseUi"));
			UiManager.Instance.SetUiNotOpenMode(false);
			host.Run("B", "wait 0.2");
			Assert.True(IsOpen("BagUI"));
		}
	}

	// UiManager toggling: another window's key swaps the open one, its own key or Q closes it, Esc waits for no window.
	[Fact]
	public void UiManager_OneWindowAtATime()
	{
		using (GameHost host = new GameHost("game"))
		{
			host.Run("wait 0.2");
			QuestManager.Instance.ClearQuest("Q_4");
			QuestManager.Instance.ClearQuest("Q_10");
			QuestManager.Instance.ClearQuest("Q_15");

			host.Run("B", "wait 0.2", "N", "wait 0.2");
			Assert.False(IsOpen("BagUI"));
			Assert.True(IsOpen("NoteUi"));
			host.Run("Escape", "wait 0.2");
			Assert.False(IsOpen("PauseUi"));
			Assert.True(IsOpen("NoteUi"));

			host.Run("M", "wait 0.2");
			Assert.False(IsOpen("NoteUi"));
			Assert.True(IsOpen("MiniMap"));
			host.Run("M", "wait 0.2");
			Assert.False(IsOpen("MiniMap"));
			Assert.Equal(MoveChar.ESTATE_MODE.MOVE, MoveChar.FindPlayer().GetState());

			host.Run("M", "wait 0.2");
			Assert.True(IsOpen("MiniMap"));
			host.Run("Q", "wait 0.2");
			Assert.False(IsOpen("MiniMap"));
		}
	}

	// Bag: opens on the pocket of the last item got; coins cannot be used or dropped; an empty slot shows nothing.
	[Fact]
	public void Bag_CoinsAndEmptySlotsIgnoreUseAndDrop()
	{
		using (GameHost host = new GameHost("game"))
		{
			host.Run("wait 0.2");
			QuestManager.Instance.ClearQuest("Q_4");
			ItemManager.Instance.AddItem("I_2", 1);
			ItemManager.Instance.AddItem("I_1", 2);

			host.Run("B", "wait 0.3");
			string screen = host.Screen();
			Assert.Contains("BagUI/Inner/BagTitle: \"Inner Pocket\"", screen);
			Assert.Contains("Cursor: ItemSelect (at UIRoot/EtcUI/BagUI/Inner/ItemGroup/item_1/Icon)", screen);
			Assert.Contains("BagUI/Inner/UseBtn: BtnUse [gray]", screen);
			Assert.Contains("BagUI/Inner/RemoveBtn: BtnRemove [gray]", screen);
			host.Run("E", "wait 0.2", "R", "wait 0.2");
			Assert.Equal(2, ItemManager.Instance.GetItemCount("I_1"));

			host.Run("Tab", "wait 0.2", "RightArrow", "wait 0.2");
			Assert.DoesNotContain("BagUI/Outer/ItemTitle", host.Screen());
			host.Run("E", "wait 0.2", "R", "wait 0.2");
			Assert.Equal(1, ItemManager.Instance.GetItemCount("I_2"));
			host.Run("LeftArrow", "wait 0.2");
			Assert.Contains("BagUI/Outer/ItemTitle: \"Bandage\"", host.Screen());
		}
	}

	// Vending machine B: its own goods, money over 100 with a separator; "no" pays nothing; an empty cell buys nothing.
	[Fact]
	public void Vending_MachineBAndNoAnswer()
	{
		using (GameHost host = new GameHost("game"))
		{
			host.Run("wait 0.2");
			ItemManager.Instance.AddItem("I_1", 5);
			host.Run("hold D 1.6", "E", "wait 1.2", "hold A 4.8", "E", "wait 0.3");
			string screen = host.Screen();
			Assert.Contains("VendingMachineUi/ItemTitle: \"Antidote [ff0101]300￦\"", screen);
			Assert.Contains("VendingMachineUi/ItemGroup/item_1/Icon: I_3", screen);
			Assert.Contains("VendingMachineUi/CoinLabel: \"500 ￦\"", screen);

			host.Run("E", "wait 0.3", "DownArrow", "wait 0.2");
			Assert.Contains("SelectArrow: Arrow (at UIRoot/DialogueUi/NoLabel)", host.Screen());
			host.Run("E", "wait 0.5");
			Assert.Equal(5, ItemManager.Instance.GetItemCount("I_1"));
			Assert.Equal(0, ItemManager.Instance.GetItemCount("I_4"));
			Assert.DoesNotContain("DialogueUi/", host.Screen());

			host.Run("D", "wait 0.2", "D", "wait 0.2", "E", "wait 0.3");
			screen = host.Screen();
			Assert.DoesNotContain("VendingMachineUi/ItemTitle", screen);
			Assert.DoesNotContain("DialogueUi/", screen);
			host.Run("Q", "wait 0.3");
			Assert.False(IsOpen("VendingMachineUi"));
			Assert.Equal(5, ItemManager.Instance.GetItemCount("I_1"));
		}
	}

	// Notes: the journal opens on the tab and row of the last note found; a click on a tab shows that tab.
	[Fact]
	public void Notes_OpenOnTheLastNoteFound()
	{
		using (GameHost host = new GameHost("game"))
		{
			host.Run("wait 0.2");
			QuestManager.Instance.ClearQuest("Q_10");
			ItemManager.Instance.AddItem("I_11", 1);
			ItemManager.Instance.AddItem("I_14", 1);

			host.Run("N", "wait 0.3");
			string screen = host.Screen();
			Assert.Contains("NoteUi/Tabs/Tab1/Sprite: NoteTab1_Off", screen);
			Assert.DoesNotContain("NoteTab3_Off", screen);
			Assert.Contains("NoteUi/Grid/Note_3/Arrow", screen);
			Assert.Contains("NoteUi/DesTitle: \"Maintenance Log\"", screen);

			host.Run("click NoteUi/Tabs/Tab1/Sprite", "wait 0.2");
			screen = host.Screen();
			Assert.DoesNotContain("NoteTab1_Off", screen);
			Assert.Contains("NoteUi/DesTitle: \"Patient Chart\"", screen);

			// A last note in no tab: the journal opens on the first tab and takes keys.
			host.Run("N", "wait 0.3");
			ItemManager.Instance.lastGetNoteId = "I_1";
			host.Run("N", "wait 0.3", "hold D 0.1", "wait 0.2");
			Assert.DoesNotContain("NoteTab2_Off", host.Screen());
		}
	}

	// Save window: Q leaves the overwrite question, "yes" overwrites, S moves a row down; closed, keys open windows.
	[Fact]
	public void Save_OverwriteYesAndSlotBelow()
	{
		using (GameHost host = new GameHost("game"))
		{
			host.Run("wait 0.2");
			DataManager.Instance.Save(0, "SV_1");
			Assert.Equal(0f, DataManager.Instance.GetLoadData(0).playerPositionX);

			host.Run("hold A 6.4", "E", "wait 0.3", "E", "wait 0.3", "Q", "wait 0.3");
			Assert.True(IsOpen("SaveUi"));
			Assert.DoesNotContain("Slot1/Overwrite", host.Screen());

			host.Run("E", "wait 0.3", "A", "wait 0.2");
			Assert.Contains("SelectArrow: Arrow (at UIRoot/EtcUI/SaveUi/Slots/Slot1/Overwrite/YesBtn)", host.Screen());
			host.Run("E", "wait 0.3");
			Assert.Equal(-160f, DataManager.Instance.GetLoadData(0).playerPositionX, 1f);

			host.Run("S", "wait 0.2", "E", "wait 0.3");
			Assert.False(DataManager.Instance.GetLoadData(2).isEmptyData);
			Assert.True(DataManager.Instance.GetLoadData(1).isEmptyData);
			Assert.Contains("SaveUi/Slots/Slot3/Data/TitleLabel: \"Ward / Bed 301\"", host.Screen());

			// Closed, the save window lets keys open windows again.
			host.Run("Q", "wait 0.3", "V", "wait 0.5");
			Assert.Contains("Text1Label: \"My head hurts...", host.Screen());
		}
	}
}
