// Stand-in for Unity's Object (Unity does not run here): only the members the game calls.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private static int nextInstanceId = 1;
		private readonly int instanceId = nextInstanceId++;
		private string objectName = "";
		internal bool isDestroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		// Unity's rule: a destroyed object compares equal to null.
		private static bool IsNull(Object target)
		{
			return ReferenceEquals(target, null) || target.isDestroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a);
			bool bNull = IsNull(b);
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object))
			{
				return false;
			}
			return this == (Object)other;
		}

		public override int GetHashCode()
		{
			return instanceId;
		}

		public override string ToString()
		{
			return IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";
		}

		// Destroyed at the end of the frame.
		public static void Destroy(Object obj)
		{
			EngineLoop.ScheduleDestroy(obj);
		}

		// The game keeps root objects: a kept root survives a level load.
		public static void DontDestroyOnLoad(Object target)
		{
			((GameObject)target).keepOnLoad = true;
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Instantiate(original);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Instantiate(original);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (Object found in EngineLoop.FindObjects(typeof(T)))
			{
				return (T)found;
			}
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object found in EngineLoop.FindObjects(typeof(T)))
			{
				list.Add((T)found);
			}
			return list.ToArray();
		}
	}
}
