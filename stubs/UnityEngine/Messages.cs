// Stand-in engine internals (Unity does not run here): Unity's messages (Awake, Update, OnTriggerEnter...) found by reflection whatever their access.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		private static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

		// The most derived method of that name with argCount parameters, else with the other count (0 or 1).
		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			(Type, string, int) key = (type, name, argCount);
			MethodInfo found;
			if (cache.TryGetValue(key, out found))
			{
				return found;
			}
			found = Search(type, name, argCount);
			if (found == null)
			{
				found = Search(type, name, argCount == 0 ? 1 : 0);
			}
			cache[key] = found;
			return found;
		}

		private static MethodInfo Search(Type type, string name, int argCount)
		{
			for (Type current = type; current != null && current != typeof(MonoBehaviour); current = current.BaseType)
			{
				foreach (MethodInfo method in current.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (method.Name == name && !method.IsGenericMethodDefinition && method.GetParameters().Length == argCount)
					{
						return method;
					}
				}
			}
			return null;
		}

		// Calls the message if the component has it.
		internal static bool Send(Component target, string name, params object[] args)
		{
			MonoBehaviour behaviour = target as MonoBehaviour;
			if (behaviour == null)
			{
				return false;
			}
			MethodInfo method = FindMethod(target.GetType(), name, args.Length);
			if (method == null || method.GetParameters().Length != args.Length)
			{
				return false;
			}
			Call(behaviour, method, args);
			return true;
		}

		// SendMessage / Invoke: zero or one parameter, the value passed when there is one.
		internal static bool SendWithValue(MonoBehaviour target, string name, object value)
		{
			MethodInfo method = FindMethod(target.GetType(), name, value != null ? 1 : 0);
			if (method == null)
			{
				return false;
			}
			Call(target, method, method.GetParameters().Length == 1 ? new object[] { value } : null);
			return true;
		}

		private static void Call(MonoBehaviour target, MethodInfo method, object[] args)
		{
			try
			{
				method.Invoke(target, args);
			}
			catch (TargetInvocationException exception)
			{
				EngineLoop.ReportException(exception.InnerException ?? exception);
			}
		}
	}
}
