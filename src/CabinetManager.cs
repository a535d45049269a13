using UnityEngine;

/// <summary>
/// Parent of a cabinet's HIDE_MOVE_CABINET zone. InEvent is the cabinet's "in use" object (e.g. the closed
/// door drawn while somebody is inside): the zone's switch objects turn it on, the zone turns it off when
/// the cabinet event ends.
/// </summary>
public class CabinetManager : MonoBehaviour
{
	public GameObject InEvent;
}
