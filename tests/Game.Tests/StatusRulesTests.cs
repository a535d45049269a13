// Rules of life, stamina and debuffs (CharStatus, DebuffStatus, Debuff, StatusManager, Item.Use), inside the example's game scene.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class StatusRulesTests
{
	private const Debuff.E_Debuff None = Debuff.E_Debuff.None;
	private const Debuff.E_Debuff Bleeding = Debuff.E_Debuff.Bleeding;
	private const Debuff.E_Debuff Blighted = Debuff.E_Debuff.Blighted;

	/// <summary>
	/// The game scene after its level init (a few frames after the load).
	/// </summary>
	private static GameHost StartGame()
	{
		GameHost host = new GameHost("game");
		host.Run("wait 0.1");
		return host;
	}

	private static CharStatus PlayerStatus()
	{
		return MoveChar.FindPlayer().GetComponent<CharStatus>();
	}

	private static List<Debuff.E_Debuff> Debuffs()
	{
		return StatusManager.Instance.GetPlayerDebuffEnumList();
	}

	private static Transform DebuffIcons()
	{
		return GameObject.Find("UIRoot/MainGameUI/LeftTop/Debuffs").transform;
	}

	private static int Life()
	{
		return StatusManager.Instance.GetPlayerCurLife();
	}

	// Life is clamped to 0..max with one heart slot a heart (an ailment keeps its slot, Blighted first, never more slots
	// than hearts); unbeatable mode blocks only losses.
	[Fact]
	public void CharStatus_LifeClampsAndHeartSlots()
	{
		using (GameHost host = StartGame())
		{
			StatusManager status = StatusManager.Instance;
			List<Debuff.E_Debuff> slots = PlayerStatus().GetStatus().hpDebuffList;

			status.AddPlayerLife(1);
			Assert.Equal(5, Life());
			Assert.Equal(new[] { None, None, None, None, None }, slots);

			status.SetPlayerAddDebuff(Blighted);
			status.SetPlayerAddDebuff(Bleeding);
			Assert.Equal(new[] { Blighted, Bleeding, None, None, None }, slots);
			status.SetPlayerRemoveDebuff(Blighted);
			Assert.Equal(new[] { Bleeding, None, None, None, None }, slots);
			status.SetPlayerAddDebuff(Blighted);
			Assert.Equal(new[] { Blighted, Bleeding, None, None, None }, slots);

			status.AddPlayerLife(-2);
			Assert.Equal(3, Life());
			Assert.Equal(new[] { Blighted, Bleeding, None }, slots);

			PlayerStatus().SetUnbeatableMode(true);
			status.AddPlayerLife(-1);
			Assert.Equal(3, Life());
			status.AddPlayerLife(5);
			Assert.Equal(5, Life());
			Assert.Equal(new[] { Blighted, Bleeding, None, None, None }, slots);
			PlayerStatus().SetUnbeatableMode(false);

			// The hearts show the slots: poisoned, bleeding (both pulsing), then the plain ones.
			host.Run("wait 0.6");
			Assert.Matches(new Regex(@"hearts: 5 \[HP3\S* HP4\S* HP2 HP1 HP2\]"), host.Screen());

			// At one life no slot is free: a new ailment does not outgrow the hearts.
			status.SetPlayerRemoveDebuff(Bleeding);
			status.AddPlayerLife(-4);
			status.SetPlayerAddDebuff(Bleeding);
			Assert.Equal(new[] { Blighted }, slots);

			status.AddPlayerLife(-9);
			Assert.Equal(0, Life());
			Assert.Empty(slots);
			status.AddPlayerLife(-1);
			Assert.Equal(0, Life());
		}
	}

	// Stamina is clamped to 0..max; CanX comes at 0 and goes when refilled to the run value; after running dry, running comes back only at the run value.
	[Fact]
	public void CharStatus_StaminaClampsRunAndCanX()
	{
		using (GameHost host = StartGame())
		{
			StatusManager status = StatusManager.Instance;
			int runValue = status.GetPlayerRunPossibleStamina();

			status.AddPlayerStamina(10);
			Assert.Equal(status.GetPlayerMaxStamina(), status.GetPlayerCurStamina());
			status.AddPlayerStamina(-100);
			Assert.Equal(0, status.GetPlayerCurStamina());
			Assert.Contains(Debuff.E_Debuff.CanX, Debuffs());
			Assert.False(status.IsPlayerRunPossible());

			status.AddPlayerStamina(runValue - 1);
			Assert.Contains(Debuff.E_Debuff.CanX, Debuffs());
			Assert.False(status.IsPlayerRunPossible());
			status.AddPlayerStamina(1);
			Assert.DoesNotContain(Debuff.E_Debuff.CanX, Debuffs());
			Assert.True(status.IsPlayerRunPossible());

			// Run the last 2 points away, then rest: every check until refilled agrees with the run value.
			status.AddPlayerStamina(2 - runValue);
			host.Run("hold LeftShift D 0.6");
			Assert.Equal(0, status.GetPlayerCurStamina());
			status.AddPlayerStamina(runValue - 4);
			for (int i = 0; i < 30 && status.GetPlayerCurStamina() < status.GetPlayerMaxStamina(); i++)
			{
				host.Run("wait 0.1");
				bool refilled = status.GetPlayerCurStamina() >= runValue;
				Assert.Equal(refilled, status.IsPlayerRunPossible());
				Assert.Equal(refilled, Debuffs().Contains(Debuff.E_Debuff.CanX) == false);
			}
			Assert.True(status.IsPlayerRunPossible());
		}
	}

	// A second add of an overlapping debuff (Bleeding) restarts its timer; a non-overlapping one (Stabled) keeps the running one.
	[Fact]
	public void DebuffStatus_OverlapRestartsOnlyOverlapDebuffs()
	{
		using (GameHost host = StartGame())
		{
			StatusManager status = StatusManager.Instance;

			status.SetPlayerAddDebuff(Bleeding);
			host.Run("wait 3");
			Assert.True(status.SetPlayerAddDebuff(Bleeding));
			host.Run("wait 1.5");
			Assert.Equal(5, Life());
			Assert.Single(Debuffs());
			Assert.Equal(1, DebuffIcons().childCount);
			host.Run("wait 3");
			Assert.Equal(4, Life());
			status.SetPlayerRemoveDebuff(Bleeding);

			// Stabled: one hit a second after the first add, not after the second.
			status.SetPlayerAddDebuff(Debuff.E_Debuff.Stabled);
			host.Run("wait 0.5");
			Assert.True(status.SetPlayerAddDebuff(Debuff.E_Debuff.Stabled));
			host.Run("wait 0.6");
			Assert.Equal(3, Life());
			Assert.Empty(Debuffs());
		}
	}

	// DebuffList end types: "Count" ticks its count then ends, "Time" ends after its time, "None" stays; StaminaNotDecrease, MaxLifeMinus while active; Hidden hides the player.
	[Fact]
	public void Debuff_EndTypesAndEffects()
	{
		using (GameHost host = StartGame())
		{
			StatusManager status = StatusManager.Instance;
			MoveChar player = MoveChar.FindPlayer();

			status.SetPlayerAddDebuff(Bleeding);
			status.SetPlayerAddDebuff(Debuff.E_Debuff.Focused);
			status.SetPlayerAddDebuff(Debuff.E_Debuff.Hidden);
			Assert.Equal(MoveChar.ESTATE_MODE.HIDE, player.GetState());
			host.Run("wait 0.1");
			// The icons stand in a centred row.
			Assert.Equal(new[] { -105f, -35f, 35f }, Enumerable.Range(0, 3).Select(i => DebuffIcons().GetChild(i).localPosition.x));

			// Bleeding (Count 2 x 4 s): two hits, then it ends and its heart is plain again.
			host.Run("wait 8.5");
			Assert.Equal(3, Life());
			Assert.DoesNotContain(Bleeding, Debuffs());
			Assert.Contains("hearts: 3 [HP2 HP1 HP2]", host.Screen());
			status.AddPlayerStamina(-10);
			Assert.Equal(50, status.GetPlayerCurStamina());

			// Focused (Time 10 s) ends and stamina falls again; Hidden (None) stays until removed.
			host.Run("wait 1.5");
			Assert.Equal(new[] { Debuff.E_Debuff.Hidden }, Debuffs());
			Assert.Equal(1, DebuffIcons().childCount);
			status.AddPlayerStamina(-10);
			Assert.Equal(40, status.GetPlayerCurStamina());
			Assert.Equal(MoveChar.ESTATE_MODE.HIDE, player.GetState());
			status.SetPlayerRemoveDebuff(Debuff.E_Debuff.Hidden);
			Assert.NotEqual(MoveChar.ESTATE_MODE.HIDE, player.GetState());

			// No row uses MaxLifeMinus: given to Thirsty here, life reads one lower while it runs, which can end the game.
			DBRoader.Instance.GetDebuffListDB_Row(Debuff.E_Debuff.Thirsty)._etceffecttype = "MaxLifeMinus";
			status.SetPlayerAddDebuff(Debuff.E_Debuff.Thirsty);
			Assert.Equal(2, Life());
			status.SetPlayerRemoveDebuff(Debuff.E_Debuff.Thirsty);
			Assert.Equal(3, Life());
			status.AddPlayerLife(-2);
			Assert.False(host.Logged("Game Over"));
			status.SetPlayerAddDebuff(Debuff.E_Debuff.Thirsty);
			Assert.True(host.Logged("Game Over"));
		}
	}

	// The save keeps the debuff list (GetPlayerDebuffEnumList); a load restores it (SetPlayerDebuffEnumList): those saved run again, later ones are gone, a saved CanX leaves when refilled.
	[Fact]
	public void StatusManager_SaveHooksRestoreDebuffs()
	{
		using (GameHost host = StartGame())
		{
			StatusManager.Instance.SetPlayerAddDebuff(Blighted);
			host.Run("wait 6.2");
			StatusManager.Instance.AddPlayerStamina(-100);
			DataManager.Instance.Save(0, "SV_1");
			StatusManager.Instance.SetPlayerAddDebuff(Bleeding);

			DataManager.Instance.Load(0);
			host.Run("wait 0.5");
			Assert.Equal(new[] { Blighted, Debuff.E_Debuff.CanX }, Debuffs());
			Assert.Equal(4, Life());
			string screen = host.Screen();
			Assert.Matches(new Regex(@"hearts: 4 \[HP3\S* HP1 HP2 HP1\]"), screen);
			Assert.Contains("Icon: Blighted", screen);

			// Blighted ticks again from the load; nothing of the unsaved Bleeding.
			host.Run("wait 5.8");
			Assert.Equal(3, Life());
			StatusManager.Instance.AddPlayerStamina(100);
			Assert.Equal(new[] { Blighted }, Debuffs());
		}
	}

	// Item.Use (Life is in the bag test): Stamina adds stamina, Cure ends Bleeding and Blighted (their hits stop, the icons fade away).
	[Fact]
	public void Item_UseStaminaAndCure()
	{
		using (GameHost host = StartGame())
		{
			StatusManager status = StatusManager.Instance;
			foreach (string id in new[] { "I_3", "I_4" })
			{
				ItemManager.Instance.AddItem(id, 1);
			}
			List<Item> items = ItemManager.Instance.GetList();

			status.AddPlayerStamina(-40);
			items.First(item => item.id == "I_3").Use();
			Assert.Equal(40, status.GetPlayerCurStamina());

			status.SetPlayerAddDebuff(Bleeding);
			status.SetPlayerAddDebuff(Blighted);
			items.First(item => item.id == "I_4").Use();
			Assert.Empty(Debuffs());
			Assert.Equal(new[] { None, None, None, None, None }, PlayerStatus().GetStatus().hpDebuffList);
			host.Run("wait 0.3");
			Assert.Equal(2, DebuffIcons().childCount);
			host.Run("wait 6.5");
			Assert.Equal(0, DebuffIcons().childCount);
			Assert.Equal(5, Life());
		}
	}
}
