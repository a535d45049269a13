/*
 * Records the attached box collider's starting size and center at startup, and exposes the
 * collision category chosen in the inspector to other scripts.
 */
using UnityEngine;

public class CharCollision : MonoBehaviour
{
	BoxCollider boxCollider;

    [SerializeField]
    E_CollisionState collisionState;

	[SerializeField]
	Vector3 originalSize = Vector3.zero;
	
	[SerializeField]
	Vector3 originalCenter = Vector3.zero;

    public enum E_CollisionState
    {
        NONE,
        SEARCH, //탐색(엄폐)
        DAMAGE //데미지
    }

	private void Start ()
	{
		boxCollider = transform.GetComponent<BoxCollider>();
		// Without a box collider it logs and stops, so the stored size and center keep their
		// serialized values.
		if(null == boxCollider)
		{
			Utility.LogError ("BoxCollider Null");
			return;
		}
		originalSize = boxCollider.size;
		originalCenter = boxCollider.center;
	}

    public E_CollisionState GetCollisionState()
    {
        return collisionState;
    }
}
