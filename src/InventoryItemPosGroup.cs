/*
 * Builds and serves the slot grid for an inventory page. Init clones the template object into
 * maxCount hidden slots laid out in rows of nextLineCount; the other methods toggle slots, set
 * their sprite and report their world positions.
 */
using UnityEngine;
using System.Collections.Generic;

public class InventoryItemPosGroup : MonoBehaviour 
{
	[SerializeField]
	private GameObject goItemStartPos;
	[SerializeField]
	private int maxCount;
	[SerializeField]
	private int nextLineCount;

	[SerializeField]
	private float width;
	[SerializeField]
	private float height;

	private List<GameObject> ItemObjectList = new List<GameObject>();

	public void Init()
	{
		if ( null == goItemStartPos )
			return;

		// A zero maxCount takes the bag size from ItemManager.
		if ( 0 == maxCount )
			maxCount = ItemManager.Instance.GetMaxBagItemCount();

		// The template is hidden so only its clones show.
		goItemStartPos.SetActive( false );

		int columnCount = 0;
		int rowCount = 0;

		if ( null == ItemObjectList )
		{
			ItemObjectList = new List<GameObject>();
		}
		else if ( ItemObjectList.Count >= maxCount )
		{
			return;
		}

		// Rows run downward: with nextLineCount 4, width 50 and height 60, slot 5 is column 1, row
		// -1, at start.x + 50 and start.y - 60.
		for ( int i = 0; i < maxCount; i++ )
		{
			Vector3 itemPos = new Vector3( 
						                    goItemStartPos.transform.position.x + ( columnCount * width ),
                                            goItemStartPos.transform.position.y + ( rowCount * height ),
						 					goItemStartPos.transform.position.z 
						 				);

			GameObject itemObject = Instantiate( goItemStartPos ) as GameObject;

			itemObject.transform.parent = transform;
			itemObject.transform.position = itemPos;
			itemObject.name = "item_" + i;
        	
			ItemObjectList.Add( itemObject );

			itemObject.SetActive( false );

			columnCount++;

			if ( columnCount >= nextLineCount )
			{
				columnCount = 0;
				rowCount--;
			}
		}
	}

	public void SetHideItem()
	{
		for ( int i = 0; i < ItemObjectList.Count; i++ ) 
			ItemObjectList[i].SetActive( false );
	}

	public void SetItemActive( int pos, bool isActive )
	{
		try
		{
			ItemObjectList[pos].SetActive( isActive );
		}
		catch ( UnityException e )
		{
			Utility.LogError( e.ToString() );
		}
	}

	public void SetSpriteName( int pos, string spriteName )
	{
		try
		{
			// Uses the first UISprite found among the slot's children, inactive ones included.
			UISprite targetSprite = ItemObjectList[pos].GetComponentsInChildren<UISprite>( true )[0];
			targetSprite.spriteName = spriteName;
			targetSprite.MakePixelPerfect();
		}
		catch ( UnityException e )
		{
			Utility.LogError( e.ToString() );
		}
	}

	public Vector3 GetItemPos( int pos )
	{
		// An index past the last slot yields Vector3.zero.
		if ( pos >= ItemObjectList.Count )
			return Vector3.zero;

		return ItemObjectList[pos].transform.position;
	}

	public int GetMaxCount()
	{
		return maxCount;
	}

	public int GetNextLineCount()
	{
		return nextLineCount;
	}
}
