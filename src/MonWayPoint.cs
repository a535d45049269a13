using UnityEngine;

/// <summary>
/// One point of a monster's route (child of a MonWayPointGroup, tagged "WayPoint").
/// </summary>
public class MonWayPoint : MonoBehaviour
{
	// Tile the point stands on; none: the point is this object's own position (in no map).
	public GameObject Tile;

	public Vector3 GetPosition()
	{
		if (Tile == null)
		{
			return transform.position;
		}

		return PositionOnTile(Tile);
	}

	/// <summary>
	/// Where a monster (or NPC) stands on a tile: the same offsets as on a door target
	/// (MonControl.ChaseMoveMapToPlayer).
	/// </summary>
	public static Vector3 PositionOnTile(GameObject tile)
	{
		Vector3 tilePosition = tile.transform.position;
		return new Vector3(tilePosition.x,
			tilePosition.y + SettingManager.EtcObjectInstance().monsterPositionBaseY,
			tilePosition.z + SettingManager.EtcObjectInstance().monsterPositionBaseZ);
	}

	/// <summary>
	/// Name of the map the point is in, as MapCheckManager names maps.
	/// </summary>
	public string GetCurrentMapName()
	{
		if (Tile != null)
		{
			MapManager mapManager = Tile.GetComponentInParent<MapManager>();
			if (mapManager != null)
			{
				return mapManager.gameObject.name;
			}
		}

		return string.Empty;
	}
}
