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

		private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		private static readonly List<GameObject> sceneObjects = new List<GameObject>();
		private static readonly List<Component> sceneComponents = new List<Component>();
		private static readonly List<Component> pendingActivation = new List<Component>();
		private static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		private static readonly List<Object> destroys = new List<Object>();
		private static readonly List<Action> hostEvents = new List<Action>();
		private static int deferDepth;
		private static int assetDepth;
		private static string pendingLevel;
		private static bool objectsDestroyed;

		internal static double time;
		internal static int frameCount;
		internal static float timeScale = 1f;
		internal static string loadedLevelName = "";
		internal static string clickedGuiLabel;

		// Unscaled length of one frame in seconds (Time.deltaTime = FrameTime * Time.timeScale).
		internal const float FrameTime = 1f / 60f;

		/// <summary>Set by Application.Quit: the host stops its loop.</summary>
		public static bool QuitRequested { get; private set; }

		/// <summary>Every Debug line and audio line, in order (also written to standard output).</summary>
		public static readonly List<string> LogLines = new List<string>();

		/// <summary>GUI.Button labels drawn in the last frame's OnGUI.</summary>
		public static readonly List<string> GuiButtons = new List<string>();

		// Folder Resources.Load reads.
		internal static readonly string ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>Registers a scene builder for Application.LoadLevel(name). Kept across Reset.</summary>
		public static void RegisterScene(string name, Action builder)
		{
			scenes[name] = builder;
		}

		/// <summary>Loads a scene now: destroys what is not kept, runs the builder, then Awake/OnEnable in creation order.</summary>
		public static void LoadScene(string name)
		{
			Action builder;
			if (!scenes.TryGetValue(name, out builder))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in sceneObjects.ToArray())
			{
				if (!go.isDestroyed && go.transform.parentValue == null && !go.keepOnLoad)
				{
					DestroyGameObject(go);
				}
			}
			sceneObjects.RemoveAll(go => go.isDestroyed);
			sceneComponents.RemoveAll(component => component.isDestroyed);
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

		/// <summary>Runs one frame.</summary>
		public static void Step()
		{
			frameCount++;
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
				LoadScene(level);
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
			Step(Frames(seconds));
		}

		private static int Frames(float seconds)
		{
			return Math.Max(1, (int)Math.Ceiling(seconds / FrameTime - 1e-4));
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

		/// <summary>NGUI click on the active object at that path (GameObject.Find path), delivered in the next frame before Update:
		/// OnPress(true), OnPress(false), OnClick. False when no such active object exists now, or its collider is disabled
		/// (NGUI's camera only hits enabled colliders; an object without any collider is still clicked).</summary>
		public static bool Click(string path)
		{
			return SendPointerEvent(path, "click", go =>
			{
				go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
				go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
				go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
			});
		}

		/// <summary>NGUI press (OnPress(pressed)) on the object at that path, delivered as Click is.</summary>
		public static bool Press(string path, bool pressed)
		{
			return SendPointerEvent(path, "press", go => go.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver));
		}

		private static bool SendPointerEvent(string path, string what, Action<GameObject> send)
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
					Debug.LogWarning("[host] " + what + ": no clickable object " + path);
					return;
				}
				send(go);
			});
			return true;
		}

		/// <summary>Puts the pointer (Input.mousePosition) at a world point.</summary>
		public static void PointAt(Vector3 position)
		{
			Input.pointer = position;
		}

		/// <summary>Moves the pointer by offset, evenly over the frames of that many seconds, running them.</summary>
		public static void DragPointer(Vector3 offset, float seconds)
		{
			Vector3 start = Input.pointer;
			int frames = Frames(seconds);
			for (int i = 1; i <= frames && !QuitRequested; i++)
			{
				Input.pointer = start + offset * ((float)i / frames);
				Step();
			}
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
			frameCount = 0;
			timeScale = 1f;
			loadedLevelName = "";
			clickedGuiLabel = null;
			QuitRequested = false;
			LogLines.Clear();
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

		internal static void ReportException(Exception exception)
		{
			WriteLog("[exception] " + exception);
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

		// Components of that type on active scene objects.
		internal static IEnumerable<Object> FindObjects(Type type)
		{
			foreach (Component component in sceneComponents.ToArray())
			{
				if (!component.isDestroyed && type.IsInstanceOfType(component) && component.owner.activeInHierarchy)
				{
					yield return component;
				}
			}
		}

		internal static void RegisterGameObject(GameObject go)
		{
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
				foreach (Component component in pending)
				{
					ActivateComponent(component);
				}
			}
		}

		internal static Component AddComponent(GameObject go, Type type, bool addRequired)
		{
			if (addRequired)
			{
				foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
				{
					if (go.GetComponent(require.m_Type0) == null)
					{
						AddComponent(go, require.m_Type0, true).autoAdded = true;
					}
				}
			}
			Component component = (Component)Activator.CreateInstance(type, true);
			component.owner = go;
			if (component is MonoBehaviour)
			{
				Serializer.FillDefaults(component);
			}
			go.components.Add(component);
			if (!go.isAsset)
			{
				sceneComponents.Add(component);
				if (deferDepth > 0)
				{
					pendingActivation.Add(component);
				}
				else
				{
					ActivateComponent(component);
				}
			}
			return component;
		}

		private static void ActivateComponent(Component component)
		{
			if (component.isDestroyed || component.owner.isAsset || !component.owner.activeInHierarchy)
			{
				return;
			}
			if (!component.awoken)
			{
				if (deferDepth > 0)
				{
					return;
				}
				component.awoken = true;
				Messages.Send(component, "Awake");
				if (component.isDestroyed || !component.owner.activeInHierarchy)
				{
					return;
				}
			}
			Behaviour behaviour = component as Behaviour;
			if (behaviour != null && behaviour.enabled && !behaviour.enabledState)
			{
				behaviour.enabledState = true;
				behaviour.OnEngineEnable();
				Messages.Send(component, "OnEnable");
			}
		}

		private static void ActivateTree(GameObject go)
		{
			if (go.isDestroyed || !go.activeInHierarchy)
			{
				return;
			}
			foreach (Component component in go.components.ToArray())
			{
				ActivateComponent(component);
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				ActivateTree(child.gameObject);
			}
		}

		private static void DisableComponent(Component component)
		{
			Behaviour behaviour = component as Behaviour;
			if (behaviour != null && behaviour.enabledState)
			{
				behaviour.enabledState = false;
				behaviour.OnEngineDisable();
				Messages.Send(component, "OnDisable");
			}
		}

		// The object left the active hierarchy: OnDisable, and its coroutines stop (as in Unity).
		private static void DeactivateTree(GameObject go)
		{
			foreach (Component component in go.components.ToArray())
			{
				DisableComponent(component);
				if (component is MonoBehaviour)
				{
					Coroutines.StopAllOn((MonoBehaviour)component);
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

		internal static void ScheduleDestroy(Object target)
		{
			if (target == null)
			{
				return;
			}
			destroys.Add(target);
		}

		// Destroys asked for while these run wait for the next frame's end.
		private static void ProcessDestroys()
		{
			Object[] due = destroys.ToArray();
			destroys.Clear();
			foreach (Object target in due)
			{
				DestroyNow(target);
			}
			if (objectsDestroyed)
			{
				objectsDestroyed = false;
				sceneObjects.RemoveAll(go => go.isDestroyed);
				sceneComponents.RemoveAll(component => component.isDestroyed);
			}
		}

		private static void DestroyNow(Object target)
		{
			if (target == null)
			{
				return;
			}
			GameObject go = target as GameObject;
			if (go != null)
			{
				DestroyGameObject(go);
			}
			else
			{
				Component component = (Component)target;
				DisableComponent(component);
				if (component.awoken)
				{
					Messages.Send(component, "OnDestroy");
				}
				component.owner.components.Remove(component);
				MarkDestroyed(component);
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
			foreach (Component component in go.components.ToArray())
			{
				if (component.awoken)
				{
					Messages.Send(component, "OnDestroy");
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				SendDestroy(child.gameObject);
			}
			foreach (Component component in go.components)
			{
				MarkDestroyed(component);
			}
			go.isDestroyed = true;
			objectsDestroyed = true;
		}

		private static void MarkDestroyed(Component component)
		{
			component.isDestroyed = true;
			objectsDestroyed = true;
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null)
			{
				Coroutines.StopAllOn(behaviour);
				invokes.RemoveAll(invoke => invoke.target == (object)behaviour);
			}
		}

		private static void RunStarts()
		{
			for (int pass = 0; pass < 16; pass++)
			{
				bool any = false;
				foreach (Component component in sceneComponents.ToArray())
				{
					if (component is MonoBehaviour && component.enabledState && !component.started && !component.isDestroyed)
					{
						component.started = true;
						any = true;
						Messages.Send(component, "Start");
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
			foreach (Component component in sceneComponents.ToArray())
			{
				if (component.enabledState && component.started && !component.isDestroyed && component is MonoBehaviour)
				{
					Messages.Send(component, message);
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

		private static void RunInvokes()
		{
			foreach (PendingInvoke entry in invokes.OrderBy(invoke => invoke.due).ToArray())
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
