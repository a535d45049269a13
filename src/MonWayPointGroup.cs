using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A monster's route (tagged "WayPointGroup"): its children tagged "WayPoint" with MonWayPoint, in child order.
/// </summary>
public class MonWayPointGroup : MonoBehaviour
{
	// Points reached before the monster leaves the route; 0 or less: endless.
	public int MoveTotalCount;

	// Back and forth (0,1,2,1,0...) instead of round (0,1,2,0...).
	[SerializeField]
	private bool isReverse = false;

	// Route taken after MoveTotalCount points; none: the patrol route of the player's map.
	[SerializeField]
	private GameObject nextWayPointGroup = null;

	// A patrol route is chosen by the map the player is in; other routes are taken only on purpose
	// (scouting, NPC walks).
	[SerializeField]
	private bool isPatrolWayPointGroup = true;

	public bool GetIsReverse()
	{
		return isReverse;
	}

	public int GetMoveTotalCount()
	{
		return MoveTotalCount;
	}

	public GameObject GetNextWayPointGroup()
	{
		return nextWayPointGroup;
	}

	public bool IsPatrolWayPointGroup()
	{
		return isPatrolWayPointGroup;
	}

	public int GetWayPointTotalCount()
	{
		return GetWayPointList().Count;
	}

	public string GetWayPointCurrentMapName(int index)
	{
		List<MonWayPoint> wayPointList = GetWayPointList();
		if (index < 0 || index >= wayPointList.Count)
		{
			return string.Empty;
		}

		return wayPointList[index].GetCurrentMapName();
	}

	// The same points MonControl walks: children tagged "WayPoint" with a MonWayPoint.
	private List<MonWayPoint> GetWayPointList()
	{
		List<MonWayPoint> wayPointList = new List<MonWayPoint>();

		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform child = transform.GetChild(i);
			MonWayPoint wayPoint = child.GetComponent<MonWayPoint>();

			if ("WayPoint" == child.tag && wayPoint != null)
			{
				wayPointList.Add(wayPoint);
			}
		}

		return wayPointList;
	}
}
