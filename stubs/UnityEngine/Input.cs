// Stand-in for Unity's Input (Unity does not run here): the host sets the keys of each frame (mouse buttons are KeyCode.Mouse0..) and the pointer.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> taps = new HashSet<KeyCode>();
		private static HashSet<KeyCode> current = new HashSet<KeyCode>();
		private static HashSet<KeyCode> previous = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
		private static bool resetThisFrame;

		// The pointer the host sets, in world units: there is no screen here (Camera.ScreenToWorldPoint keeps it as it is).
		internal static Vector3 pointer;

		internal static void Tap(KeyCode[] keys)
		{
			foreach (KeyCode key in keys)
			{
				taps.Add(key);
			}
		}

		internal static void Hold(KeyCode key, bool isHeld)
		{
			if (isHeld)
			{
				held.Add(key);
			}
			else
			{
				held.Remove(key);
			}
		}

		internal static void BeginFrame()
		{
			previous = current;
			current = new HashSet<KeyCode>(held);
			current.UnionWith(taps);
			taps.Clear();
			down.Clear();
			up.Clear();
			foreach (KeyCode key in current)
			{
				if (!previous.Contains(key))
				{
					down.Add(key);
				}
			}
			foreach (KeyCode key in previous)
			{
				if (!current.Contains(key))
				{
					up.Add(key);
				}
			}
		}

		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
			resetThisFrame = false;
		}

		internal static void Clear()
		{
			held.Clear();
			taps.Clear();
			current.Clear();
			previous.Clear();
			pointer = Vector3.zero;
			EndFrame();
		}

		public static bool GetKey(KeyCode key)
		{
			return !resetThisFrame && current.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return !resetThisFrame && down.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return !resetThisFrame && up.Contains(key);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return GetKeyDown(KeyCode.Mouse0 + button);
		}

		public static bool GetMouseButtonUp(int button)
		{
			return GetKeyUp(KeyCode.Mouse0 + button);
		}

		public static Vector3 mousePosition
		{
			get { return pointer; }
		}

		// Every key and button reads as released for the rest of the frame.
		public static void ResetInputAxes()
		{
			resetThisFrame = true;
		}
	}
}
