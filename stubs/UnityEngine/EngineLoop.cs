// Stand-in engine loop (not a Unity class; Unity does not run here): the host's side of the engine (scenes, frames, input, clicks).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class EngineLoop
	{
		private class PendingInvoke
		{
			internal MonoBehaviour target;
			internal string methodName;
			internal double due;
		}

		private class PendingDestroy
		{
			internal Object target;
			internal double due;
		}

		private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		private static readonly List<GameObject> sceneObjects = new List<GameObject>();
		private static readonly List<Component> sceneComponents = new List<Component>();
		private static readonly List<Component> pendingActivation = new List<Component>();
		private static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		private static readonly List<PendingDestroy> destroys = new List<PendingDestroy>();
		private static readonly List<Action> hostEvents = new List<Action>();
		private static int deferDepth;
		private static int assetDepth;
		private static int nextCreationIndex;
		private static string pendingLevel;
		private static bool objectsDestroyed;

		internal static double time;
		internal static double unscaledTime;
		internal static int frameCount;
		internal static float timeScale = 1f;
		internal static string loadedLevelName = "";
		internal static string clickedGuiLabel;

		/// <summary>Unscaled length of one frame in seconds (Time.deltaTime = FrameTime * Time.timeScale).</summary>
		public static float FrameTime = 1f / 60f;

		/// <summary>Set by Application.Quit: the host stops its loop.</summary>
		public static bool QuitRequested { get; private set; }

		/// <summary>Every Debug line and audio line, in order (also written to standard output).</summary>
		public static readonly List<string> LogLines = new List<string>();

		/// <summary>Exceptions thrown by game messages and coroutines (logged and caught, as Unity does).</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		/// <summary>GUI.Button labels drawn in the last frame's OnGUI.</summary>
		public static readonly List<string> GuiButtons = new List<string>();

		/// <summary>Folder Resources.Load reads.</summary>
		public static string ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>Registers a scene builder for Application.LoadLevel(name). Kept across Reset.</summary>
		public static void RegisterScene(string name, Action builder)
		{
			scenes[name] = builder;
		}

		/// <summary>Loads a scene now: destroys what is not kept, runs the builder, then Awake/OnEnable in creation order.</summary>
		public static void LoadScene(string name)
		{
			DoLoad(name);
		}

		/// <summary>Runs one frame.</summary>
		public static void Step()
		{
			frameCount++;
			unscaledTime += FrameTime;
			time += FrameTime * timeScale;
			Input.BeginFrame();
			RunStarts();
			Broadcast("FixedUpdate");
			foreach (Action hostEvent in hostEvents.ToArray())
			{
				hostEvent();
			}
			hostEvents.Clear();
			Broadcast("Update");
			Coroutines.RunFrame();
			RunInvokes();
			Broadcast("LateUpdate");
			Triggers.RunFrame(sceneComponents);
			GuiButtons.Clear();
			Broadcast("OnGUI");
			clickedGuiLabel = null;
			ProcessDestroys();
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				DoLoad(level);
			}
			Input.EndFrame();
		}

		/// <summary>Runs frames; stops early when the game quits.</summary>
		public static void Step(int frames)
		{
			for (int i = 0; i < frames && !QuitRequested; i++)
			{
				Step();
			}
		}

		/// <summary>Runs as many frames as the seconds of unscaled time need.</summary>
		public static void StepSeconds(float seconds)
		{
			Step(Math.Max(1, (int)Math.Ceiling(seconds / FrameTime - 1e-4)));
		}

		/// <summary>Keys (or KeyCode.Mouse0..) down for the next frame only: down that frame, up the frame after.</summary>
		public static void PressKeys(params KeyCode[] keys)
		{
			Input.Tap(keys);
		}

		/// <summary>Holds a key from the next frame until released.</summary>
		public static void HoldKey(KeyCode key, bool held)
		{
			Input.Hold(key, held);
		}

		public static void SetMousePosition(Vector3 position)
		{
			Input.mousePositionValue = position;
		}

		/// <summary>NGUI click on the active object at that path (GameObject.Find path), delivered in the next frame before Update:
		/// OnPress(true), OnPress(false), OnClick. False when no such active object exists now, or its collider is disabled
		/// (NGUI's camera only hits enabled colliders; an object without any collider is still clicked).</summary>
		public static bool Click(string path)
		{
			if (!IsClickable(GameObject.Find(path)))
			{
				return false;
			}
			hostEvents.Add(() =>
			{
				GameObject go = GameObject.Find(path);
				if (!IsClickable(go))
				{
					Debug.LogWarning("[host] click: no clickable object " + path);
					return;
				}
				go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
				go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
				go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
			});
			return true;
		}

		private static bool IsClickable(GameObject go)
		{
			if (go == null)
			{
				return false;
			}
			Collider collider = go.GetComponent<Collider>();
			return collider == null || collider.enabled;
		}

		/// <summary>NGUI hover (OnHover(over)) on the active object at that path, delivered in the next frame before Update.</summary>
		public static bool Hover(string path, bool over)
		{
			if (GameObject.Find(path) == null)
			{
				return false;
			}
			hostEvents.Add(() =>
			{
				GameObject go = GameObject.Find(path);
				if (go != null)
				{
					go.SendMessage("OnHover", over, SendMessageOptions.DontRequireReceiver);
				}
			});
			return true;
		}

		/// <summary>GUI.Button(rect, label) answers true in the next frame's OnGUI.</summary>
		public static void ClickGui(string label)
		{
			hostEvents.Add(() => clickedGuiLabel = label);
		}

		/// <summary>Sets a serialized field (or a settable property) exactly as the prefab loader does.</summary>
		public static void SetField(Component component, string fieldName, object value)
		{
			Serializer.SetMember(component, fieldName, value);
		}

		/// <summary>The objects of the scene (kept ones included), in creation order.</summary>
		public static IEnumerable<GameObject> Objects
		{
			get { return SceneObjects(); }
		}

		/// <summary>Destroys everything and clears time, input, invokes, coroutines, caches and logs. Scene builders stay registered.</summary>
		public static void Reset()
		{
			foreach (GameObject go in sceneObjects.ToArray())
			{
				if (!go.isDestroyed && go.transform.parentValue == null)
				{
					DestroyGameObject(go);
				}
			}
			sceneObjects.Clear();
			sceneComponents.Clear();
			pendingActivation.Clear();
			invokes.Clear();
			destroys.Clear();
			hostEvents.Clear();
			Coroutines.running.Clear();
			Triggers.Clear();
			Input.Clear();
			Resources.ClearCache();
			PlayerPrefs.ClearCache();
			Random.Reset();
			deferDepth = 0;
			assetDepth = 0;
			pendingLevel = null;
			objectsDestroyed = false;
			time = 0;
			unscaledTime = 0;
			frameCount = 0;
			timeScale = 1f;
			FrameTime = 1f / 60f;
			loadedLevelName = "";
			clickedGuiLabel = null;
			QuitRequested = false;
			LogLines.Clear();
			Exceptions.Clear();
			GuiButtons.Clear();
		}

		// ---- engine internals ----

		internal static void RequestQuit()
		{
			QuitRequested = true;
		}

		internal static void RequestLoad(string name)
		{
			pendingLevel = name;
		}

		internal static void WriteLog(string line)
		{
			LogLines.Add(line);
			Console.WriteLine(line);
		}

		internal static void ReportException(Exception e)
		{
			Exceptions.Add(e);
			WriteLog("[exception] " + e);
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject go in sceneObjects.ToArray())
			{
				if (!go.isDestroyed)
				{
					yield return go;
				}
			}
		}

		// Components (or GameObjects) of that type on active scene objects.
		internal static IEnumerable<Object> FindObjects(Type type)
		{
			if (type == typeof(GameObject))
			{
				foreach (GameObject go in SceneObjects())
				{
					if (go.activeInHierarchy)
					{
						yield return go;
					}
				}
				yield break;
			}
			foreach (Component c in sceneComponents.ToArray())
			{
				if (!c.isDestroyed && type.IsInstanceOfType(c) && c.owner.activeInHierarchy)
				{
					yield return c;
				}
			}
		}

		internal static void RegisterGameObject(GameObject go)
		{
			go.creationIndex = nextCreationIndex++;
			if (assetDepth > 0)
			{
				go.isAsset = true;
				return;
			}
			sceneObjects.Add(go);
		}

		internal static void BeginAsset()
		{
			assetDepth++;
		}

		internal static void EndAsset()
		{
			assetDepth--;
		}

		// While a scene is built or a tree is cloned, Awake/OnEnable wait until the end, then run in creation order.
		internal static void BeginDefer()
		{
			deferDepth++;
		}

		internal static void EndDefer()
		{
			deferDepth--;
			if (deferDepth > 0)
			{
				return;
			}
			while (pendingActivation.Count > 0)
			{
				Component[] pending = pendingActivation.ToArray();
				pendingActivation.Clear();
				foreach (Component c in pending)
				{
					ActivateComponent(c);
				}
			}
		}

		internal static Component AddComponent(GameObject go, Type type, bool addRequired)
		{
			if (type == typeof(Transform) || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("AddComponent: cannot add " + type.Name + " to " + go.name);
				return null;
			}
			if (addRequired)
			{
				foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
				{
					foreach (Type required in new Type[] { require.m_Type0, require.m_Type1, require.m_Type2 })
					{
						if (required != null && go.GetComponent(required) == null)
						{
							Component added = AddComponent(go, required, true);
							if (added != null)
							{
								added.autoAdded = true;
							}
						}
					}
				}
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = go;
			c.creationIndex = nextCreationIndex++;
			if (c is MonoBehaviour)
			{
				Serializer.FillDefaults(c);
			}
			go.components.Add(c);
			if (!go.isAsset)
			{
				sceneComponents.Add(c);
				if (deferDepth > 0)
				{
					pendingActivation.Add(c);
				}
				else
				{
					ActivateComponent(c);
				}
			}
			return c;
		}

		private static void ActivateComponent(Component c)
		{
			if (c.isDestroyed || c.owner.isAsset || !c.owner.activeInHierarchy)
			{
				return;
			}
			if (!c.awoken)
			{
				if (deferDepth > 0)
				{
					return;
				}
				c.awoken = true;
				Messages.Send(c, "Awake");
				if (c.isDestroyed || !c.owner.activeInHierarchy)
				{
					return;
				}
			}
			Behaviour behaviour = c as Behaviour;
			if (behaviour != null && behaviour.enabled && !behaviour.enabledState)
			{
				behaviour.enabledState = true;
				behaviour.OnEngineEnable();
				Messages.Send(c, "OnEnable");
			}
		}

		private static void ActivateTree(GameObject go)
		{
			if (go.isDestroyed || !go.activeInHierarchy)
			{
				return;
			}
			foreach (Component c in go.components.ToArray())
			{
				ActivateComponent(c);
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				ActivateTree(child.gameObject);
			}
		}

		private static void DisableComponent(Component c)
		{
			Behaviour behaviour = c as Behaviour;
			if (behaviour != null && behaviour.enabledState)
			{
				behaviour.enabledState = false;
				behaviour.OnEngineDisable();
				Messages.Send(c, "OnDisable");
			}
		}

		// The object left the active hierarchy: OnDisable, and its coroutines stop (as in Unity).
		private static void DeactivateTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				DisableComponent(c);
				if (c is MonoBehaviour)
				{
					Coroutines.StopAllOn((MonoBehaviour)c);
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.gameObject.activeSelfValue)
				{
					DeactivateTree(child.gameObject);
				}
			}
		}

		internal static void HierarchyActiveChanged(GameObject go, bool wasActive)
		{
			if (go.isAsset || go.isDestroyed)
			{
				return;
			}
			bool nowActive = go.activeInHierarchy;
			if (!wasActive && nowActive)
			{
				ActivateTree(go);
			}
			else if (wasActive && !nowActive)
			{
				DeactivateTree(go);
			}
		}

		internal static void EnabledChanged(Behaviour behaviour)
		{
			if (behaviour.owner == null || behaviour.owner.isAsset || behaviour.isDestroyed)
			{
				return;
			}
			if (behaviour.enabled)
			{
				if (behaviour.awoken)
				{
					ActivateComponent(behaviour);
				}
			}
			else
			{
				DisableComponent(behaviour);
			}
		}

		internal static void ScheduleDestroy(Object target, float delay)
		{
			if (target == null)
			{
				return;
			}
			PendingDestroy entry = new PendingDestroy();
			entry.target = target;
			entry.due = time + delay;
			destroys.Add(entry);
		}

		private static void ProcessDestroys()
		{
			foreach (PendingDestroy entry in destroys.ToArray())
			{
				if (entry.due <= time + 1e-6)
				{
					destroys.Remove(entry);
					DestroyNow(entry.target);
				}
			}
			if (objectsDestroyed)
			{
				objectsDestroyed = false;
				sceneObjects.RemoveAll(go => go.isDestroyed);
				sceneComponents.RemoveAll(c => c.isDestroyed);
			}
		}

		internal static void DestroyNow(Object target)
		{
			if (target == null)
			{
				return;
			}
			GameObject go = target as GameObject;
			Component component = target as Component;
			if (go != null)
			{
				DestroyGameObject(go);
			}
			else if (component is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + component.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
			}
			else if (component != null)
			{
				DisableComponent(component);
				if (component.awoken)
				{
					Messages.Send(component, "OnDestroy");
				}
				component.owner.components.Remove(component);
				MarkDestroyed(component);
			}
			else
			{
				target.isDestroyed = true;
			}
		}

		private static void DestroyGameObject(GameObject go)
		{
			if (go.isDestroyed)
			{
				return;
			}
			if (!go.isAsset && go.activeInHierarchy)
			{
				DeactivateTree(go);
			}
			SendDestroy(go);
			Transform parent = go.transform.parentValue;
			if (parent != null)
			{
				parent.children.Remove(go.transform);
				go.transform.parentValue = null;
			}
		}

		private static void SendDestroy(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c.awoken)
				{
					Messages.Send(c, "OnDestroy");
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				SendDestroy(child.gameObject);
			}
			foreach (Component c in go.components)
			{
				MarkDestroyed(c);
			}
			go.isDestroyed = true;
			objectsDestroyed = true;
		}

		private static void MarkDestroyed(Component c)
		{
			c.isDestroyed = true;
			objectsDestroyed = true;
			MonoBehaviour behaviour = c as MonoBehaviour;
			if (behaviour != null)
			{
				Coroutines.StopAllOn(behaviour);
				invokes.RemoveAll(i => i.target == (object)behaviour);
			}
		}

		private static void DoLoad(string name)
		{
			Action builder;
			if (!scenes.TryGetValue(name, out builder))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in sceneObjects.ToArray())
			{
				if (!go.isDestroyed && go.transform.parentValue == null && !IsKept(go))
				{
					DestroyGameObject(go);
				}
			}
			sceneObjects.RemoveAll(go => go.isDestroyed);
			sceneComponents.RemoveAll(c => c.isDestroyed);
			loadedLevelName = name;
			BeginDefer();
			try
			{
				builder();
			}
			finally
			{
				EndDefer();
			}
		}

		// A root survives a load when it, or an object under it, was given to DontDestroyOnLoad.
		private static bool IsKept(GameObject go)
		{
			if (go.keepOnLoad)
			{
				return true;
			}
			foreach (Transform child in go.transform.children)
			{
				if (IsKept(child.gameObject))
				{
					return true;
				}
			}
			return false;
		}

		private static void RunStarts()
		{
			for (int pass = 0; pass < 16; pass++)
			{
				bool any = false;
				foreach (Component c in sceneComponents.ToArray())
				{
					if (c is MonoBehaviour && c.enabledState && !c.started && !c.isDestroyed)
					{
						c.started = true;
						any = true;
						Messages.Send(c, "Start");
					}
				}
				if (!any)
				{
					return;
				}
			}
		}

		private static void Broadcast(string message)
		{
			foreach (Component c in sceneComponents.ToArray())
			{
				if (c.enabledState && c.started && !c.isDestroyed && c is MonoBehaviour)
				{
					Messages.Send(c, message);
				}
			}
		}

		internal static void AddInvoke(MonoBehaviour target, string methodName, float delay)
		{
			PendingInvoke entry = new PendingInvoke();
			entry.target = target;
			entry.methodName = methodName;
			entry.due = time + delay;
			invokes.Add(entry);
		}

		internal static void CancelInvoke(MonoBehaviour target, string methodName)
		{
			invokes.RemoveAll(i => i.target == (object)target && (methodName == null || i.methodName == methodName));
		}

		internal static bool IsInvoking(MonoBehaviour target, string methodName)
		{
			return invokes.Any(i => i.target == (object)target && i.methodName == methodName);
		}

		private static void RunInvokes()
		{
			foreach (PendingInvoke entry in invokes.OrderBy(i => i.due).ToArray())
			{
				if (entry.due > time + 1e-6 || !invokes.Contains(entry))
				{
					continue;
				}
				invokes.Remove(entry);
				if (entry.target.isDestroyed)
				{
					continue;
				}
				if (!Messages.SendWithValue(entry.target, entry.methodName, null))
				{
					Debug.LogError("Trying to Invoke method: " + entry.target.GetType().Name + "." + entry.methodName + " couldn't be called.");
				}
			}
		}
	}
}
