// Stand-in for the engine's Mesh: real vertex arrays (copied in and out, as the engine does), no GPU side.
using System;

namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		Vector3[] verts = new Vector3[0], norms = new Vector3[0];
		Vector2[] uvs = new Vector2[0], uvs2 = new Vector2[0];
		Color[] cols = new Color[0];
		int[] tris = new int[0];

		public Mesh() { }

		static T[] Copy<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }
		public Vector3[] vertices { get { return Copy(verts); } set { verts = Copy(value); } }
		public Vector3[] normals { get { return Copy(norms); } set { norms = Copy(value); } }
		public Vector2[] uv { get { return Copy(uvs); } set { uvs = Copy(value); } }
		public Vector2[] uv2 { get { return Copy(uvs2); } set { uvs2 = Copy(value); } }
		public Color[] colors { get { return Copy(cols); } set { cols = Copy(value); } }
		public Color32[] colors32 {
			get {
				var r = new Color32[cols.Length];
				for (int i = 0; i < r.Length; i++) {
					var c = cols[i];
					r[i] = new Color32(B(c.r), B(c.g), B(c.b), B(c.a));
				}
				return r;
			}
			set {
				var v = Copy(value);
				cols = new Color[v.Length];
				for (int i = 0; i < v.Length; i++) cols[i] = new Color(v[i].r / 255f, v[i].g / 255f, v[i].b / 255f, v[i].a / 255f);
			}
		}
		static byte B(float f) { return (byte)Math.Round(Math.Max(0f, Math.Min(1f, f)) * 255f); }
		public int[] triangles { get { return Copy(tris); } set { tris = Copy(value); } }
		public int vertexCount { get { return verts.Length; } }
		public Bounds bounds { get; set; }

		public void Clear()
		{
			verts = new Vector3[0]; norms = new Vector3[0]; uvs = new Vector2[0]; uvs2 = new Vector2[0];
			cols = new Color[0]; tris = new int[0]; bounds = new Bounds();
		}

		public void RecalculateBounds()
		{
			if (verts.Length == 0) { bounds = new Bounds(); return; }
			Vector3 min = verts[0], max = verts[0];
			foreach (var v in verts) {
				min = new Vector3(Math.Min(min.x, v.x), Math.Min(min.y, v.y), Math.Min(min.z, v.z));
				max = new Vector3(Math.Max(max.x, v.x), Math.Max(max.y, v.y), Math.Max(max.z, v.z));
			}
			bounds = new Bounds((min + max) * 0.5f, max - min);
		}

		public void RecalculateNormals()
		{
			var n = new Vector3[verts.Length];
			for (int i = 0; i + 2 < tris.Length; i += 3) {
				int a = tris[i], b = tris[i + 1], c = tris[i + 2];
				var f = Vector3.Cross(verts[b] - verts[a], verts[c] - verts[a]);
				n[a] += f; n[b] += f; n[c] += f;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			norms = n;
		}
	}
}
