// Stand-in for Unity's Resources (Unity does not run here): prefabs from Resources/<path>.prefab.json, blank textures (.png) and clips (.wav).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		internal static void ClearCache()
		{
			cache.Clear();
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		// A prefab answers for GameObject, Object or a component type on its root; missing or other type: null.
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset = LoadAsset(path);
			if (asset == null)
			{
				return null;
			}
			if (systemTypeInstance.IsInstanceOfType(asset))
			{
				return asset;
			}
			GameObject prefab = asset as GameObject;
			if (prefab != null && typeof(Component).IsAssignableFrom(systemTypeInstance))
			{
				return prefab.GetComponent(systemTypeInstance);
			}
			return null;
		}

		private static Object LoadAsset(string path)
		{
			Object asset;
			if (cache.TryGetValue(path, out asset))
			{
				return asset;
			}
			string file = Path.Combine(EngineLoop.ResourcesRoot, path);
			if (File.Exists(file + ".prefab.json"))
			{
				return PrefabLoader.Load(file + ".prefab.json", path, cache);
			}
			if (File.Exists(file + ".png"))
			{
				asset = new Texture2D();
			}
			else if (File.Exists(file + ".wav"))
			{
				asset = new AudioClip();
			}
			else
			{
				return null;
			}
			asset.name = Path.GetFileName(path);
			cache[path] = asset;
			return asset;
		}
	}
}
