// Stand-in for Unity's Resources (Unity does not run here): prefabs from Resources/<path>.prefab.json, blank textures (.png) and clips (.wav).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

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
			path = path.Replace('\\', '/').Trim('/');
			Object asset;
			if (cache.TryGetValue(path, out asset))
			{
				return asset;
			}
			string file = ResolveFile(path + ".prefab.json");
			if (file != null)
			{
				return PrefabLoader.Load(file, path, cache);
			}
			file = ResolveFile(path + ".png");
			if (file != null)
			{
				asset = new Texture2D(4, 4);
			}
			else
			{
				file = ResolveFile(path + ".wav");
				if (file != null)
				{
					asset = new AudioClip();
				}
			}
			if (asset == null)
			{
				return null;
			}
			asset.name = Path.GetFileName(path);
			cache[path] = asset;
			return asset;
		}

		// Unity's Resources paths are not case sensitive.
		private static string ResolveFile(string relativePath)
		{
			string current = EngineLoop.ResourcesRoot;
			string[] parts = relativePath.Split('/');
			for (int i = 0; i < parts.Length; i++)
			{
				string exact = Path.Combine(current, parts[i]);
				bool last = i == parts.Length - 1;
				if (last ? File.Exists(exact) : Directory.Exists(exact))
				{
					current = exact;
					continue;
				}
				if (!Directory.Exists(current))
				{
					return null;
				}
				string match = null;
				foreach (string entry in last ? Directory.GetFiles(current) : Directory.GetDirectories(current))
				{
					if (string.Equals(Path.GetFileName(entry), parts[i], StringComparison.OrdinalIgnoreCase))
					{
						match = entry;
						break;
					}
				}
				if (match == null)
				{
					return null;
				}
				current = match;
			}
			return current;
		}
	}
}
