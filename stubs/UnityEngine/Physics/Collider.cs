// Stand-in for the engine's colliders (Collider, BoxCollider, SphereCollider, CapsuleCollider, MeshCollider):
// shapes in the object's local space, world bounds and exact ray casts; a ray that starts inside is not hit.
using System;

namespace UnityEngine {
	public class Collider : Component {
		public bool enabled { get; set; } = true;
		public bool isTrigger;
		public PhysicMaterial material;
		// The nearest Rigidbody on this object or above it.
		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r != null) return r; }
				return null;
			}
		}
		public Bounds bounds => WorldBounds();
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = default(RaycastHit);
			return enabled && gameObject.activeInHierarchy && Cast(ray, maxDistance, out hitInfo);
		}
		internal virtual Bounds WorldBounds() => new Bounds(transform.position, Vector3.zero);
		internal virtual bool Cast(Ray ray, float maxDistance, out RaycastHit hit) { hit = default(RaycastHit); return false; }
		internal bool Hit(Ray ray, float t, float maxDistance, out RaycastHit hit) {
			// Only point, distance and collider are filled in, so a hit carries no surface normal
			// or triangle index, both of which Unity's RaycastHit reports.
			hit = new RaycastHit { point = ray.GetPoint(t), distance = t, collider = this };
			return t >= 0f && t <= maxDistance;
		}
		internal static Bounds BoundsOf(Vector3[] pts) {
			var b = new Bounds(pts.Length > 0 ? pts[0] : Vector3.zero, Vector3.zero);
			foreach (Vector3 p in pts) b.Encapsulate(p);
			return b;
		}
		// Nearest t >= 0 where the ray enters the sphere; false when it starts inside or misses.
		internal static bool SphereCast(Ray ray, Vector3 c, float r, out float t) {
			Vector3 oc = ray.origin - c; float b = Vector3.Dot(oc, ray.direction), cc = oc.sqrMagnitude - r * r, disc = b * b - cc;
			t = -b - (float)Math.Sqrt(Math.Max(disc, 0f));
			return r > 0f && cc > 0f && disc >= 0f && t >= 0f;
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center, size = Vector3.one;
		Vector3[] Corners() {
			Matrix4x4 m = transform.localToWorldMatrix; var pts = new Vector3[8];
			for (int i = 0; i < 8; i++)
				pts[i] = m.MultiplyPoint3x4(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1)));
			return pts;
		}
		internal override Bounds WorldBounds() => BoundsOf(Corners());
		// Slab test in the box's local space (so rotation and scale of the transform count).
		internal override bool Cast(Ray ray, float maxDistance, out RaycastHit hit) {
			hit = default(RaycastHit);
			Matrix4x4 m = transform.localToWorldMatrix;
			if (Math.Abs(m.determinant3x3) < 1e-12f) return false;
			Matrix4x4 inv = m.inverse;
			Vector3 o = inv.MultiplyPoint3x4(ray.origin), d = inv.MultiplyVector(ray.direction);
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				float lo = center[i] - Math.Abs(size[i]) * 0.5f, hi = center[i] + Math.Abs(size[i]) * 0.5f;
				if (Math.Abs(d[i]) < 1e-12f) { if (o[i] < lo || o[i] > hi) return false; continue; }
				float t1 = (lo - o[i]) / d[i], t2 = (hi - o[i]) / d[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > tmin) tmin = t1;
				if (t2 < tmax) tmax = t2;
			}
			if (tmin > tmax || tmin < 0f) return false;
			return Hit(ray, tmin, maxDistance, out hit);
		}
	}

	public class SphereCollider : Collider {
		public Vector3 center; public float radius = 0.5f;
		internal Vector3 WorldCenter => transform.TransformPoint(center);
		internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); } }
		internal override Bounds WorldBounds() => new Bounds(WorldCenter, Vector3.one * (2f * WorldRadius));
		internal override bool Cast(Ray ray, float maxDistance, out RaycastHit hit) {
			hit = default(RaycastHit); float t;
			return SphereCast(ray, WorldCenter, WorldRadius, out t) && Hit(ray, t, maxDistance, out hit);
		}
	}

	public class CapsuleCollider : Collider {
		public Vector3 center; public float radius = 0.5f, height = 2f;
		public int direction = 1; // 0 x, 1 y, 2 z
		// The world segment between the two cap centres, and the world radius.
		void Segment(out Vector3 p0, out Vector3 p1, out float r) {
			Vector3 s = transform.lossyScale, a = Vector3.zero; a[direction] = 1f;
			float axial = Math.Abs(s[direction]), radial = 0f;
			for (int i = 0; i < 3; i++) if (i != direction) radial = Math.Max(radial, Math.Abs(s[i]));
			r = radius * radial;
			float h = Math.Max(0f, height * axial * 0.5f - r);
			Vector3 c = transform.TransformPoint(center), u = (transform.rotation * a) * h;
			p0 = c - u; p1 = c + u;
		}
		internal override Bounds WorldBounds() {
			Vector3 p0, p1; float r; Segment(out p0, out p1, out r);
			var b = new Bounds(p0, Vector3.one * 2f * r); b.Encapsulate(new Bounds(p1, Vector3.one * 2f * r)); return b;
		}
		internal override bool Cast(Ray ray, float maxDistance, out RaycastHit hit) {
			hit = default(RaycastHit);
			Vector3 p0, p1; float r; Segment(out p0, out p1, out r);
			Vector3 ax = p1 - p0; float len = ax.magnitude; Vector3 u = len > 1e-6f ? ax / len : Vector3.up;
			Vector3 oc = ray.origin - p0;
			float s0 = Mathf.Clamp(Vector3.Dot(oc, u), 0f, len);
			if (r <= 0f || (oc - u * s0).sqrMagnitude <= r * r) return false;
			float best = float.PositiveInfinity, t;
			if (SphereCast(ray, p0, r, out t) && t < best) best = t;
			if (SphereCast(ray, p1, r, out t) && t < best) best = t;
			Vector3 dp = ray.direction - u * Vector3.Dot(ray.direction, u), op = oc - u * Vector3.Dot(oc, u);
			float A = dp.sqrMagnitude, B = Vector3.Dot(dp, op), C = op.sqrMagnitude - r * r, disc = B * B - A * C;
			if (A > 1e-12f && disc >= 0f) {
				t = (-B - (float)Math.Sqrt(disc)) / A; float s = Vector3.Dot(oc + ray.direction * t, u);
				if (t >= 0f && s >= 0f && s <= len && t < best) best = t;
			}
			return !float.IsInfinity(best) && Hit(ray, best, maxDistance, out hit);
		}
	}

	public class MeshCollider : Collider {
		Mesh mesh;
		// Falls back to the object's MeshFilter mesh, as the editor fills it in when the collider is added.
		public Mesh sharedMesh {
			get { if (mesh == null) { MeshFilter f = GetComponent<MeshFilter>(); if (f != null) return f.sharedMesh; } return mesh; }
			set { mesh = value; }
		}
		Vector3[] WorldVertices() {
			Mesh m = sharedMesh; if (m == null) return new Vector3[0];
			Vector3[] v = m.vertices; Matrix4x4 w = transform.localToWorldMatrix;
			for (int i = 0; i < v.Length; i++) v[i] = w.MultiplyPoint3x4(v[i]);
			return v;
		}
		internal override Bounds WorldBounds() { Vector3[] v = WorldVertices(); return v.Length > 0 ? BoundsOf(v) : base.WorldBounds(); }
		// Nearest triangle hit (either face); textureCoord interpolates the mesh's uv.
		internal override bool Cast(Ray ray, float maxDistance, out RaycastHit hit) {
			hit = default(RaycastHit);
			Mesh m = sharedMesh; if (m == null) return false;
			Vector3[] v = WorldVertices(); int[] tri = m.triangles; Vector2[] uv = m.uv;
			float best = float.PositiveInfinity; int bi = -1; float bu = 0, bv = 0; Vector3 d = ray.direction;
			// The determinant's sign is never checked, so back faces count as hits too, while
			// Unity's queries skip back faces by default because Physics.queriesHitBackfaces
			// starts out false.
			for (int i = 0; i + 2 < tri.Length; i += 3) {
				Vector3 a = v[tri[i]], e1 = v[tri[i + 1]] - a, e2 = v[tri[i + 2]] - a, p = Vector3.Cross(d, e2);
				float det = Vector3.Dot(e1, p); if (Math.Abs(det) < 1e-12f) continue;
				Vector3 s = ray.origin - a; float fu = Vector3.Dot(s, p) / det; if (fu < 0f || fu > 1f) continue;
				Vector3 q = Vector3.Cross(s, e1); float fv = Vector3.Dot(d, q) / det; if (fv < 0f || fu + fv > 1f) continue;
				float t = Vector3.Dot(e2, q) / det;
				if (t >= 0f && t < best) { best = t; bi = i; bu = fu; bv = fv; }
			}
			if (bi < 0 || !Hit(ray, best, maxDistance, out hit)) return false;
			if (uv != null && uv.Length == v.Length)
				hit.textureCoord = uv[tri[bi]] * (1f - bu - bv) + uv[tri[bi + 1]] * bu + uv[tri[bi + 2]] * bv;
			return true;
		}
	}
}
