using UnityEngine;

/// <summary>
/// Base of objects that walk through door and stair zones on their own (monsters, NPCs).
/// EventNavigator binds itself here when such an object enters its zone and clears the binding when it leaves.
/// No Start/Update of its own: derived classes keep theirs.
/// </summary>
public class ObjectEventNavi : MonoBehaviour
{
	// The zone the object stands in; null when it stands in none.
	private EventNavigator eventNavi = null;

	public bool IsNullEventNavi()
	{
		return eventNavi == null;
	}

	/// <summary>
	/// null clears the binding; a zone calls EnterObjectEventNavi.
	/// </summary>
	public void SetEventNavi(EventNavigator navi)
	{
		eventNavi = navi;

		if (eventNavi != null)
		{
			EnterObjectEventNavi(eventNavi);
		}
	}

	public virtual void EnterObjectEventNavi(EventNavigator navi)
	{
	}
}
