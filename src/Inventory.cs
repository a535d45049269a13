/*
 * Drives one bag page of the inventory UI. Init keeps the given item list by reference, builds the
 * slot grid through InventoryItemPosGroup, clamps the starting selection and redraws;
 * ResetInventory lights one slot per item and ResetItemDes fills the detail labels and button
 * tints for the selected slot. MoveSelected moves the cursor over the whole grid, while UseItem
 * and RemoveItem act on the selected item through ItemManager and then redraw.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Inventory : MonoBehaviour 
{
	public enum E_MovePos
	{
		LEFT,
		RIGHT,
		UP,
		DOWN,
	}

	[SerializeField]
	private InventoryItemPosGroup itemGroupPosScript;
	/// <summary>
	/// Slot index in the grid, which can point past the last item because the cursor ranges over
	/// all slots.
	/// </summary>
	[SerializeField]
	private int selectedItemNum;
	[SerializeField]
	private GameObject goSelectedItem;

	[SerializeField]
	private List<Item> _InventoryItemList;

	[SerializeField]
	private float titleFontSize = 32.0f;
	[SerializeField]
	private float des1FontSize = 28.0f;
	[SerializeField]
	private float des2FontSize = 25.0f;

	[SerializeField]
	private UILabel bagTitle;
	[SerializeField]
	private UILabel itemTitle;
	[SerializeField]
	private UILabel itemDes1;
	[SerializeField]
	private UILabel itemDes2;

	[SerializeField]
	private UITexture uiTexture;

	[SerializeField]
	private InventoryManager.E_InvenType eInvenType;

	[SerializeField]
	private UISprite spriteRemoveBtn;
	[SerializeField]
	private UISprite spriteUseBtn;

	private Color dimColor = Color.gray;
	private Color activeColor = Color.white;

	private void ResetItemDes() 
	{
		// An empty slot is selected when the index reaches the item count, e.g. index 3 with three
		// items; details are cleared and both buttons dimmed.
		if ( null == _InventoryItemList || _InventoryItemList.Count - 1 < selectedItemNum )
		{
			itemTitle.text = string.Empty;
			itemDes1.text = string.Empty;
			itemDes2.text = string.Empty;

			uiTexture.mainTexture = null;
			uiTexture.gameObject.SetActive( false );

			spriteUseBtn.color = dimColor;
			spriteRemoveBtn.color = dimColor;

			return;
		}

		GoogleFu.ItemDataRow row = _InventoryItemList[selectedItemNum].itemRow;

		itemTitle.text = DBRoader.Instance.GetText( row._itemnameid );
		itemDes1.text = DBRoader.Instance.GetText( row._descriptiontext1 );
		itemDes2.text = DBRoader.Instance.GetText( row._descriptiontext2 );

		uiTexture.gameObject.SetActive( true );

		string resPath = "Coma/Texture/Inventory/Item/Items/" + _InventoryItemList[selectedItemNum].id;
		// The picture is a Resources asset named by the item id; a missing asset loads as null and
		// leaves the texture empty.
		Texture2D itemTexture = Resources.Load( resPath, typeof( Texture2D ) ) as Texture2D;
		uiTexture.mainTexture = itemTexture;

		if ( row._instantuseable > 0 )
			spriteUseBtn.color = activeColor;
		else 
			spriteUseBtn.color = dimColor;

		if ( row._removepossible > 0 )
			spriteRemoveBtn.color = activeColor;
		else 
			spriteRemoveBtn.color = dimColor;
	}

	/// <summary>
	/// False when the cursor sits on an empty slot; IsRemovePossible below does the same with the
	/// _removepossible flag.
	/// </summary>
	public bool IsUseable()
	{
		if ( selectedItemNum >= _InventoryItemList.Count )
			return false;

		return ( _InventoryItemList[selectedItemNum].itemRow._instantuseable > 0 ) ? true : false;
	}

	public bool IsRemovePossible()
	{
		if ( selectedItemNum >= _InventoryItemList.Count )
			return false;

		return ( _InventoryItemList[selectedItemNum].itemRow._removepossible > 0 ) ? true : false;
	}

	/// <summary>
	/// Sizes are applied as the labels' local scale, 2 smaller for Korean (title 32 becomes 30),
	/// and only to labels carrying a LocalizationLabel whose CheckSettingFontSize returns false.
	/// </summary>
	private void InitFontSize()
	{
		float addFontSize = 0.0f;

		if ( ApplicationManager.forceLanguege == ApplicationManager.E_Languege.Korean )
			addFontSize -= 2.0f;
		
		var titleLocal = itemTitle.GetComponent<LocalizationLabel>();
		var desc1Local = itemDes1.GetComponent<LocalizationLabel>();
		var desc2local = itemDes2.GetComponent<LocalizationLabel>();
		
		if ( null != titleLocal && false == titleLocal.CheckSettingFontSize() )
			itemTitle.transform.localScale= new Vector3( titleFontSize + addFontSize,
			                                             titleFontSize + addFontSize,
			                                             1.0f );
		
		if ( null != desc1Local && false == desc1Local.CheckSettingFontSize() )
			itemDes1.transform.localScale = new Vector3( des1FontSize + addFontSize,
			                                            des1FontSize + addFontSize,
			                                            1.0f );
		
		if ( null != desc2local && false == desc2local.CheckSettingFontSize() )
			itemDes2.transform.localScale = new Vector3( des2FontSize + addFontSize,
			                                            des2FontSize + addFontSize,
			                                            1.0f );
	}

	public void Init( List<Item> InvenItemList, int initItemSelectNum )
	{
		InitFontSize();

		// Without the grid script nothing else is set up, not even the bag title.
		if ( null == itemGroupPosScript )
			return;

		bagTitle.text = string.Empty;

		if ( eInvenType == InventoryManager.E_InvenType.Inner )
			bagTitle.text = DBRoader.Instance.GetText( SettingManager.StringDefineInstance.InnerPocketText );
		else if ( eInvenType == InventoryManager.E_InvenType.Outer )
			bagTitle.text = DBRoader.Instance.GetText( SettingManager.StringDefineInstance.OuterPocketText );

		_InventoryItemList = InvenItemList;

		// Must run before GetItemPos, since slot positions come from the objects it creates.
		itemGroupPosScript.Init();

		if ( null == _InventoryItemList || 0 == _InventoryItemList.Count )
		{
			selectedItemNum = 0;
		}
		else
		{
			selectedItemNum = initItemSelectNum;

			// An out-of-range start index falls back to the first slot, e.g. 5 with three items
			// becomes 0.
			if ( selectedItemNum < 0 || selectedItemNum >= _InventoryItemList.Count )
			{
				selectedItemNum = 0;
			}
		}

		goSelectedItem.transform.position = itemGroupPosScript.GetItemPos( selectedItemNum );

		ResetInventory();
	}

	public void ResetInventory() 
	{
		if ( null == _InventoryItemList )
        {
			Utility.LogError( "_InventoryItemList == null" );
			return;
		}
	
		// Every slot is hidden first so slots of items removed since the last draw go dark.
		itemGroupPosScript.SetHideItem();

		for ( int i = 0; i < _InventoryItemList.Count; i++ )
		{
			itemGroupPosScript.SetItemActive( i, true );
			itemGroupPosScript.SetSpriteName( i, _InventoryItemList[i].id );
		}

		ResetItemDes();
	}

	public void Show()
	{
		gameObject.SetActive( true );
	}

	public void Hide()
	{
		gameObject.SetActive( false );
	}

	/// <summary>
	/// The used item is then removed with its whole count.
	/// </summary>
	public void UseItem()
	{
		if ( _InventoryItemList.Count <= selectedItemNum )
			return;

		Utility.Log( "UseItem:" + selectedItemNum );

		_InventoryItemList[selectedItemNum].Use();
		RemoveItem();
	}

    public void RemoveItem() 
    {
		if ( _InventoryItemList.Count <= selectedItemNum )
			return;

		if ( 0 == _InventoryItemList[selectedItemNum].count )
		{
			Utility.LogWarning( "itemNum:" + selectedItemNum + " itemId:" + _InventoryItemList[selectedItemNum].id + " itemCount:" + _InventoryItemList[selectedItemNum].count );
			return;
		}

		Utility.Log( "RemoveItem:" + selectedItemNum + " removeItemCount:" + _InventoryItemList[selectedItemNum].count );

		ItemManager.Instance.RemoveItem( 
		                                _InventoryItemList[selectedItemNum].id, 
		                                _InventoryItemList[selectedItemNum].count );

		// Drops the first entry whose count is zero or less; if none is, FirstOrDefault gives null
		// and Remove changes nothing. The index is kept, so it lands on the next item or an empty
		// slot.
		var removeItemTarget = _InventoryItemList.FirstOrDefault( t => t.count <= 0 );
		_InventoryItemList.Remove( removeItemTarget );
		removeItemTarget = null;

        ItemManager.Instance.ResetItemViewInfo();

        ResetInventory();
    }

	/// <summary>
	/// Bounds come from the slot count, not the item count. With 5 per row and 20 slots: RIGHT from
	/// 4 gives 5, the next row's start; UP from 7 gives 2; DOWN from 17 would give 22 and is
	/// ignored.
	/// </summary>
	public void MoveSelected( E_MovePos eMovePos )
	{
		switch( eMovePos )
		{
		case E_MovePos.LEFT:
			if ( selectedItemNum > 0 )
				selectedItemNum--;
			break;
		case E_MovePos.RIGHT:
			if ( selectedItemNum < itemGroupPosScript.GetMaxCount() - 1 )
				selectedItemNum++;
			break;
		case E_MovePos.UP:
			if ( selectedItemNum - itemGroupPosScript.GetNextLineCount() >= 0 )
				selectedItemNum -= itemGroupPosScript.GetNextLineCount();
			break;
		case E_MovePos.DOWN:
			if ( selectedItemNum + itemGroupPosScript.GetNextLineCount() < itemGroupPosScript.GetMaxCount() )
				selectedItemNum += itemGroupPosScript.GetNextLineCount();
			break;
		}

		goSelectedItem.transform.position = itemGroupPosScript.GetItemPos( selectedItemNum );

		ResetItemDes();
	}

	/// <summary>
	/// Finds the slot by exact position equality; with no match the index stays as it was while the
	/// cursor still moves to the clicked object.
	/// </summary>
	private void ClickItemObject( GameObject go )
	{		
		for ( int i = 0; i < itemGroupPosScript.GetMaxCount(); i++ )
		{
			if ( itemGroupPosScript.GetItemPos( i ).Equals( go.transform.position ) )
			{
				selectedItemNum = i;
				break;
			}
		}

		goSelectedItem.transform.position = go.transform.position;
		ResetItemDes();
	}
}
