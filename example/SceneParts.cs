// Example host (Unity's part, not game code): makes scene objects the way Unity loads a scene.
using UnityEngine;

/// <summary>
/// Small makers for the scene builders: objects under a parent, components with their serialized
/// fields set as the prefab loader sets them, colliders, NGUI widgets, and the kept "_DontDestroy".
/// </summary>
public static class SceneParts
{
	public const string DontDestroyName = "_DontDestroy";

	/// <summary>
	/// A new object under parent (null: a root) at localPosition.
	/// </summary>
	public static GameObject Make(string name, GameObject parent, Vector3 localPosition)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.SetParent(parent.transform, false);
		}
		go.transform.localPosition = localPosition;
		return go;
	}

	public static GameObject Make(string name, GameObject parent)
	{
		return Make(name, parent, Vector3.zero);
	}

	/// <summary>
	/// Adds T and sets its serialized fields from name/value pairs.
	/// </summary>
	public static T Add<T>(GameObject go, params object[] fields) where T : Component
	{
		T component = go.AddComponent<T>();
		Set(component, fields);
		return component;
	}

	public static void Set(Component component, params object[] fields)
	{
		for (int i = 0; i + 1 < fields.Length; i += 2)
		{
			EngineLoop.SetField(component, (string)fields[i], fields[i + 1]);
		}
	}

	public static void Box(GameObject go, Vector3 size, bool isTrigger)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = isTrigger;
	}

	public static UISprite Sprite(GameObject go, string spriteName)
	{
		UISprite sprite = go.AddComponent<UISprite>();
		sprite.spriteName = spriteName;
		return sprite;
	}

	/// <summary>
	/// A label object; with a text id it also gets a LocalizationLabel that fills it (and sizes it per
	/// language when the English and Korean sizes are given; NGUI 2 labels are sized by their scale).
	/// </summary>
	public static UILabel Label(GameObject parent, string name, Vector3 localPosition, string textId, float engSize = -1f, float korSize = -1f)
	{
		GameObject go = Make(name, parent, localPosition);
		UILabel label = go.AddComponent<UILabel>();
		if (string.IsNullOrEmpty(textId) == false)
		{
			Add<LocalizationLabel>(go, "textID", textId, "engSize", engSize, "korSize", korSize);
		}
		return label;
	}

	/// <summary>
	/// A button: sprite, collider, and a UIButtonMessage sending functionName to target on click.
	/// </summary>
	public static GameObject Button(GameObject parent, string name, Vector3 localPosition, string spriteName, GameObject target, string functionName)
	{
		GameObject go = Make(name, parent, localPosition);
		Sprite(go, spriteName);
		Box(go, new Vector3(100f, 40f, 1f), false);
		Add<UIButtonMessage>(go, "target", target, "functionName", functionName, "trigger", UIButtonMessage.Trigger.OnClick);
		return go;
	}

	/// <summary>
	/// The kept object with the managers that live across scenes; made only once (the first scene).
	/// </summary>
	public static GameObject EnsureDontDestroy()
	{
		GameObject root = GameObject.Find(DontDestroyName);
		if (root != null)
		{
			return root;
		}

		root = new GameObject(DontDestroyName);
		root.AddComponent<ApplicationManager>();
		root.AddComponent<SceneManagerComa>();
		root.AddComponent<DataManager>();
		root.AddComponent<AudioManager>();
		root.AddComponent<AchievementManager>();
		Add<LocalizationManager>(root, "localDB", Resources.Load("DB/LocalizationDB"));
		return root;
	}
}
