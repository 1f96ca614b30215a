// Stand-in for the engine's player loop: object registry, the frame in Unity's order, destroys and level loads.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class EngineHost
	{
		static List<GameObject> objects = new List<GameObject>();
		static List<(Object obj, float at)> pendingDestroy = new List<(Object, float)>();
		static List<Behaviour> pendingAwake = new List<Behaviour>();
		static List<(MonoBehaviour mb, string method, float at, float repeat)> invokes = new List<(MonoBehaviour, string, float, float)>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static List<string> sceneOrder = new List<string>();
		static Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		static int building;
		static object pendingLevel;
		static float fixedTime;

		public static string ResourcesRoot = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
		public static bool quitRequested;
		public static event Action<string> LogWritten;

		internal static void WriteLog(string line)
		{
			Console.Error.WriteLine(line);
			LogWritten?.Invoke(line);
		}

		internal static IEnumerable<GameObject> LiveObjects() { return objects.Where(g => !g.destroyed).ToArray(); }

		internal static void Register(GameObject go) { objects.Add(go); }

		/// Destroys everything and resets time, input and the GUI, as a fresh start of the player.
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) if (!go.destroyed) DestroyNow(go);
			objects.Clear();
			pendingDestroy.Clear();
			pendingAwake.Clear();
			invokes.Clear();
			prefabs.Clear();
			building = 0;
			pendingLevel = null;
			fixedTime = 0;
			quitRequested = false;
			Time.Reset();
			Input.Reset();
			GUI.Reset();
			Resources.Reset();
			WebPage.Reset();
			Physics.Reset();
			Application.loadedLevelName = "";
			Application.loadedLevel = -1;
		}

		/// Moves the mouse to a GUI point (origin top left).
		public static void SetMouse(Vector2 guiPoint) { Input.mousePosition = new Vector3(guiPoint.x, Screen.height - guiPoint.y, 0f); }

		public static void PressKey(KeyCode key) { Input.Press(key, key == KeyCode.Return ? '\n' : '\0'); }
		public static void ReleaseKey(KeyCode key) { Input.Release(key); }
		public static void SetAxis(string name, float value) { Input.SetAxis(name, value); }

		/// Types text into the focused field on the next frame.
		public static void TypeText(string text) { foreach (char c in text) Input.Type(c); }

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
			if (!sceneOrder.Contains(name)) sceneOrder.Add(name);
		}

		/// Scene names in build order; a name without a builder keeps its index.
		public static void SetSceneOrder(params string[] names) { sceneOrder = names.ToList(); }

		public static void RegisterPrefab(string path, Object prefab) { prefabs[path] = prefab; }

		internal static Object FindPrefab(string path) { return prefabs.TryGetValue(path, out Object o) ? o : null; }

		/// Builds a scene now: objects created by the builder are awakened after it has set their fields.
		public static void LoadScene(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Level '" + name + "' (" + sceneOrder.IndexOf(name) + ") couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && !go.transform.root.gameObject.keepOnLoad) DestroyNow(go);
			objects.RemoveAll(g => g.destroyed);
			// As the engine unloads unused assets on a level load, garbage is collected and finalized.
			GC.Collect();
			GC.WaitForPendingFinalizers();
			Application.loadedLevelName = name;
			Application.loadedLevel = sceneOrder.IndexOf(name);
			Build(build);
			foreach (GameObject go in LiveObjects())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour && !c.destroyed && go.activeInHierarchy) Messages.SendSafe(c, "OnLevelWasLoaded", Application.loadedLevel);
		}

		/// Runs a builder with Awake and OnEnable held back until it ends, as a scene file is read whole first.
		public static void Build(Action build)
		{
			building++;
			try { build(); }
			finally { building--; }
			if (building == 0) FlushAwake();
		}

		/// Builds a scene into the current one, as a sub-scene; returns the root objects it made.
		public static GameObject[] LoadSceneAdditive(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return new GameObject[0];
			}
			// Unity's LoadLevelAdditive returns nothing and adds the scene at the end of the
			// frame, but this builds the scene at once and returns its new roots.
			var before = new HashSet<GameObject>(objects);
			Build(build);
			return objects.Where(g => !before.Contains(g) && !g.destroyed && g.transform.parent == null).ToArray();
		}

		/// Takes a built hierarchy out of the scene: it becomes an asset that Instantiate copies, and never runs.
		public static void MakePrefab(GameObject go)
		{
			foreach (Transform t in go.transform.SelfAndDescendants())
			{
				objects.Remove(t.gameObject);
				pendingAwake.RemoveAll(b => b.gameObject == t.gameObject);
			}
		}

		internal static void RequestLevel(object level) { pendingLevel = level; }

		internal static string SceneName(int index) { return index >= 0 && index < sceneOrder.Count ? sceneOrder[index] : null; }

		static void FlushAwake()
		{
			while (pendingAwake.Count > 0)
			{
				Behaviour b = pendingAwake[0];
				pendingAwake.RemoveAt(0);
				Wake(b);
			}
		}

		internal static void ComponentAdded(Component c)
		{
			if (c is Behaviour b)
			{
				if (building > 0) pendingAwake.Add(b);
				else Wake(b);
			}
		}

		static void Wake(Behaviour b)
		{
			if (b.destroyed || b.awakened || !b.gameObject.activeInHierarchy) return;
			b.awakened = true;
			if (b is MonoBehaviour) Messages.Send(b, "Awake");
			if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) CallEnable(b);
		}

		static void CallEnable(Behaviour b)
		{
			if (b.enabledCalled) return;
			b.enabledCalled = true;
			if (b is MonoBehaviour) Messages.Send(b, "OnEnable");
		}

		static void CallDisable(Behaviour b)
		{
			if (!b.enabledCalled) return;
			b.enabledCalled = false;
			if (b is MonoBehaviour) Messages.SendSafe(b, "OnDisable");
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!b.awakened) return;
			if (b.enabled && b.gameObject.activeInHierarchy) CallEnable(b);
			else CallDisable(b);
		}

		internal static void ActiveChanged(GameObject go, bool active)
		{
			foreach (Transform t in go.transform.SelfAndDescendants().ToArray())
			{
				if (t.gameObject.activeInHierarchy != active) continue;
				foreach (Component c in t.gameObject.components.ToArray())
				{
					if (!(c is Behaviour b) || c.destroyed) continue;
					if (active)
					{
						if (!b.awakened) { if (building > 0) pendingAwake.Add(b); else Wake(b); }
						else if (b.enabled) CallEnable(b);
					}
					else
					{
						CallDisable(b);
						if (b is MonoBehaviour mb) mb.StopAllCoroutines();
					}
				}
			}
		}

		internal static void ScheduleDestroy(Object o, float delay)
		{
			pendingDestroy.Add((o, Time.time + delay));
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				// As in the engine, the behaviours' OnDisable and OnDestroy still find their siblings.
				foreach (Component c in go.components.ToArray()) DestroyComponent(c, false);
				foreach (Component c in go.components) c.destroyed = true;
				go.destroyed = true;
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			}
			else if (o is Transform t) DestroyNow(t.gameObject);
			else if (o is Component c) { DestroyComponent(c); c.gameObject.components.Remove(c); }
			else o.destroyed = true;
		}

		static void DestroyComponent(Component c, bool mark = true)
		{
			if (c.destroyed) return;
			if (c is Behaviour b)
			{
				if (b.gameObject.activeInHierarchy) CallDisable(b);
				if (b is MonoBehaviour mb)
				{
					mb.StopAllCoroutines();
					if (b.awakened) Messages.SendSafe(mb, "OnDestroy");
				}
			}
			if (mark) c.destroyed = true;
		}

		internal static void AddInvoke(MonoBehaviour mb, string method, float delay, float repeat)
		{
			invokes.Add((mb, method, Time.time + delay, repeat));
		}

		internal static void CancelInvoke(MonoBehaviour mb, string method)
		{
			invokes.RemoveAll(i => i.mb == mb && (method == null || i.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour mb, string method)
		{
			return invokes.Exists(i => i.mb == mb && i.method == method);
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			foreach (GameObject go in LiveObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb && !mb.destroyed && mb.awakened) yield return mb;
			}
		}

		static void CallAll(string message)
		{
			foreach (MonoBehaviour mb in Behaviours().ToArray())
				if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Messages.SendSafe(mb, message);
		}

		/// Runs one frame in Unity's order.
		public static void Step()
		{
			FlushAwake();
			Time.BeginFrame();
			WebPage.Deliver();
			foreach (MonoBehaviour mb in Behaviours().ToArray())
				if (mb.enabled && !mb.started && !mb.destroyed)
				{
					mb.started = true;
					Messages.SendSafe(mb, "Start");
				}
			while (fixedTime + Time.fixedDeltaTime <= Time.time)
			{
				fixedTime += Time.fixedDeltaTime;
				CallAll("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
			}
			CallAll("Update");
			foreach ((MonoBehaviour mb, string method, float at, float repeat) inv in invokes.ToArray())
			{
				if (inv.at > Time.time) continue;
				invokes.Remove(inv);
				if (inv.mb.destroyed) continue;
				if (inv.repeat >= 0) invokes.Add((inv.mb, inv.method, inv.at + Mathf.Max(inv.repeat, Time.deltaTime), inv.repeat));
				Messages.SendSafe(inv.mb, inv.method);
			}
			RunCoroutines(false);
			Animation.StepAll(Time.deltaTime);
			CallAll("LateUpdate");
			Time.inGUI = true;
			GUI.RunFrame(() => Behaviours().Where(mb => mb.enabled && Messages.Has(mb, "OnGUI")).ToArray());
			Time.inGUI = false;
			RunCoroutines(true);
			foreach ((Object obj, float at) d in pendingDestroy.ToArray())
				if (d.at <= Time.time)
				{
					pendingDestroy.Remove(d);
					DestroyNow(d.obj);
				}
			objects.RemoveAll(g => g.destroyed);
			Input.EndFrame();
			if (pendingLevel != null)
			{
				object level = pendingLevel;
				pendingLevel = null;
				LoadScene(level as string ?? SceneName((int)level) ?? level.ToString());
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (MonoBehaviour mb in LiveObjects().SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray())
				foreach (Coroutine c in mb.coroutines.ToArray())
				{
					if (c.done || mb.destroyed || !mb.gameObject.activeInHierarchy || c.endOfFrame != endOfFrame) continue;
					if (c.waitingOn is WWW www) www.WaitDone();
					if (c.ready && c.lastFrame != Time.frameCount) c.Advance();
				}
		}

		/// Runs frames for this much game time (real frames when time is paused).
		public static void Run(float seconds)
		{
			int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / (Time.frameDuration * (Time.timeScale > 0 ? Time.timeScale : 1))));
			for (int i = 0; i < frames && !quitRequested; i++) Step();
		}
	}
}
