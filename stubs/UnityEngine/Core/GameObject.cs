// Stand-in for the engine's GameObject: components, active state, tags, Find, messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool dontDestroyOnLoad;
		bool m_active = true;
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") {}
		public GameObject(string name) {
			this.name = name;
			Host.objects.Add(this);
			var t = new Transform();
			t.gameObject = this;
			components.Add(t);
			Host.components.Add(t);
		}
		public GameObject(string name, params Type[] components) : this(name) {
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(GameObject src) { name = src.name; layer = src.layer; tag = src.tag; m_active = src.m_active; }

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return m_active; } }
		public bool activeInHierarchy {
			get { Transform p = transform.parentT; return m_active && (ReferenceEquals(p, null) || p.gameObject.activeInHierarchy); }
		}
		[Obsolete] public bool active { get { return m_active; } set { SetActive(value); } }
		public void SetActive(bool value) {
			if (m_active == value) return;
			m_active = value;
			Host.RefreshTree(transform);
		}
		[Obsolete] public void SetActiveRecursively(bool value) {
			foreach (Transform t in transform.children.ToArray()) t.gameObject.SetActiveRecursively(value);
			SetActive(value);
		}
		public bool CompareTag(string t) { return tag == t; }

		// ---- components
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className) {
			Type t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch { return new Type[0]; } })
				.FirstOrDefault(x => (x.Name == className || x.FullName == className) && typeof(Component).IsAssignableFrom(x));
			if (t == null) { Debug.LogError("AddComponent: no component class named '" + className + "'"); return null; }
			return AddComponent(t);
		}
		public Component AddComponent(Type type) {
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type r in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (r != null && !r.IsAbstract && GetComponent(r) == null) AddComponent(r);
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			Host.SerializerDefaults(c);
			components.Add(c);
			Host.components.Add(c);
			Host.Refresh(c);
			return c;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }
		public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }
		public Component[] GetComponents(Type type) { return components.Where(c => type.IsInstanceOfType(c)).ToArray(); }
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
		public Component GetComponentInChildren(Type type) { return InChildren(type, false).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return InChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return InChildren(type, includeInactive).ToArray(); }
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
		public Component GetComponentInParent(Type type) {
			for (Transform t = transform; t != null; t = t.parentT)
				if (t.gameObject.activeInHierarchy) { Component c = t.gameObject.GetComponent(type); if (c != null) return c; }
			return null;
		}
		List<Component> InChildren(Type type, bool inactive) {
			var r = new List<Component>();
			Collect(transform, type, inactive, r);
			return r;
		}
		static void Collect(Transform t, Type type, bool inactive, List<Component> r) {
			if (!inactive && !t.gameObject.activeInHierarchy) return;
			r.AddRange(t.gameObject.components.Where(c => type.IsInstanceOfType(c)));
			foreach (Transform ch in t.children) Collect(ch, type, inactive, r);
		}

		// ---- 4.x shortcuts
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Light light { get { return GetComponent<Light>(); } }

		// ---- messages
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			Messages.Deliver(new[] { this }, methodName, value, options);
		}
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			Messages.Deliver(transform.Tree().Select(t => t.gameObject), methodName, value, options);
		}
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			var up = new List<GameObject>();
			for (Transform t = transform; t != null; t = t.parentT) up.Add(t.gameObject);
			Messages.Deliver(up, methodName, value, options);
		}
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }

		// ---- finding
		public static GameObject Find(string name) {
			int slash = name.IndexOf('/', 1);
			if (name.StartsWith("/") || slash > 0) {
				bool rooted = name.StartsWith("/");
				string path = name.TrimStart('/');
				int i = path.IndexOf('/');
				string first = i < 0 ? path : path.Substring(0, i);
				foreach (GameObject g in Host.objects.ToArray())
					if (g.name == first && (!rooted || g.transform.parentT == null)) {
						Transform t = i < 0 ? g.transform : g.transform.Find(path.Substring(i + 1));
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				return null;
			}
			return Host.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag) { return Host.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Host.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }
	}
}
