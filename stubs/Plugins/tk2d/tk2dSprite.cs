// Stand-in for the tk2d plugin's sprite and sprite collection: a sprite is an id into a collection
// of definitions (corner positions and UVs), with a colour and a scale; no mesh is built.
using System;
using UnityEngine;

[Serializable]
public class tk2dSpriteDefinition
{
	// Corners in the order bottom-left, bottom-right, top-left, top-right (local units / 0..1 UVs).
	public Vector3[] positions = new Vector3[0];
	public Vector2[] uvs = new Vector2[0];
}

[Serializable]
public class tk2dSpriteCollectionData
{
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];
}

[RequireComponent(typeof(MeshRenderer))]
public class tk2dSprite : MonoBehaviour
{
	public tk2dSpriteCollectionData collection;
	public int spriteId;
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;

	/// <summary>
	/// Local bounds of the current sprite's corners times scale. Without a definition (blank art) the
	/// sprite counts as a 1 x 1 quad centred on the object.
	/// </summary>
	public Bounds GetBounds()
	{
		Vector3 min = new Vector3(-0.5f, -0.5f, 0f), max = new Vector3(0.5f, 0.5f, 0f);
		tk2dSpriteDefinition def = collection != null && collection.spriteDefinitions != null
			&& spriteId >= 0 && spriteId < collection.spriteDefinitions.Length ? collection.spriteDefinitions[spriteId] : null;
		if (def != null && def.positions != null && def.positions.Length > 0) {
			min = max = def.positions[0];
			foreach (Vector3 p in def.positions) {
				min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
				max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
			}
		}
		Vector3 size = Vector3.Scale(max - min, scale);
		return new Bounds(Vector3.Scale((min + max) * 0.5f, scale),
			new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), Mathf.Abs(size.z)));
	}

	/// <summary>One sprite unit per world unit: the scale keeps only its signs (mirroring).</summary>
	public void MakePixelPerfect()
	{
		scale = new Vector3(Mathf.Sign(scale.x), Mathf.Sign(scale.y), Mathf.Sign(scale.z));
	}
}
