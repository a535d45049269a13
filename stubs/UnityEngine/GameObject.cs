// Stand-in for Unity's GameObject (Unity does not run here): only the members the game calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool isAsset;
		internal bool keepOnLoad;
		private readonly Transform transformValue;
		private string tagValue = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			transformValue = new Transform();
			transformValue.owner = this;
			components.Add(transformValue);
			EngineLoop.RegisterGameObject(this);
		}

		public Transform transform
		{
			get { return transformValue; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public string tag
		{
			get { return tagValue; }
			// Any tag string is accepted here, with null or empty stored as "Untagged"; Unity
			// throws when the tag is not defined in its tag manager.
			set { tagValue = string.IsNullOrEmpty(value) ? "Untagged" : value; }
		}

		public bool activeSelf
		{
			get { return activeSelfValue; }
		}

		public bool activeInHierarchy
		{
			get
			{
				Transform parent = transformValue.parentValue;
				return activeSelfValue && (parent == null || parent.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfValue == value)
			{
				return;
			}
			bool wasActive = activeInHierarchy;
			activeSelfValue = value;
			EngineLoop.HierarchyActiveChanged(this, wasActive);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			return EngineLoop.AddComponent(this, componentType, true);
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component component in components)
			{
				if (type.IsInstanceOfType(component))
				{
					return component;
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component component in components)
			{
				if (component is T)
				{
					list.Add((T)(object)component);
				}
			}
			return list.ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		}

		public Component GetComponentInChildren(Type type, bool includeInactive = false)
		{
			if (!includeInactive && !activeInHierarchy)
			{
				return null;
			}
			Component found = GetComponent(type);
			if (found != null)
			{
				return found;
			}
			foreach (Transform child in transformValue.children)
			{
				found = child.gameObject.GetComponentInChildren(type, includeInactive);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			CollectInChildren(this, includeInactive, list);
			return list.ToArray();
		}

		private static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.activeInHierarchy)
			{
				return;
			}
			list.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transformValue.children)
			{
				CollectInChildren(child.gameObject, includeInactive, list);
			}
		}

		public T GetComponentInParent<T>()
		{
			for (Transform current = transformValue; current != null; current = current.parentValue)
			{
				if (current.gameObject.activeInHierarchy)
				{
					Component found = current.gameObject.GetComponent(typeof(T));
					if (found != null)
					{
						return (T)(object)found;
					}
				}
			}
			return default(T);
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		/// <summary>
		/// Messages reach the components here even when the object is inactive; Unity does not send
		/// messages to inactive objects.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (Component component in components.ToArray())
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (behaviour != null && !behaviour.isDestroyed && Messages.SendWithValue(behaviour, methodName, value))
				{
					received = true;
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		// "a/b" paths are matched from the end, as Unity does. Active objects only.
		public static GameObject Find(string name)
		{
			string[] segments = name.Split('/');
			foreach (GameObject go in EngineLoop.SceneObjects())
			{
				if (go.activeInHierarchy && MatchesPath(go, segments))
				{
					return go;
				}
			}
			return null;
		}

		private static bool MatchesPath(GameObject go, string[] segments)
		{
			Transform current = go.transformValue;
			for (int i = segments.Length - 1; i >= 0; i--)
			{
				if (current == null || current.gameObject.name != segments[i])
				{
					return false;
				}
				current = current.parentValue;
			}
			return true;
		}

		public static GameObject FindWithTag(string tag)
		{
			return FindGameObjectWithTag(tag);
		}

		/// <summary>
		/// A tag no object carries gives null here; Unity throws when the tag is not defined in its
		/// tag manager.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in EngineLoop.SceneObjects())
			{
				if (go.tagValue == tag && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in EngineLoop.SceneObjects())
			{
				if (go.tagValue == tag && go.activeInHierarchy)
				{
					list.Add(go);
				}
			}
			return list.ToArray();
		}
	}
}
