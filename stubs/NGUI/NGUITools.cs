// Stand-in for NGUI's NGUITools (NGUI 2.x): only the members the game calls.
using UnityEngine;

public static class NGUITools
{
	// A new empty child at local zero with scale one.
	public static GameObject AddChild(GameObject parent)
	{
		return Attach(parent, new GameObject());
	}

	// A clone of the prefab as a child at local zero with scale one.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		return Attach(parent, (GameObject)Object.Instantiate(prefab));
	}

	private static GameObject Attach(GameObject parent, GameObject child)
	{
		if (parent != null)
		{
			Transform childTransform = child.transform;
			childTransform.parent = parent.transform;
			childTransform.localPosition = Vector3.zero;
			childTransform.localScale = Vector3.one;
		}
		return child;
	}
}
