/*
 * Runs the inventory screen, which holds an inner-bag and an outer-bag Inventory page and shows
 * one at a time. Show opens the page holding the item last put in a bag and starts a coroutine
 * that polls keys: arrows move the cursor, tab swaps pages, and the interaction and remove keys
 * act on the selected item. Hide stops that coroutine and destroys the screen.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Collections;

public class InventoryManager : UiBase 
{
	public enum E_InvenType
	{
		None,
		Inner,
		Outer,
	}

	[SerializeField]
	private Inventory innerInventory;
	[SerializeField]
	private Inventory outInventory;

	private Inventory currentShowInventory;

	private E_InvenType eShowInven = E_InvenType.Inner;

	public override void Show()
	{
		if ( null == ItemManager.Instance )
		{
			Utility.LogError( "ItemManager Null" );
			return;
		}

		UiManager.Instance.PlayerUIShowMode( true );

		FirstShowInven();

		StartCoroutine( "KeyInputCoroutine" );
	}

	/// <summary>
	/// Resets the page still on screen, because currentShowInventory changes only in ShowInven,
	/// which then opens the other page at slot 0.
	/// </summary>
	private void TapInven()
	{
		if ( eShowInven == E_InvenType.Inner )
			eShowInven = E_InvenType.Outer;
		else if ( eShowInven == E_InvenType.Outer )
			eShowInven = E_InvenType.Inner;

        currentShowInventory.ResetInventory();

		ShowInven();
	}

	private void FirstShowInven()
	{
		List<Item> showItemList = null;
		int showItemSelectNum = 0;

        GoogleFu.ItemDataRow lastGetInBagItemDBRow = null;

        if ( false == string.IsNullOrEmpty( ItemManager.Instance.lastGetInBagItemId ) )
            lastGetInBagItemDBRow = DBRoader.Instance.GetItemDB().GetRow( ItemManager.Instance.lastGetInBagItemId );

        // No last item, or an id missing from the item table, opens the outer bag at slot 0.
        if ( null == lastGetInBagItemDBRow )
        {
            eShowInven = E_InvenType.Outer;
            ShowInven();
            return;
        }

		string bagTag = lastGetInBagItemDBRow._bagtab;

		// A tab matching neither bag keeps eShowInven as it was and opens at slot 0.
		if ( bagTag.Equals( ItemManager.Instance.GetOutterBagTag() ) )
		{
			showItemList = ItemManager.Instance.GetItemList( ItemManager.E_ItemInvenType.OUTER_BAG );
			eShowInven = E_InvenType.Outer;
		}
		else if ( bagTag.Equals( ItemManager.Instance.GetInnerBagTag() ) )
		{
			showItemList = ItemManager.Instance.GetItemList( ItemManager.E_ItemInvenType.INNER_BAG );
			eShowInven = E_InvenType.Inner;
		}

		if ( null != showItemList )
		{
			// Searched from the end, so the last entry with that id is selected: matches at 1 and
			// 4 give 4.
			for ( int i = showItemList.Count - 1; i >= 0; i-- )
			{
				if ( ItemManager.Instance.lastGetInBagItemId.Equals( showItemList[i].id ) )
				{
					showItemSelectNum = i;
					break;
				}
			}
		}
		
		ShowInven( showItemSelectNum );
	}
		
	private void ShowInven()
	{
		ShowInven( 0 );
	}

	private void ShowInven( int selectedItemNum )
	{
		List<Item> showItemList = null;

		if ( eShowInven == E_InvenType.Inner )
		{
			innerInventory.Show();
			outInventory.Hide();
			currentShowInventory = innerInventory;

			showItemList = ItemManager.Instance.GetItemList( ItemManager.E_ItemInvenType.INNER_BAG );
		}
		else if ( eShowInven == E_InvenType.Outer )
		{
			innerInventory.Hide();
			outInventory.Show();
			currentShowInventory = outInventory;
			
			showItemList = ItemManager.Instance.GetItemList( ItemManager.E_ItemInvenType.OUTER_BAG );
		}

		currentShowInventory.Init( showItemList, selectedItemNum );
	}

	public override void Hide()
	{
		UiManager.Instance.PlayerUIShowMode( false );
		StopCoroutine( "KeyInputCoroutine" );
		
		Destroy( gameObject );
	}
	
	
	/// <summary>
	/// Waits 0.01 seconds, in practice at least a frame, per pass until Hide stops the coroutine by
	/// name; all checks run in one pass, so several keys can act together.
	/// </summary>
	private IEnumerator KeyInputCoroutine()
	{
		bool isExit = false;

		while ( false == isExit )
		{
			yield return new WaitForSeconds( 0.01f );

			if ( SettingManager.PlayerInstance().OnUpKey( true ) )
			{
				currentShowInventory.MoveSelected( Inventory.E_MovePos.UP );
			}

			if ( SettingManager.PlayerInstance().OnRightKey( true ) )
			{
				currentShowInventory.MoveSelected( Inventory.E_MovePos.RIGHT );
			}

			if ( SettingManager.PlayerInstance().OnLeftKey( true ) )
			{
				currentShowInventory.MoveSelected( Inventory.E_MovePos.LEFT );
			}

			if ( SettingManager.PlayerInstance().OnDownKey( true ) )
			{
				currentShowInventory.MoveSelected( Inventory.E_MovePos.DOWN );
			}
			
			if ( SettingManager.PlayerInstance().OnTabKey( true ) )
			{
				TapInven();
			}

			// The item's flag is checked before the key, so on empty slots or unusable items the
			// key does nothing.
			if ( currentShowInventory.IsUseable() && SettingManager.PlayerInstance().OnInteractionKey( true ) ) 
			{
				currentShowInventory.UseItem();
            }

			if ( currentShowInventory.IsRemovePossible() && SettingManager.PlayerInstance().OnEventRKey( true ) ) 
			{
				currentShowInventory.RemoveItem();
			}
		}
	}
}
