/*
 * Shows the minimap as pages, one per map row whose opening quest is cleared and closing quest is
 * not. Show builds that list in LoadDB, loads each page prefab hidden under tmMiniMapGroup and
 * collects its MiniMapObject markers; ActiveMiniMap then shows the page at currentViewMiniMapNum,
 * sets the arrows and places the player marker. The index into openMiniMapRowList is the page
 * number throughout, and the left and right keys page through it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class MiniMapManger : UiBase 
{
	[SerializeField]
	private Transform tmMiniMapGroup;

	[SerializeField]
	private GameObject goPlayerPos;

	[SerializeField]
	private GameObject goLeftArrow;
	[SerializeField]
	private GameObject goRightArrow;

	[SerializeField]
	private int currentViewMiniMapNum;
	/// <summary>
	/// Page index of the loaded scene; currentViewMiniMapNum is the page on screen.
	/// </summary>
	[SerializeField]
	private int currentSceneMiniMapNum;


	private List<MiniMapObject> currentMiniMapCheckList = new List<MiniMapObject>();
	private List<MiniMapInfo> openMiniMapRowList = new List<MiniMapInfo>();

	private string currentSceneName = string.Empty;

	/// <summary>
	/// Pairs a map row with the page object loaded for it.
	/// </summary>
	private class MiniMapInfo
	{
		public GoogleFu.MiniMapListRow row;
		public GameObject go;
	}

	public override void Show()
	{
		if ( null == goPlayerPos )
		{
			Utility.LogError( "goPlayerPos Null" );
			return;
		}

		// Compared with each row's _usescenename to find the scene's page and to decide whether
		// the player marker shows.
		currentSceneName = Application.loadedLevelName;

		if ( false == LoadDB() )
			return;

		// Map Load
		{
			for ( int i = 0; i < openMiniMapRowList.Count; i++ )
			{
				string path = "Prefab/UI/MiniMap/Scene/" + openMiniMapRowList[i].row._mapname;

				GameObject miniMapGo = Instantiate( Resources.Load( path ) as GameObject ) as GameObject;

				if ( null == miniMapGo )
				{
					Utility.LogError( "Load Fail :" + path );
					return;
				}

				miniMapGo.transform.parent = tmMiniMapGroup;
				miniMapGo.transform.localPosition = Vector3.zero;

				openMiniMapRowList[i].go = miniMapGo;

				miniMapGo.SetActive( false );
			}
		}

		for ( int i = 0; i < openMiniMapRowList.Count; i++ )
		{
			MiniMapObject[] scripts = null;

			// Each page prefab needs a child named MapGroup; the pages are inactive here, so the
			// marker search must include inactive objects.
			GameObject parentGroup = openMiniMapRowList[i].go.transform.FindChild( "MapGroup" ).gameObject;

			scripts = parentGroup.GetComponentsInChildren<MiniMapObject>( true );

			for ( int j = 0; j < scripts.Length; j++ )
			{
				scripts[j].Init();

				// Both numbers are equal right after LoadDB, so every page's markers are collected;
				// ResetPlayerPosition searches those of the page on screen.
				if ( currentViewMiniMapNum == currentSceneMiniMapNum )
					currentMiniMapCheckList.Add( scripts[j] );
			}
		}
			
		ActiveMiniMap();

		UiManager.Instance.PlayerUIShowMode( true );

		StartCoroutine( "KeyInputCoroutine" );
	}

	public override void Hide()
	{
		UiManager.Instance.PlayerUIShowMode( false );
		StopCoroutine( "KeyInputCoroutine" );

		Destroy( gameObject );
	}

	/// <summary>
	/// Hides only the first active page other than the one on screen; it runs 0.1 seconds after the
	/// new page is shown, so the old one stays until then.
	/// </summary>
	private void NotViewMiniMapOff()
	{
		for ( int i = 0; i < openMiniMapRowList.Count; i ++ )
		{
			if ( openMiniMapRowList[i].go.activeSelf &&
			     currentViewMiniMapNum != i )
			{
				openMiniMapRowList[i].go.SetActive( false );
				break;
			}
		}
	}

	private void ActiveMiniMap()
	{
		for ( int i = 0; i < openMiniMapRowList.Count; i++ )
		{
			if ( currentViewMiniMapNum == i )
			{
				openMiniMapRowList[i].go.SetActive( true );
				break;
			}
		}

		Invoke( "NotViewMiniMapOff", 0.1f );

		goLeftArrow.gameObject.SetActive( true );
		goRightArrow.gameObject.SetActive( true );

		// With one page both arrows are hidden, since 0 is also the last index.
		if ( 0 == currentViewMiniMapNum )
			goLeftArrow.gameObject.SetActive( false );

		if ( currentViewMiniMapNum == openMiniMapRowList.Count - 1 )
			goRightArrow.gameObject.SetActive( false );

		ResetPlayerPosition();
	}

	private void LeftMap()
	{
		if ( currentViewMiniMapNum - 1 >= 0 )
		{
			currentViewMiniMapNum--;
			ActiveMiniMap();
		}
	}

	private void RightMap()
	{
		if ( currentViewMiniMapNum + 1 < openMiniMapRowList.Count )
		{
			currentViewMiniMapNum++;
			ActiveMiniMap();
		}
	}

	private void ResetPlayerPosition()
	{
		goPlayerPos.SetActive( false );

		// The player marker shows only on the page of the loaded scene.
		if ( openMiniMapRowList[currentViewMiniMapNum].row._usescenename.Equals( currentSceneName ) )
		{
			var goPlayer = GameObject.FindGameObjectWithTag( "Player" );
			var mapChecker = goPlayer.GetComponentInChildren<MapCheckManager>();

			// The marker goes to the first check point of the page on screen whose name matches the
			// player's current area; no match leaves it hidden.
			var targetPos = currentMiniMapCheckList.FirstOrDefault( t => t.transform.IsChildOf( openMiniMapRowList[currentViewMiniMapNum].go.transform ) && t.GetMapName().Equals( mapChecker.currentMapName ) );

			if ( null != targetPos )
			{
				goPlayerPos.SetActive( true );
				goPlayerPos.transform.position = targetPos.GetMiniMapPosition();
			}
		}
	}

	private bool LoadDB()
	{
		var currentMiniMapDB = DBRoader.Instance.GetMiniMapListDB();

		if ( null == currentMiniMapDB )
		{
			Utility.LogError( "miniMapDB Null" );
			return false;
		}

		Dictionary<int, GoogleFu.MiniMapListRow> tmpMiniMapDict = new Dictionary<int, GoogleFu.MiniMapListRow>();

		for ( int i = 0; i < currentMiniMapDB.Rows.Count; i++ )
		{
			// Open and close quest ids are comma lists paired by position; a page is active if any
			// pair has its open quest cleared and its close quest not. With open A,B and close
			// C,D, the pair B,D is checked first.
			string[] openQuestArray  = currentMiniMapDB.Rows[i]._openquestids.Split( ',' );
			string[] closeQuestArray = currentMiniMapDB.Rows[i]._closequestids.Split( ',' );

			bool isOpenMiniMap = false;
			bool isClearMiniMap = false;

			bool isActiveMiniMap = false;

			for ( int j = openQuestArray.Length - 1; j >= 0; j-- )
			{
				isOpenMiniMap = QuestManager.Instance.IsClearQuest( openQuestArray[j] );
				isClearMiniMap = QuestManager.Instance.IsClearQuest( closeQuestArray[j] );

				if ( isOpenMiniMap && false == isClearMiniMap )
				{
					isActiveMiniMap = true;
					break;
				}
			}

			// Keyed by sort value, so active rows need distinct sort values; Add throws on a
			// repeated key.
			if ( isActiveMiniMap  )	
					tmpMiniMapDict.Add( currentMiniMapDB.Rows[i]._sortvalue, currentMiniMapDB.Rows[i] );
		}

		openMiniMapRowList.Clear();

		// Orders pages by sort value, picking up only values 0 to Rows.Count - 1: with five rows
		// and active values 1, 3 and 7, the pages are 1 then 3 and 7 is left out.
		for ( int i = 0; i < currentMiniMapDB.Rows.Count; i++ )
		{
			if ( tmpMiniMapDict.ContainsKey( i ) )
			{
				MiniMapInfo tmpMiniMapInfo = new MiniMapInfo();

				tmpMiniMapInfo.row = tmpMiniMapDict[i];

				openMiniMapRowList.Add( tmpMiniMapInfo );
			}
		}

		// With no page for the loaded scene, currentSceneMiniMapNum keeps its earlier value.
		for ( int i = 0; i < openMiniMapRowList.Count; i++ )
		{
			if ( openMiniMapRowList[i].row._usescenename.Equals( currentSceneName ) )
			{
				currentSceneMiniMapNum = i;
				break;
			}
		}
		
		currentViewMiniMapNum = currentSceneMiniMapNum;

		return true;
	}

	/// <summary>
	/// Polls the left and right keys until Hide stops the coroutine by name.
	/// </summary>
	private IEnumerator KeyInputCoroutine()
	{
		bool isExit = false;

		while ( false == isExit )
		{
			yield return new WaitForSeconds( 0.01f );

			if ( SettingManager.PlayerInstance().OnLeftKey( true ) )
			{
				LeftMap();
			}

			if ( SettingManager.PlayerInstance().OnRightKey( true ) )
			{
				RightMap();
			}
		}
	}
}
