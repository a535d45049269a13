using UnityEngine;

/// <summary>
/// A map's place on a minimap page (under the page's "MapGroup"): the player marker is put on it while the
/// player is in that map.
/// </summary>
public class MiniMapObject : MonoBehaviour
{
	// Map this marker stands for (a child name of "Map", e.g. "Ward").
	[SerializeField]
	private string mapName = string.Empty;

	public void Init()
	{
		// A marker without a map name stands for the map it is named after.
		if (string.IsNullOrEmpty(mapName))
		{
			mapName = gameObject.name;
		}
	}

	public string GetMapName()
	{
		return mapName;
	}

	public Vector3 GetMiniMapPosition()
	{
		return transform.position;
	}
}
