using UnityEngine;

/// <summary>
/// Shared helpers: logging through Debug, the plain callback type and NGUI button wiring.
/// </summary>
public static class Utility
{
	public delegate void EventFunc();

	public static void Log(string message)
	{
		Debug.Log(message);
	}

	public static void LogWarning(string message)
	{
		Debug.LogWarning(message);
	}

	public static void LogError(string message)
	{
		Debug.LogError(message);
	}

	/// <summary>
	/// Makes source clickable: a trigger BoxCollider (sizeX by sizeY in source's local units, so a
	/// sprite is covered by 1 x 1 and a label by its width in characters) and a UIButtonMessage that
	/// sends functionName to target on trigger.
	/// </summary>
	public static void SetButtonMessage(GameObject source, GameObject target, string functionName, UIButtonMessage.Trigger trigger, float sizeX = 1f, float sizeY = 1f)
	{
		BoxCollider boxCollider = source.GetComponent<BoxCollider>();
		if (boxCollider == null)
		{
			boxCollider = source.AddComponent<BoxCollider>();
		}
		boxCollider.isTrigger = true;
		boxCollider.size = new Vector3(sizeX, sizeY, 1f);

		UIButtonMessage buttonMessage = source.AddComponent<UIButtonMessage>();
		buttonMessage.target = target;
		buttonMessage.functionName = functionName;
		buttonMessage.trigger = trigger;
	}
}
