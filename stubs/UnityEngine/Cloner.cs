// Stand-in engine internals (Unity does not run here): Instantiate, a serialized copy of a GameObject tree.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static Object Instantiate(Object original)
		{
			if (original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject go = original as GameObject;
			Component component = original as Component;
			// Only a GameObject or Component is cloned here, and any other Object throws a
			// NullReferenceException at component.gameObject; Unity's Instantiate also copies
			// other Objects, such as materials.
			GameObject source = go ?? component.gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject clone;
			EngineLoop.BeginDefer();
			try
			{
				clone = CloneObject(source, null, map, pairs);
				clone.name = source.name + "(Clone)";
				clone.transform.localPositionValue = source.transform.position;
				foreach (KeyValuePair<Component, Component> pair in pairs)
				{
					Serializer.CopyFields(pair.Key, pair.Value, map);
				}
			}
			finally
			{
				EngineLoop.EndDefer();
			}
			return go != null ? clone : map[component];
		}

		private static GameObject CloneObject(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject clone = new GameObject(source.name);
			clone.activeSelfValue = source.activeSelfValue;
			clone.tag = source.tag;
			if (parent != null)
			{
				clone.transform.parentValue = parent;
				parent.children.Add(clone.transform);
			}
			clone.transform.localPositionValue = source.transform.localPositionValue;
			clone.transform.localScaleValue = source.transform.localScaleValue;
			map[source] = clone;
			map[source.transform] = clone.transform;
			foreach (Component component in source.components.ToArray())
			{
				if (component is Transform)
				{
					continue;
				}
				Component copy = EngineLoop.AddComponent(clone, component.GetType(), false);
				map[component] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(component, copy));
			}
			foreach (Transform child in source.transform.children.ToArray())
			{
				CloneObject(child.gameObject, clone.transform, map, pairs);
			}
			return clone;
		}
	}
}
