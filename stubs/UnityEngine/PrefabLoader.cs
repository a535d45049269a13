// Stand-in engine internals (Unity does not run here): reads Resources/**/*.prefab.json into a prefab (a GameObject tree outside the scene).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	internal static class PrefabLoader
	{
		private class Context
		{
			internal GameObject root;
			internal string file;
		}

		private static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

		internal static GameObject Load(string file, string path, Dictionary<string, Object> cache)
		{
			JsonDocument document;
			try
			{
				document = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
			}
			catch (JsonException e)
			{
				Debug.LogError("[prefab] " + file + ": " + e.Message);
				return null;
			}
			Context context = new Context();
			context.file = file;
			List<KeyValuePair<Component, JsonElement>> fields = new List<KeyValuePair<Component, JsonElement>>();
			EngineLoop.BeginAsset();
			try
			{
				context.root = BuildObject(document.RootElement, null, fields, context);
			}
			finally
			{
				EngineLoop.EndAsset();
			}
			cache[path] = context.root;
			foreach (KeyValuePair<Component, JsonElement> entry in fields)
			{
				foreach (JsonProperty property in entry.Value.EnumerateObject())
				{
					SetJsonMember(entry.Key, property.Name, property.Value, context);
				}
			}
			return context.root;
		}

		private static GameObject BuildObject(JsonElement e, Transform parent, List<KeyValuePair<Component, JsonElement>> fields, Context context)
		{
			JsonElement value;
			GameObject go = new GameObject(e.TryGetProperty("name", out value) ? value.GetString() : "GameObject");
			if (parent != null)
			{
				go.transform.SetParent(parent, false);
			}
			if (e.TryGetProperty("active", out value))
			{
				go.activeSelfValue = value.GetBoolean();
			}
			if (e.TryGetProperty("tag", out value))
			{
				go.tag = value.GetString();
			}
			if (e.TryGetProperty("localPosition", out value))
			{
				go.transform.localPosition = (Vector3)FromJson(value, typeof(Vector3), context);
			}
			if (e.TryGetProperty("position", out value))
			{
				go.transform.position = (Vector3)FromJson(value, typeof(Vector3), context);
			}
			if (e.TryGetProperty("scale", out value))
			{
				go.transform.localScale = (Vector3)FromJson(value, typeof(Vector3), context);
			}
			if (e.TryGetProperty("components", out value))
			{
				foreach (JsonElement entry in value.EnumerateArray())
				{
					string typeName = entry.GetProperty("type").GetString();
					Type type = ResolveType(typeName);
					if (type == null)
					{
						Debug.LogError("[prefab] " + context.file + ": no component type " + typeName);
						continue;
					}
					Component component = ClaimRequired(go, type);
					if (component == null)
					{
						component = type == typeof(Transform) ? go.transform : go.AddComponent(type);
					}
					if (component == null)
					{
						continue;
					}
					JsonElement enabled;
					if (entry.TryGetProperty("enabled", out enabled))
					{
						Serializer.SetMember(component, "enabled", enabled.GetBoolean());
					}
					JsonElement componentFields;
					if (entry.TryGetProperty("fields", out componentFields))
					{
						fields.Add(new KeyValuePair<Component, JsonElement>(component, componentFields));
					}
				}
			}
			if (e.TryGetProperty("children", out value))
			{
				foreach (JsonElement child in value.EnumerateArray())
				{
					BuildObject(child, go.transform, fields, context);
				}
			}
			return go;
		}

		// A component that RequireComponent already added stands for the prefab's own entry of that type.
		private static Component ClaimRequired(GameObject go, Type type)
		{
			foreach (Component c in go.components)
			{
				if (c.autoAdded && c.GetType() == type)
				{
					c.autoAdded = false;
					return c;
				}
			}
			return null;
		}

		// "MonSpawn" or "GoogleFu.DialogueText": a type of any loaded assembly.
		internal static Type ResolveType(string name)
		{
			Type found;
			if (typeCache.TryGetValue(name, out found))
			{
				return found;
			}
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try
				{
					types = assembly.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = e.Types;
				}
				foreach (Type t in types)
				{
					if (t == null || !typeof(Component).IsAssignableFrom(t) || (t.FullName != name && t.Name != name))
					{
						continue;
					}
					if (found == null || t.FullName == name)
					{
						found = t;
					}
				}
			}
			if (found != null)
			{
				typeCache[name] = found;
			}
			return found;
		}

		private static void SetJsonMember(object target, string name, JsonElement value, Context context)
		{
			Type memberType = Serializer.MemberType(target.GetType(), name);
			if (memberType == null)
			{
				Debug.LogError("[prefab] " + context.file + ": no field " + name + " on " + target.GetType().Name);
				return;
			}
			try
			{
				Serializer.SetMember(target, name, FromJson(value, memberType, context));
			}
			catch (Exception e) when (e is ArgumentException || e is FormatException || e is InvalidOperationException || e is OverflowException || e is InvalidCastException)
			{
				Debug.LogError("[prefab] " + context.file + ": field " + name + " on " + target.GetType().Name + ": " + e.Message);
			}
		}

		private static object FromJson(JsonElement e, Type type, Context context)
		{
			if (e.ValueKind == JsonValueKind.Null)
			{
				return null;
			}
			JsonElement path;
			if (e.ValueKind == JsonValueKind.Object && e.TryGetProperty("ref", out path))
			{
				return ResolveRef(path.GetString(), type, context);
			}
			if (e.ValueKind == JsonValueKind.Object && e.TryGetProperty("asset", out path))
			{
				string assetPath = path.GetString();
				if (assetPath.StartsWith("Resources/"))
				{
					assetPath = assetPath.Substring("Resources/".Length);
				}
				Object asset = Resources.Load(assetPath, type);
				if (asset == null)
				{
					Debug.LogError("[prefab] " + context.file + ": no " + type.Name + " asset at " + assetPath);
				}
				return asset;
			}
			if (type == typeof(string))
			{
				return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
			}
			if (type == typeof(bool))
			{
				return e.GetBoolean();
			}
			if (type.IsEnum)
			{
				return e.ValueKind == JsonValueKind.String ? Enum.Parse(type, e.GetString()) : Enum.ToObject(type, e.GetInt64());
			}
			if (type.IsPrimitive || type == typeof(decimal))
			{
				double number = e.ValueKind == JsonValueKind.String ? double.Parse(e.GetString(), CultureInfo.InvariantCulture) : e.GetDouble();
				return System.Convert.ChangeType(number, type, CultureInfo.InvariantCulture);
			}
			if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
			{
				Type elementType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				List<object> items = new List<object>();
				foreach (JsonElement item in e.EnumerateArray())
				{
					items.Add(FromJson(item, elementType, context));
				}
				return Serializer.Convert(items, type);
			}
			if (e.ValueKind == JsonValueKind.Array && type.IsValueType)
			{
				return StructFromArray(e, type);
			}
			if (e.ValueKind == JsonValueKind.Object && !typeof(Object).IsAssignableFrom(type))
			{
				object instance = Serializer.CreateInstance(type);
				if (!type.IsValueType)
				{
					Serializer.FillDefaults(instance);
				}
				foreach (JsonProperty property in e.EnumerateObject())
				{
					SetJsonMember(instance, property.Name, property.Value, context);
				}
				return instance;
			}
			throw new ArgumentException("cannot read " + e.ValueKind + " as " + type.Name);
		}

		// [x, y, z] for vectors, [r, g, b(, a)] for colours, [x, y, width, height] for rects.
		private static object StructFromArray(JsonElement e, Type type)
		{
			List<float> numbers = new List<float>();
			foreach (JsonElement item in e.EnumerateArray())
			{
				numbers.Add((float)item.GetDouble());
			}
			object instance = Activator.CreateInstance(type);
			if (type == typeof(Color) && numbers.Count == 3)
			{
				numbers.Add(1f);
			}
			if (type == typeof(Rect))
			{
				return new Rect(Get(numbers, 0), Get(numbers, 1), Get(numbers, 2), Get(numbers, 3));
			}
			FieldInfo[] fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public);
			for (int i = 0; i < fields.Length && i < numbers.Count; i++)
			{
				fields[i].SetValue(instance, System.Convert.ChangeType(numbers[i], fields[i].FieldType, CultureInfo.InvariantCulture));
			}
			return instance;
		}

		private static float Get(List<float> numbers, int index)
		{
			return index < numbers.Count ? numbers[index] : 0f;
		}

		// { "ref": "a/b" }: the object at that path under the prefab root ("" is the root), or its component of the field's type.
		private static object ResolveRef(string path, Type type, Context context)
		{
			Transform target = string.IsNullOrEmpty(path) ? context.root.transform : context.root.transform.Find(path);
			if (target == null)
			{
				Debug.LogError("[prefab] " + context.file + ": no object at ref " + path);
				return null;
			}
			if (type == typeof(GameObject) || type == typeof(Object))
			{
				return target.gameObject;
			}
			Component component = target.gameObject.GetComponent(type);
			if (component == null)
			{
				Debug.LogError("[prefab] " + context.file + ": no " + type.Name + " at ref " + path);
			}
			return component;
		}
	}
}
