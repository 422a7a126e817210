using UnityEngine;

/// <summary>
/// The pixel drawer behind Painting and tk2dPainting. It owns a texture of the painted size and
/// draws onto it: the stamp along lines (painting, cutting out, or restoring the original pixels),
/// whole images, all inside the drawing bounds. Draws nothing while disabled.
/// </summary>
public class NativeTextureDrawer : MonoBehaviour
{
	// Texels between two stamps along a line.
	public int linePixelInterval = 1;

	private const int Paint = 0, CutOut = 1, Restore = 2, Replace = 3;

	private Texture2D texture;
	private Texture2D stamp;
	private Texture2D restoreTexture;
	private int minX = 0, minY = 0, maxX = int.MaxValue, maxY = int.MaxValue;
	private int clearedPixels;

	/// <summary>
	/// Starts a new, fully transparent texture.
	/// </summary>
	public void SetTextureSize(int width, int height)
	{
		texture = new Texture2D(width, height, TextureFormat.RGBA32, false);
		// A new Color is Color.clear.
		texture.SetPixels(new Color[width * height]);
		texture.Apply();
	}

	public Texture2D GetTexture()
	{
		return texture;
	}

	public void SetStamp(Texture2D stamp)
	{
		this.stamp = stamp;
	}

	/// <summary>
	/// Texels from min (inclusive) to max (exclusive) may be drawn.
	/// </summary>
	public void SetDrawingBounds(int minX, int minY, int maxX, int maxY)
	{
		this.minX = minX;
		this.minY = minY;
		this.maxX = maxX;
		this.maxY = maxY;
	}

	/// <summary>
	/// The texture that DrawRestoreLine brings back, read at the same texels.
	/// </summary>
	public void SetRestoreTexture(Texture2D original)
	{
		restoreTexture = original;
	}

	/// <summary>
	/// Stamps every linePixelInterval texels from one point to the other. Cut-out mode lowers the
	/// alpha by the stamp's alpha (a pixel reaching 0 counts as cleared); otherwise the stamp is
	/// blended in, not onto transparent pixels unless drawOnEmpty, and changing alpha only with
	/// modifyAlpha.
	/// </summary>
	public void DrawLine(Vector2 from, Vector2 to, bool cutOutMode, bool drawOnEmpty, bool modifyAlpha)
	{
		Line(from, to, cutOutMode ? CutOut : Paint, drawOnEmpty, modifyAlpha);
	}

	public void DrawRestoreLine(Vector2 from, Vector2 to)
	{
		Line(from, to, Restore, true, true);
	}

	/// <summary>
	/// Blends an image centred on the point, cutting out with it in cut-out mode.
	/// </summary>
	public void DrawImage(Vector2 centre, Texture2D image, bool cutOutMode, bool modifyAlpha)
	{
		if (image != null && Draw(image, centre, cutOutMode ? CutOut : Paint, true, modifyAlpha))
		{
			texture.Apply();
		}
	}

	/// <summary>
	/// Copies an image's pixels as they are, its lower left corner at the point.
	/// </summary>
	public void ReplaceDrawImage(Vector2 corner, Texture2D image)
	{
		if (image != null && Draw(image, corner + new Vector2(image.width / 2f, image.height / 2f), Replace, true, true))
		{
			texture.Apply();
		}
	}

	/// <summary>
	/// Pixels cut out to alpha 0 since the previous call.
	/// </summary>
	public int GetLastAmountClearedPixels()
	{
		int cleared = clearedPixels;
		clearedPixels = 0;
		return cleared;
	}

	private void Line(Vector2 from, Vector2 to, int mode, bool drawOnEmpty, bool modifyAlpha)
	{
		if (stamp == null)
		{
			return;
		}
		int steps = Mathf.Max(1, (int)System.Math.Ceiling(Vector2.Distance(from, to) / Mathf.Max(1, linePixelInterval)));
		bool drawn = false;
		for (int i = 0; i <= steps; i++)
		{
			drawn |= Draw(stamp, Vector2.Lerp(from, to, i / (float)steps), mode, drawOnEmpty, modifyAlpha);
		}
		if (drawn)
		{
			texture.Apply();
		}
	}

	private bool Draw(Texture2D image, Vector2 centre, int mode, bool drawOnEmpty, bool modifyAlpha)
	{
		if (!enabled || texture == null || (mode == Restore && restoreTexture == null))
		{
			return false;
		}
		int left = Mathf.FloorToInt(centre.x - image.width / 2f);
		int bottom = Mathf.FloorToInt(centre.y - image.height / 2f);
		// Replacing fills the whole texture; drawing keeps inside the bounds.
		bool bounded = mode != Replace;
		int xMin = bounded ? Mathf.Max(minX, 0) : 0, yMin = bounded ? Mathf.Max(minY, 0) : 0;
		int xMax = bounded ? Mathf.Min(maxX, texture.width) : texture.width, yMax = bounded ? Mathf.Min(maxY, texture.height) : texture.height;
		for (int y = Mathf.Max(bottom, yMin); y < Mathf.Min(bottom + image.height, yMax); y++)
		{
			for (int x = Mathf.Max(left, xMin); x < Mathf.Min(left + image.width, xMax); x++)
			{
				Color source = image.GetPixel(x - left, y - bottom);
				Color target = texture.GetPixel(x, y);
				if (mode == Replace)
				{
					target = source;
				}
				else if (mode == CutOut)
				{
					float alpha = target.a * (1f - source.a);
					if (target.a > 0f && alpha <= 0f)
					{
						clearedPixels++;
					}
					target.a = alpha;
				}
				else if (mode == Restore)
				{
					target = Color.Lerp(target, restoreTexture.GetPixel(x, y), source.a);
				}
				else if (drawOnEmpty || target.a > 0f)
				{
					float alpha = modifyAlpha ? target.a + source.a * (1f - target.a) : target.a;
					target = Color.Lerp(target, source, source.a);
					target.a = alpha;
				}
				texture.SetPixel(x, y, target);
			}
		}
		return true;
	}
}
