// Stand-in for the engine's player loop (host side, not engine API): world reset (script statics too), scene table,
// frame step, the components' life cycle and destruction, serializer defaults, input feed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Host {
		internal static readonly List<GameObject> objects = new List<GameObject>();     // creation order
		internal static readonly List<Component> components = new List<Component>();    // creation order
		internal static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<KeyValuePair<string, AsyncOperation>> pendingAdditiveLoads = new List<KeyValuePair<string, AsyncOperation>>();
		internal static string pendingLevel;
		internal static readonly List<AsyncOperation> pendingLevelOps = new List<AsyncOperation>();
		static int deferDepth;

		public static bool IsEditor;
		public static RuntimePlatform Platform = RuntimePlatform.Android;
		public static Action<string> Log = Console.WriteLine;

		// Destroys everything (no messages), clears scenes, resources, input and time; PlayerPrefs are read back
		// from prefsFolder/prefs.txt (null: kept in memory only), as a new process would.
		public static void Reset(string prefsFolder = null) {
			foreach (GameObject g in objects) g.destroyed = true;
			foreach (Component c in components) c.destroyed = true;
			objects.Clear();
			components.Clear();
			pendingDestroys.Clear();
			scenes.Clear();
			pendingAdditiveLoads.Clear();
			pendingLevelOps.Clear();
			pendingLevel = null;
			deferDepth = 0;
			MonoBehaviour.ClearInvokes();
			Coroutine.Clear();
			Resources.Clear();
			Input.Reset();
			Time.Reset();
			Screen.width = 1024;
			Screen.height = 768;
			IsEditor = false;
			Platform = RuntimePlatform.Android;
			Application.loadedLevelName = "";
			AndroidJavaObject.Handler = null;
			Physics.Reset();
			Random.Reset();
			LightmapSettings.Reset();
			PlayerPrefs.Load(prefsFolder);
			ReloadScriptStatics();
		}

		// The script assemblies (the engine's Assembly-CSharp and its first-pass plugins) start each play
		// session with fresh statics, as after a domain reload: fields cleared, static initializers run again
		// (through their function pointer: reflection's Invoke does not run an initializer a second time).
		static readonly string[] scriptAssemblies = { "Game", "Plugins" };

		static unsafe void ReloadScriptStatics() {
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
				if (Array.IndexOf(scriptAssemblies, a.GetName().Name) < 0) continue;
				foreach (Type t in a.GetTypes()) {
					if (t.ContainsGenericParameters || t.Name.StartsWith("<")) continue;
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
					if (t.TypeInitializer != null) ((delegate*<void>)t.TypeInitializer.MethodHandle.GetFunctionPointer())();
				}
			}
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static void RegisterResource(string path, Object asset) { Resources.registered[path] = asset; }

		// Runs build now; Awake/OnEnable of what it creates wait until it returns (as in a scene load).
		public static void Build(Action build) {
			deferDepth++;
			try { build(); } finally { deferDepth--; }
			if (deferDepth == 0) foreach (Component c in components.ToArray()) Refresh(c);
		}

		public static void Run(float seconds, float dt = 1f / 30f) {
			for (double t = 0; t < seconds - 1e-6; t += dt) Step(dt);
		}

		public static void Step(float dt = 1f / 30f) {
			Time.Advance(dt);
			Input.NewFrame();
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && c.live && !c.started && !c.destroyed) { c.started = true; Messages.CallLifecycle(c, "Start"); }
			// Physics steps once per frame with the frame's delta time, and no FixedUpdate message
			// is sent; Unity runs fixed-rate physics steps, each with FixedUpdate.
			Physics.Simulate(Time.deltaTime);
			if (Input.GetMouseButtonDown(0)) Physics.SendMouseDown(Input.mousePosition);
			Each("Update");
			MonoBehaviour.RunInvokes();
			Coroutine.RunAll();
			foreach (Component c in components.ToArray()) if (c.live && !c.destroyed) c.EngineUpdate(Time.deltaTime);
			Each("LateUpdate");
			EndOfFrame();
		}

		static void Each(string message) {
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && c.live && c.started && !c.destroyed) Messages.CallLifecycle(c, message);
		}

		static void EndOfFrame() {
			for (int guard = 0; guard < 100 && pendingDestroys.Any(p => p.Value <= Time.now + 1e-5); guard++) {
				var list = pendingDestroys.ToList();
				pendingDestroys.Clear();
				foreach (var p in list) if (p.Value <= Time.now + 1e-5) DestroyNow(p.Key); else pendingDestroys.Add(p);
			}
			if (pendingLevel != null) {
				string level = pendingLevel;
				var ops = pendingLevelOps.ToList();
				pendingLevel = null;
				pendingLevelOps.Clear();
				foreach (GameObject g in objects.ToArray())
					if (!g.destroyed && g.transform.parentT == null && !g.dontDestroyOnLoad) DestroyNow(g);
				Application.loadedLevelName = level;
				LoadScene(level);
				foreach (AsyncOperation op in ops) op.isDone = true;
			}
			var loads = pendingAdditiveLoads.ToList();
			pendingAdditiveLoads.Clear();
			foreach (var l in loads) { LoadScene(l.Key); l.Value.isDone = true; }
		}

		static void LoadScene(string name) {
			Action build;
			if (scenes.TryGetValue(name, out build)) Build(build);
			else Debug.Log("Scene '" + name + "' is not registered: loaded an empty scene");
		}

		// ---- life cycle
		// Brings a component's Awake/OnEnable/OnDisable state in line with its object's active state and its enabled flag.
		internal static void Refresh(Component c) {
			if (c.destroyed || c.gameObject == null) return;
			if (!c.awoken) {
				if (!c.gameObject.activeInHierarchy || deferDepth > 0) return;
				c.awoken = true;
				Messages.CallLifecycle(c, "Awake");
				if (c.destroyed) return;
			}
			bool want = c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
			if (want == c.live) return;
			c.live = want;
			if (want) { c.EngineEnable(); Messages.CallLifecycle(c, "OnEnable"); }
			else Messages.CallLifecycle(c, "OnDisable");
		}
		internal static void RefreshTree(Transform t) {
			foreach (Transform x in t.Tree().ToArray())
				foreach (Component c in x.gameObject.components.ToArray()) Refresh(c);
		}

		internal static void DestroyNow(Object o) {
			if (o == null) return;
			if (o is GameObject go) {
				Transform t = go.transform;
				foreach (Transform ch in t.children.ToArray()) DestroyNow(ch.gameObject);
				foreach (Component c in go.components.ToArray()) Teardown(c);
				go.destroyed = true;
				objects.Remove(go);
				foreach (Component c in go.components) { c.destroyed = true; components.Remove(c); }
				if (t.parentT != null) t.parentT.children.Remove(t);
			} else if (o is Component comp) {
				Teardown(comp);
				comp.destroyed = true;
				components.Remove(comp);
				comp.gameObject.components.Remove(comp);
			} else o.destroyed = true;
		}
		static void Teardown(Component c) {
			if (c.live) { c.live = false; Messages.CallLifecycle(c, "OnDisable"); }
			if (c.awoken) Messages.CallLifecycle(c, "OnDestroy");
		}

		// A new component's serialized List/array fields start empty and strings "", as the serializer leaves them.
		internal static void SerializerDefaults(Component c) {
			for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.GetValue(c) != null) continue;
					Type ft = f.FieldType;
					if (ft == typeof(string)) f.SetValue(c, "");
					else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
				}
		}

		// ---- input feed (applied at the next Step)
		public static void TouchDown(Vector2 screenPos, int fingerId = 0) { Input.queue.Add(new Input.Event { kind = 0, pos = screenPos, id = fingerId }); }
		public static void TouchMove(Vector2 screenPos, int fingerId = 0) { Input.queue.Add(new Input.Event { kind = 1, pos = screenPos, id = fingerId }); }
		public static void TouchUp(Vector2 screenPos, int fingerId = 0) { Input.queue.Add(new Input.Event { kind = 2, pos = screenPos, id = fingerId }); }
		public static void KeyDown(KeyCode k) { Input.queue.Add(new Input.Event { kind = 3, id = (int)k }); }
		public static void KeyUp(KeyCode k) { Input.queue.Add(new Input.Event { kind = 4, id = (int)k }); }
	}
}
