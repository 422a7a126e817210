// Stand-in for the engine's Object: names, ids, deferred Destroy (a destroyed object equals null), Instantiate, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		static int nextId = 1;
		string m_name = "";
		int id = nextId++;
		internal bool destroyed;

		public virtual string name { get { return m_name; } set { m_name = value; } }
		public int GetInstanceID() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) {
			if (!Alive(a) || !Alive(b)) return !Alive(a) && !Alive(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return Alive(o); }

		// Called on each copied object after Instantiate's MemberwiseClone and reference remap.
		protected internal virtual void OnInstantiated() {}

		public static void Destroy(Object o, float t = 0f) { if (Alive(o)) Host.pendingDestroys.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }
		public static void DestroyObject(Object o, float t = 0f) { Destroy(o, t); }
		public static void DontDestroyOnLoad(Object o) {
			GameObject go = o as GameObject ?? (o as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
		}

		public static Object Instantiate(Object o, Vector3 p, Quaternion r) { return Clone(o, true, p, r); }
		public static T Instantiate<T>(T o) where T : Object { return (T)Clone(o, false, default(Vector3), default(Quaternion)); }

		public static Object FindObjectOfType(Type t) { return Found(t).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return Found(typeof(T)).Cast<T>().ToArray(); }
		public static Object[] FindObjectsOfType(Type t) { return Found(t).ToArray(); }
		static IEnumerable<Object> Found(Type t) {
			if (t == typeof(GameObject)) return Host.objects.Where(g => g.activeInHierarchy);
			return Host.components.Where(c => t.IsInstanceOfType(c) && !c.destroyed && c.gameObject.activeInHierarchy);
		}

		// ---- Instantiate: MemberwiseClone of every object and component, then references into the original re-pointed.
		static Object Clone(Object o, bool placed, Vector3 p, Quaternion r) {
			if (!Alive(o)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = o as GameObject ?? (o as Component)?.gameObject;
			if (src == null) {
				// Objects that are not GameObjects or components get a shallow copy in this stub,
				// sharing nested class instances; Unity copies them through serialization.
				Object copy = (Object)o.MemberwiseClone();
				copy.id = nextId++;
				copy.name = o.name + "(Clone)";
				copy.OnInstantiated();
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var newObjects = new List<GameObject>();
			var newComps = new List<Component>();
			CloneTree(src.transform, map, newObjects, newComps);
			foreach (Component c in newComps) {
				c.gameObject = (GameObject)map[c.gameObject];
				Remap(c, c.GetType(), typeof(Component), map, 0);
			}
			GameObject root = (GameObject)map[src];
			root.name = src.name + "(Clone)";
			Transform rt = root.transform;
			rt.parentT = null;
			rt.localPosition = placed ? p : src.transform.position;
			rt.localRotation = placed ? r : src.transform.rotation;
			rt.localScale = src.transform.localScale;
			Host.objects.AddRange(newObjects);
			Host.components.AddRange(newComps);
			foreach (Component c in newComps) c.OnInstantiated();
			foreach (Component c in newComps) Host.Refresh(c);
			return (Object)map[o];
		}

		static void CloneTree(Transform t, Dictionary<object, object> map, List<GameObject> gos, List<Component> comps) {
			GameObject g = t.gameObject, cg = new GameObject(g);
			map[g] = cg;
			gos.Add(cg);
			foreach (Component c in g.components) {
				if (c.destroyed) continue;
				// Every field is copied here, private and non-serialized ones too; Unity's
				// Instantiate copies only serialized fields and leaves the others at their initial
				// values.
				var cc = (Component)c.MemberwiseClone();
				cc.id = nextId++;
				cc.awoken = cc.started = cc.live = false;
				map[c] = cc;
				cg.components.Add(cc);
				comps.Add(cc);
			}
			foreach (Transform child in t.children) CloneTree(child, map, gos, comps);
		}

		static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static void Remap(object target, Type t, Type stop, Dictionary<object, object> map, int depth) {
			for (; t != null && t != stop && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object v = f.GetValue(target);
					object nv = RemapValue(v, map, depth);
					if (!ReferenceEquals(v, nv)) f.SetValue(target, nv);
				}
		}

		static object RemapValue(object v, Dictionary<object, object> map, int depth) {
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			object m;
			if (v is Object) return map.TryGetValue(v, out m) ? m : v;
			if (v is Array a) {
				Array na = (Array)a.Clone();
				for (int i = 0; i < na.Length; i++) na.SetValue(RemapValue(na.GetValue(i), map, depth), i);
				return na;
			}
			Type vt = v.GetType();
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>)) {
				var nl = (IList)Activator.CreateInstance(vt);
				foreach (object e in (IList)v) nl.Add(RemapValue(e, map, depth));
				return nl;
			}
			if (depth < 5 && vt.IsClass && vt.IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate)) {
				object copy = memberwise.Invoke(v, null);
				Remap(copy, vt, typeof(object), map, depth + 1);
				return copy;
			}
			return v;
		}
	}
}
