// Stand-in for the engine's Physics (ray casts, gravity, and the per-frame step the host runs), RaycastHit
// and Collision. Contacts are simple: world AABBs (spheres exact), no friction, bounce or joints.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public struct RaycastHit {
		public Vector3 point { get; set; }
		public float distance { get; set; }
		public Vector2 textureCoord { get; set; }
		public Collider collider { get; set; }
		// The collider's rigidbody object when there is one, else the collider's.
		public Transform transform { get { Rigidbody r = collider != null ? collider.attachedRigidbody : null; return r != null ? r.transform : collider != null ? collider.transform : null; } }
	}

	public class Collision {
		public Collider collider { get; internal set; }
		public Rigidbody rigidbody { get; internal set; }
		// The other side's rigidbody object when it has one, else its collider's object.
		public Transform transform => rigidbody != null ? rigidbody.transform : collider.transform;
		public GameObject gameObject => transform.gameObject;
	}

	public static class Physics {
		public const int IgnoreRaycastLayer = 4, DefaultRaycastLayers = ~IgnoreRaycastLayer;
		static readonly Vector3 defaultGravity = new Vector3(0f, -9.81f, 0f);
		public static Vector3 gravity = defaultGravity;

		// Enabled colliders on active objects.
		static Collider[] Live() => Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray();

		// Hits of every enabled collider on an active object in the mask, nearest first (one per collider).
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) {
			var hits = new List<RaycastHit>();
			if (ray.direction.sqrMagnitude < 0.5f) return hits.ToArray();
			foreach (Collider c in Live()) {
				RaycastHit h;
				if (((1 << c.gameObject.layer) & layerMask) != 0 && c.Cast(ray, maxDistance, out h)) hits.Add(h);
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
			RaycastAll(new Ray(origin, direction), maxDistance, layerMask);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) {
			RaycastHit[] all = RaycastAll(ray, maxDistance, layerMask);
			hitInfo = all.Length > 0 ? all[0] : default(RaycastHit);
			return all.Length > 0;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
			Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);

		// Touching pairs of the last step, by the two instance ids (lower first): the colliders and whether a trigger pair.
		static Dictionary<(int, int), (Collider a, Collider b, bool trigger)> pairs = new Dictionary<(int, int), (Collider, Collider, bool)>();

		// Host reset: default gravity, no remembered contacts.
		internal static void Reset() { gravity = defaultGravity; pairs.Clear(); }

		// Host hook for a mouse press: OnMouseDown to the object of the nearest collider under the pointer,
		// trying cameras from the highest depth down.
		internal static void SendMouseDown(Vector3 mousePosition) {
			foreach (Camera cam in Camera.allCameras.Reverse()) {
				if (!cam.pixelRect.Contains(mousePosition)) continue;
				RaycastHit hit;
				if (Raycast(cam.ScreenPointToRay(mousePosition), out hit, cam.farClipPlane)) {
					hit.collider.gameObject.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
					return;
				}
			}
		}

		// One step: rigidbodies move, then enter/stay/exit messages for touching pairs.
		internal static void Simulate(float dt) {
			Collider[] cols = Live();
			var body = new Dictionary<Collider, Rigidbody>(ReferenceEqualityComparer.Instance);
			foreach (Collider c in cols) body[c] = c.attachedRigidbody;
			foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>()) {
				Vector3 acc = rb.pendingAcceleration; rb.pendingAcceleration = Vector3.zero;
				if (rb.isKinematic || dt <= 0f) continue;
				if (rb.useGravity) acc += gravity;
				foreach (ConstantForce cf in rb.GetComponents<ConstantForce>())
					if (cf.enabled) acc += (cf.force + rb.transform.rotation * cf.relativeForce) / (rb.mass > 0f ? rb.mass : 1f);
				Vector3 v = (rb.velocity + acc * dt) * Math.Max(0f, 1f - rb.drag * dt);
				for (int i = 0; i < 3; i++) if (Frozen(rb, i)) v[i] = 0f;
				rb.velocity = Move(rb, v, dt, cols, body);
			}
			Contacts(cols, body);
		}

		// Moves axis by axis. A body without a solid collider of its own moves freely; one with colliders stops at the
		// face of a solid collider it was clear of and loses that velocity component, after pushing that collider's
		// free body (not kinematic, not frozen on that axis) ahead as far as it can go.
		static Vector3 Move(Rigidbody rb, Vector3 v, float dt, Collider[] cols, Dictionary<Collider, Rigidbody> body) {
			Collider[] own = cols.Where(c => !c.isTrigger && body[c] == rb).ToArray();
			if (own.Length == 0) { rb.transform.position += v * dt; return v; }
			Collider[] solid = cols.Where(c => !c.isTrigger && body[c] != rb).ToArray();
			Bounds[] solidBounds = solid.Select(c => c.bounds).ToArray();
			for (int i = 0; i < 3; i++) {
				float step = v[i] * dt; if (step == 0f) continue;
				Bounds before = Union(own);
				Vector3 p = rb.transform.position; p[i] += step; rb.transform.position = p;
				Bounds after = Union(own);
				for (int k = 0; k < solid.Length; k++) {
					if (!Overlap(after, solidBounds[k], -1e-4f) || Overlap(before, solidBounds[k], -1e-4f)) continue;
					Rigidbody other = body[solid[k]];
					if (other != null && !other.isKinematic && !Frozen(other, i)) {
						Vector3 push = Vector3.zero; push[i] = Depth(after, solidBounds[k], i, step) / dt;
						Move(other, push, dt, cols, body);
						solidBounds = solid.Select(c => c.bounds).ToArray();
						if (!Overlap(after, solidBounds[k], -1e-4f)) continue;
					}
					float back = Depth(after, solidBounds[k], i, step);
					p[i] -= back; rb.transform.position = p; Vector3 c = after.center; c[i] -= back; after.center = c; v[i] = 0f;
				}
			}
			return v;
		}
		static bool Frozen(Rigidbody rb, int axis) => (rb.constraints & (RigidbodyConstraints)(2 << axis)) != 0;   // FreezePositionX, Y, Z
		// How far a box moved by step along axis i went into b.
		static float Depth(Bounds a, Bounds b, int i, float step) => step > 0f ? a.max[i] - b.min[i] : a.min[i] - b.max[i];
		static Bounds Union(Collider[] cs) { Bounds b = cs[0].bounds; foreach (Collider c in cs) b.Encapsulate(c.bounds); return b; }
		// Overlap of the boxes grown by margin on every side (negative: must overlap by more than -margin).
		static bool Overlap(Bounds a, Bounds b, float margin) {
			for (int i = 0; i < 3; i++) if (a.min[i] > b.max[i] + margin || b.min[i] > a.max[i] + margin) return false;
			return true;
		}
		static bool Touching(Collider a, Collider b, Bounds ab, Bounds bb) {
			var sa = a as SphereCollider; var sb = b as SphereCollider;
			if (sa == null && sb == null) return Overlap(ab, bb, 1e-3f);
			if (sa == null) { sa = sb; b = a; bb = ab; }
			Vector3 c = sa.WorldCenter; float r = sa.WorldRadius + 1e-3f;
			if (b is SphereCollider s2) { float rr = r + s2.WorldRadius; return (s2.WorldCenter - c).sqrMagnitude <= rr * rr; }
			Vector3 q = Vector3.Max(bb.min, Vector3.Min(bb.max, c));
			return (q - c).sqrMagnitude <= r * r;
		}
		static bool Alive(Collider c) => c != null && c.enabled && c.gameObject.activeInHierarchy;

		static void Contacts(Collider[] cols, Dictionary<Collider, Rigidbody> body) {
			var now = new Dictionary<(int, int), (Collider a, Collider b, bool trigger)>();
			Bounds[] bs = cols.Select(c => c.bounds).ToArray();
			for (int i = 0; i < cols.Length; i++)
				for (int j = i + 1; j < cols.Length; j++) {
					Collider a = cols[i], b = cols[j]; Rigidbody ra = body[a], rb = body[b];
					if (ra != null && ra == rb) continue;
					bool trig = a.isTrigger || b.isTrigger;
					if (trig ? ra == null && rb == null : !(ra != null && !ra.isKinematic) && !(rb != null && !rb.isKinematic)) continue;
					if (!Touching(a, b, bs[i], bs[j])) continue;
					if (a.GetInstanceID() > b.GetInstanceID()) { Collider t = a; a = b; b = t; }
					now[(a.GetInstanceID(), b.GetInstanceID())] = (a, b, trig);
				}
			var events = new List<(string phase, Collider a, Collider b, bool trigger)>();
			foreach (var kv in now) {
				(Collider, Collider, bool) old;
				bool had = pairs.TryGetValue(kv.Key, out old) && old.Item3 == kv.Value.trigger;
				events.Add((had ? "Stay" : "Enter", kv.Value.a, kv.Value.b, kv.Value.trigger));
			}
			foreach (var kv in pairs)
				if (!now.ContainsKey(kv.Key) && Alive(kv.Value.a) && Alive(kv.Value.b)) events.Add(("Exit", kv.Value.a, kv.Value.b, kv.Value.trigger));
			pairs = now;
			foreach (var e in events) {
				Send(e.a, e.b, e.phase, e.trigger, body);
				Send(e.b, e.a, e.phase, e.trigger, body);
			}
		}
		// To the collider's object and to its rigidbody's object when that is another one.
		static void Send(Collider self, Collider other, string phase, bool trigger, Dictionary<Collider, Rigidbody> body) {
			if (self == null || other == null) return;
			Rigidbody mine = body[self];
			object arg = trigger ? (object)other : new Collision { collider = other, rigidbody = body[other] };
			string msg = (trigger ? "OnTrigger" : "OnCollision") + phase;
			self.gameObject.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
			if (mine != null && mine.gameObject != self.gameObject) mine.gameObject.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}
