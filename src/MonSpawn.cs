using UnityEngine;

/// <summary>
/// Spawn point of a monster or an NPC: its first child is the monster/NPC, placed on Tile whenever the
/// spawn point becomes active.
/// </summary>
public class MonSpawn : MonoBehaviour
{
	/// <summary>
	/// Kinds of NPC a scripted walk (EventNavigator MOVE_ANI_OBJECT) spawns; stored as NPCType.
	/// </summary>
	public enum E_NpcSpawnType
	{
		Nurse,
	}

	// Monster kind, 0..3: MonControl picks the appear sound from it.
	public int MonsterType;
	public int NPCType;
	public bool IsNPC;
	// Tile the monster/NPC stands on; none: it stays where it is.
	public GameObject Tile;

	void OnEnable()
	{
		if (transform.childCount == 0)
		{
			Utility.LogError("MonSpawn has no monster : " + gameObject.name);
			return;
		}

		Transform spawnObject = transform.GetChild(0);

		MonControl monControl = spawnObject.GetComponent<MonControl>();
		if (monControl != null)
		{
			monControl.IsNPC = IsNPC;
		}

		if (Tile == null)
		{
			return;
		}

		spawnObject.position = MonWayPoint.PositionOnTile(Tile);
	}
}
