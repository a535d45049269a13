using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Trigger range on a monster child ("AttackRange", "DetectionRange"): tells whether a player collider
/// (CharCollision) of the asked state is inside.
/// </summary>
public class RangeCheck : MonoBehaviour
{
	// Player colliders that entered and have not left yet.
	private List<CharCollision> insideList = new List<CharCollision>();

	void OnTriggerEnter(Collider other)
	{
		CharCollision charCollision = other.GetComponent<CharCollision>();
		if (charCollision == null || insideList.Contains(charCollision))
		{
			return;
		}

		insideList.Add(charCollision);
	}

	void OnTriggerExit(Collider other)
	{
		CharCollision charCollision = other.GetComponent<CharCollision>();
		if (charCollision == null)
		{
			return;
		}

		insideList.Remove(charCollision);
	}

	/// <summary>
	/// A player collider of the SEARCH state (walk, run, light) is inside.
	/// </summary>
	public bool CheckOnSearch()
	{
		return CheckOnState(CharCollision.E_CollisionState.SEARCH);
	}

	/// <summary>
	/// A player collider of the DAMAGE state (the body) is inside.
	/// </summary>
	public bool CheckOnDamage()
	{
		return CheckOnState(CharCollision.E_CollisionState.DAMAGE);
	}

	private bool CheckOnState(CharCollision.E_CollisionState state)
	{
		// A collider switched off inside (MoveChar turns the walk/run/light colliders on and off) gets no
		// OnTriggerExit: it is dropped here, and switched on again inside it enters again.
		insideList.RemoveAll(charCollision => IsLive(charCollision) == false);

		for (int i = 0; i < insideList.Count; ++i)
		{
			if (insideList[i].GetCollisionState() == state)
			{
				return true;
			}
		}

		return false;
	}

	private bool IsLive(CharCollision charCollision)
	{
		if (charCollision == null || charCollision.gameObject.activeInHierarchy == false)
		{
			return false;
		}

		Collider collider = charCollision.GetComponent<Collider>();
		return collider != null && collider.enabled;
	}
}
