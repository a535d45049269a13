// Stand-in engine internals (Unity does not run here): Unity's messages (Awake, Update, OnTriggerEnter...) found by reflection whatever their access.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		private static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

		// The most derived method of that name with argCount parameters (0 or 1 accepted when argCount < 0).
		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			(Type, string, int) key = (type, name, argCount);
			MethodInfo found;
			if (cache.TryGetValue(key, out found))
			{
				return found;
			}
			found = Search(type, name, argCount);
			if (found == null && argCount >= 0)
			{
				found = Search(type, name, argCount == 0 ? 1 : 0);
			}
			cache[key] = found;
			return found;
		}

		private static MethodInfo Search(Type type, string name, int argCount)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition)
					{
						continue;
					}
					int count = m.GetParameters().Length;
					if (argCount < 0 ? count <= 1 : count == argCount)
					{
						return m;
					}
				}
			}
			return null;
		}

		// Calls the message if the component has it; an IEnumerator result runs as a coroutine (IEnumerator Start).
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
			ParameterInfo[] parameters = method.GetParameters();
			object[] args = null;
			if (parameters.Length == 1)
			{
				Type parameterType = parameters[0].ParameterType;
				object arg = value;
				if (arg == null && parameterType.IsValueType)
				{
					arg = Activator.CreateInstance(parameterType);
				}
				if (arg != null && !parameterType.IsInstanceOfType(arg))
				{
					Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + ": wrong argument type");
					return true;
				}
				args = new object[] { arg };
			}
			Call(target, method, args);
			return true;
		}

		private static void Call(MonoBehaviour target, MethodInfo method, object[] args)
		{
			try
			{
				object result = method.Invoke(target, args);
				IEnumerator routine = result as IEnumerator;
				if (routine != null)
				{
					target.StartCoroutine(routine);
				}
			}
			catch (TargetInvocationException e)
			{
				EngineLoop.ReportException(e.InnerException ?? e);
			}
		}
	}
}
