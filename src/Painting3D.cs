using UnityEngine;

// MoppingStainScript and MoppingAnimalScript import this namespace; Painting3D itself stays global
// because its other callers do not.
namespace MiniGames {}

/// <summary>
/// Paints or erases on its own copy of the renderer's texture along a stroke of stamps. World points
/// are mapped to texels through the object's collider (a MeshCollider gives the UV), looking along the
/// main camera; texel points are used as they are. A colour with alpha 0 erases.
/// </summary>
public class Painting3D : MonoBehaviour
{
	public Texture2D stamp;
	// Stamp texels whose alpha (0-255) is not above this value leave the texture untouched.
	public int cutoutTreshold = 0;

	private Texture2D texture;
	private Vector2 lastTexel;
	private bool hasLastTexel;
	private int clearedPixels;

	void Awake()
	{
		if (stamp == null)
		{
			stamp = MakeRoundStamp(16);
		}
	}

	void Start()
	{
		GetTexture();
	}

	public void MoveTo(Vector3 worldPoint)
	{
		hasLastTexel = WorldToTexel(worldPoint, out lastTexel);
	}

	/// <summary>
	/// Erases from the last point; a point off the collider breaks the stroke.
	/// </summary>
	public void LineTo(Vector3 worldPoint)
	{
		Vector2 texel;
		if (!WorldToTexel(worldPoint, out texel))
		{
			hasLastTexel = false;
			return;
		}
		Color clear = new Color(1f, 1f, 1f, 0f);
		LineToTexel(texel, clear, clear);
	}

	public void MoveToTexel(Vector2 texel)
	{
		lastTexel = texel;
		hasLastTexel = true;
	}

	/// <summary>
	/// Stamps from the last point to this one every quarter stamp, the colour going from startColor
	/// to endColor. Without a last point only this point is stamped. Nothing is drawn while disabled.
	/// </summary>
	public void LineToTexel(Vector2 texel, Color startColor, Color endColor)
	{
		Vector2 from = hasLastTexel ? lastTexel : texel;
		MoveToTexel(texel);
		if (!enabled || GetTexture() == null)
		{
			return;
		}
		Color[] stampPixels = stamp.GetPixels();
		float spacing = Mathf.Max(1f, Mathf.Min(stamp.width, stamp.height) / 4f);
		int steps = Mathf.Max(1, (int)System.Math.Ceiling(Vector2.Distance(from, texel) / spacing));
		for (int i = 0; i <= steps; i++)
		{
			float t = i / (float)steps;
			StampAt(Vector2.Lerp(from, texel, t), Color.Lerp(startColor, endColor, t), stampPixels);
		}
		texture.Apply();
	}

	/// <summary>
	/// Pixels whose alpha went to 0 since the previous call.
	/// </summary>
	public int GetLastAmountClearedPixels()
	{
		int cleared = clearedPixels;
		clearedPixels = 0;
		return cleared;
	}

	private void StampAt(Vector2 centre, Color color, Color[] stampPixels)
	{
		int left = Mathf.FloorToInt(centre.x - stamp.width / 2f);
		int bottom = Mathf.FloorToInt(centre.y - stamp.height / 2f);
		for (int y = 0; y < stamp.height; y++)
		{
			for (int x = 0; x < stamp.width; x++)
			{
				int tx = left + x, ty = bottom + y;
				if (stampPixels[y * stamp.width + x].a * 255f <= cutoutTreshold || tx < 0 || ty < 0 || tx >= texture.width || ty >= texture.height)
				{
					continue;
				}
				if (color.a <= 0f && texture.GetPixel(tx, ty).a > 0f)
				{
					clearedPixels++;
				}
				texture.SetPixel(tx, ty, color);
			}
		}
	}

	/// <summary>
	/// Paints a copy, so the texture asset itself stays untouched; a new texture put on the material
	/// is copied again.
	/// </summary>
	private Texture2D GetTexture()
	{
		if (renderer == null || renderer.sharedMaterial == null)
		{
			return null;
		}
		Texture2D current = renderer.sharedMaterial.mainTexture as Texture2D;
		if (current != null && current != texture)
		{
			texture = new Texture2D(current.width, current.height, TextureFormat.RGBA32, false);
			texture.SetPixels(current.GetPixels());
			texture.Apply();
			renderer.material.mainTexture = texture;
		}
		return texture;
	}

	private bool WorldToTexel(Vector3 worldPoint, out Vector2 texel)
	{
		texel = Vector2.zero;
		RaycastHit hit;
		Vector3 direction = Camera.main != null ? Camera.main.transform.forward : Vector3.forward;
		if (collider == null || GetTexture() == null || !collider.Raycast(new Ray(worldPoint - direction * 1000f, direction), out hit, 2000f))
		{
			return false;
		}
		texel = new Vector2(hit.textureCoord.x * texture.width, hit.textureCoord.y * texture.height);
		return true;
	}

	private static Texture2D MakeRoundStamp(int size)
	{
		Texture2D round = new Texture2D(size, size, TextureFormat.RGBA32, false);
		float radius = size / 2f;
		for (int y = 0; y < size; y++)
		{
			for (int x = 0; x < size; x++)
			{
				float dx = x + 0.5f - radius, dy = y + 0.5f - radius;
				round.SetPixel(x, y, dx * dx + dy * dy <= radius * radius ? Color.white : Color.clear);
			}
		}
		round.Apply();
		return round;
	}
}
