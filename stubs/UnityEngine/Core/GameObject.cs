// Stand-in for the engine's GameObject: components, active state, tags, Find, messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool dontDestroyOnLoad;
		bool m_active = true;
		/// <summary>
		/// Any int is kept as the layer in this stub; Unity rejects a layer outside 0 to 31.
		/// </summary>
		public int layer;
		/// <summary>
		/// Any string is accepted as a tag in this stub; Unity throws when the tag is not defined
		/// in the project.
		/// </summary>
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
		internal GameObject(GameObject src) { name = src.name; layer = src.layer; tag = src.tag; m_active = src.m_active; }

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return m_active; } }
		public bool activeInHierarchy {
			get { Transform p = transform.parentT; return m_active && (ReferenceEquals(p, null) || p.gameObject.activeInHierarchy); }
		}
		public void SetActive(bool value) {
			if (m_active == value) return;
			m_active = value;
			Host.RefreshTree(transform);
		}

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
				if (GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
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
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return InChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return InChildren<T>().ToArray(); }
		public T GetComponentInParent<T>() {
			for (Transform t = transform; t != null; t = t.parentT)
				if (t.gameObject.activeInHierarchy) { Component c = t.gameObject.GetComponent(typeof(T)); if (c != null) return (T)(object)c; }
			return default(T);
		}
		// Depth first, active objects only.
		IEnumerable<T> InChildren<T>() {
			return transform.Tree().Where(t => t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.components.OfType<T>());
		}

		// ---- 4.x shortcuts
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		// ---- messages
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			Messages.Deliver(this, methodName, value, options);
		}

		// ---- finding
		// A path "a/b/c" names a child under an object named "a".
		public static GameObject Find(string name) {
			int slash = name.IndexOf('/');
			if (slash < 0) return Host.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
			string first = name.Substring(0, slash), rest = name.Substring(slash + 1);
			foreach (GameObject g in Host.objects)
				if (g.name == first) {
					Transform t = g.transform.Find(rest);
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
			return null;
		}
	}
}
