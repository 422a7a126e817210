// Stand-in for the engine's Mesh: real vertex arrays (copied in and out, as the engine does), no GPU side.
// No bounds or normals are kept: nothing reads them.
namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		Vector2[] uvs = new Vector2[0];
		Color[] cols = new Color[0];
		int[] tris = new int[0];

		public Mesh() { }

		static T[] Copy<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }
		public Vector3[] vertices { get { return Copy(verts); } set { verts = Copy(value); } }
		public Vector2[] uv { get { return Copy(uvs); } set { uvs = Copy(value); } }
		public Color[] colors { get { return Copy(cols); } set { cols = Copy(value); } }
		public Color32[] colors32 {
			get { return System.Array.ConvertAll(cols, c => (Color32)c); }
			set { cols = System.Array.ConvertAll(Copy(value), c => (Color)c); }
		}
		public int[] triangles { get { return Copy(tris); } set { tris = Copy(value); } }

		public void RecalculateBounds() { }
		public void RecalculateNormals() { }
	}
}
