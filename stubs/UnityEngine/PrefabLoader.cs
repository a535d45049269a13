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
			catch (JsonException exception)
			{
				Debug.LogError("[prefab] " + file + ": " + exception.Message);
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

		private static GameObject BuildObject(JsonElement element, Transform parent, List<KeyValuePair<Component, JsonElement>> fields, Context context)
		{
			JsonElement value;
			GameObject go = new GameObject(element.TryGetProperty("name", out value) ? value.GetString() : "GameObject");
			if (parent != null)
			{
				go.transform.SetParent(parent, false);
			}
			if (element.TryGetProperty("active", out value))
			{
				go.activeSelfValue = value.GetBoolean();
			}
			if (element.TryGetProperty("tag", out value))
			{
				go.tag = value.GetString();
			}
			if (element.TryGetProperty("localPosition", out value))
			{
				go.transform.localPosition = (Vector3)FromJson(value, typeof(Vector3), context);
			}
			if (element.TryGetProperty("position", out value))
			{
				go.transform.position = (Vector3)FromJson(value, typeof(Vector3), context);
			}
			if (element.TryGetProperty("scale", out value))
			{
				go.transform.localScale = (Vector3)FromJson(value, typeof(Vector3), context);
			}
			if (element.TryGetProperty("components", out value))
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
					Component component = ClaimRequired(go, type) ?? go.AddComponent(type);
					JsonElement componentFields;
					if (entry.TryGetProperty("fields", out componentFields))
					{
						fields.Add(new KeyValuePair<Component, JsonElement>(component, componentFields));
					}
				}
			}
			if (element.TryGetProperty("children", out value))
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
			foreach (Component component in go.components)
			{
				if (component.autoAdded && component.GetType() == type)
				{
					component.autoAdded = false;
					return component;
				}
			}
			return null;
		}

		// "MonSpawn" or "GoogleFu.DialogueText": a type of any loaded assembly.
		private static Type ResolveType(string name)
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
				catch (ReflectionTypeLoadException exception)
				{
					types = exception.Types;
				}
				foreach (Type candidate in types)
				{
					if (candidate == null || !typeof(Component).IsAssignableFrom(candidate) || (candidate.FullName != name && candidate.Name != name))
					{
						continue;
					}
					if (found == null || candidate.FullName == name)
					{
						found = candidate;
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
			catch (Exception exception) when (exception is ArgumentException || exception is FormatException || exception is InvalidOperationException || exception is OverflowException || exception is InvalidCastException)
			{
				Debug.LogError("[prefab] " + context.file + ": field " + name + " on " + target.GetType().Name + ": " + exception.Message);
			}
		}

		private static object FromJson(JsonElement element, Type type, Context context)
		{
			JsonElement path;
			if (element.ValueKind == JsonValueKind.Object && element.TryGetProperty("ref", out path))
			{
				return ResolveRef(path.GetString(), type, context);
			}
			if (element.ValueKind == JsonValueKind.Object && element.TryGetProperty("asset", out path))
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
				return element.GetString();
			}
			if (type == typeof(bool))
			{
				return element.GetBoolean();
			}
			if (type.IsEnum)
			{
				return Enum.Parse(type, element.GetString());
			}
			if (type.IsPrimitive)
			{
				return System.Convert.ChangeType(element.GetDouble(), type, CultureInfo.InvariantCulture);
			}
			if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
			{
				Type elementType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				List<object> items = new List<object>();
				foreach (JsonElement item in element.EnumerateArray())
				{
					items.Add(FromJson(item, elementType, context));
				}
				return Serializer.Convert(items, type);
			}
			if (element.ValueKind == JsonValueKind.Array && type.IsValueType)
			{
				return StructFromArray(element, type);
			}
			if (element.ValueKind == JsonValueKind.Object && !typeof(Object).IsAssignableFrom(type))
			{
				object instance = Activator.CreateInstance(type, true);
				if (!type.IsValueType)
				{
					Serializer.FillDefaults(instance);
				}
				foreach (JsonProperty property in element.EnumerateObject())
				{
					SetJsonMember(instance, property.Name, property.Value, context);
				}
				return instance;
			}
			throw new ArgumentException("cannot read " + element.ValueKind + " as " + type.Name);
		}

		// [x, y, z] for vectors, [r, g, b, a] for colours: the struct's fields in order.
		private static object StructFromArray(JsonElement element, Type type)
		{
			List<float> numbers = new List<float>();
			foreach (JsonElement item in element.EnumerateArray())
			{
				numbers.Add((float)item.GetDouble());
			}
			object instance = Activator.CreateInstance(type);
			FieldInfo[] fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public);
			for (int i = 0; i < fields.Length && i < numbers.Count; i++)
			{
				fields[i].SetValue(instance, numbers[i]);
			}
			return instance;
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
			if (type == typeof(GameObject))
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
