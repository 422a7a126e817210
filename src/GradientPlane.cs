using UnityEngine;

/// <summary>
/// Colours its plane's mesh from bottomColor at the lowest vertices to topColor at the highest
/// (local y), blending in between. Without a mesh it makes a unit quad centred on the object.
/// </summary>
public class GradientPlane : MonoBehaviour
{
	[SerializeField] private Color top = Color.white;
	[SerializeField] private Color bottom = Color.white;

	public Color topColor
	{
		get { return top; }
		set { top = value; UpdateColors(); }
	}

	public Color bottomColor
	{
		get { return bottom; }
		set { bottom = value; UpdateColors(); }
	}

	void Awake()
	{
		UpdateColors();
	}

	private void UpdateColors()
	{
		MeshFilter filter = GetComponent<MeshFilter>();
		if (filter == null)
		{
			return;
		}
		// The filter's own copy, so planes sharing a mesh asset keep their own colours.
		Mesh mesh = filter.mesh;
		if (mesh == null || mesh.vertices == null || mesh.vertices.Length == 0)
		{
			mesh = new Mesh();
			mesh.vertices = new Vector3[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(0.5f, 0.5f, 0), new Vector3(-0.5f, 0.5f, 0) };
			mesh.uv = new Vector2[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) };
			mesh.triangles = new int[] { 2, 1, 0, 3, 2, 0 };
			mesh.RecalculateNormals();
			mesh.RecalculateBounds();
			filter.mesh = mesh;
		}
		Vector3[] vertices = mesh.vertices;
		float lowest = float.MaxValue, highest = float.MinValue;
		foreach (Vector3 vertex in vertices)
		{
			lowest = Mathf.Min(lowest, vertex.y);
			highest = Mathf.Max(highest, vertex.y);
		}
		Color[] colors = new Color[vertices.Length];
		for (int i = 0; i < vertices.Length; i++)
		{
			colors[i] = Color.Lerp(bottom, top, highest > lowest ? (vertices[i].y - lowest) / (highest - lowest) : 1f);
		}
		mesh.colors = colors;
	}
}
