// Stand-in for Unity's PlayerPrefs (Unity does not run here): one file, PlayerPrefs.json, in Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private class Entry
		{
			public string Type { get; set; }
			public string Value { get; set; }
		}

		private static Dictionary<string, Entry> values;

		internal static void ClearCache()
		{
			values = null;
		}

		private static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
		}

		private static Dictionary<string, Entry> Values
		{
			get
			{
				if (values == null)
				{
					string file = FilePath;
					values = File.Exists(file)
						? JsonSerializer.Deserialize<Dictionary<string, Entry>>(File.ReadAllText(file))
						: new Dictionary<string, Entry>();
				}
				return values;
			}
		}

		private static void Set(string key, string type, string value)
		{
			Values[key] = new Entry { Type = type, Value = value };
			// Every set writes the whole file at once; Unity keeps changes in memory until Save or
			// quit.
			Save();
		}

		private static string Get(string key, string type)
		{
			Entry entry;
			return Values.TryGetValue(key, out entry) && entry.Type == type ? entry.Value : null;
		}

		public static void SetInt(string key, int value)
		{
			Set(key, "int", value.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			string value = Get(key, "int");
			return value == null ? defaultValue : int.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, "float", value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			string value = Get(key, "float");
			return value == null ? defaultValue : float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
		}

		public static void SetString(string key, string value)
		{
			Set(key, "string", value ?? "");
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Get(key, "string") ?? defaultValue;
		}

		public static void Save()
		{
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}
	}
}
