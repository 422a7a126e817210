// Stand-in for the tk2d plugin's text meshes: they hold the text; no glyph mesh is built, so
// Commit (which would rebuild the mesh) has nothing to do.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";

	public void Commit() {}
}

[RequireComponent(typeof(MeshRenderer))]
public class tk2dMultiFontTextMesh : MonoBehaviour
{
	public string text = "";

	public void Commit() {}
}
