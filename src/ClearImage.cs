using UnityEngine;

/// <summary>
/// Lets the player wipe its image away: while the finger (or mouse) is down on its collider, seen
/// through the main camera, the Painting3D erases along the finger. Tracks the share of the image's
/// originally visible pixels that are still visible. Wipes nothing while disabled.
/// </summary>
[RequireComponent(typeof(Painting3D))]
public class ClearImage : MonoBehaviour
{
	private Painting3D painting;
	private int totalPixels;
	private int remainingPixels;
	private bool pressed;
	private bool wiping;

	void Start()
	{
		painting = GetComponent<Painting3D>();
		Texture2D image = renderer.sharedMaterial.mainTexture as Texture2D;
		if (image != null)
		{
			foreach (Color pixel in image.GetPixels())
			{
				if (pixel.a > 0f)
				{
					totalPixels++;
				}
			}
		}
		remainingPixels = totalPixels;
	}

	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			pressed = true;
		}
		RaycastHit hit;
		Texture image = renderer.sharedMaterial.mainTexture;
		if (pressed && image != null && Camera.main != null && collider != null
			&& collider.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, float.PositiveInfinity))
		{
			Vector2 texel = new Vector2(hit.textureCoord.x * image.width, hit.textureCoord.y * image.height);
			if (!wiping)
			{
				painting.MoveToTexel(texel);
			}
			Color clear = new Color(1f, 1f, 1f, 0f);
			painting.LineToTexel(texel, clear, clear);
			wiping = true;
		}
		else
		{
			wiping = false;
		}
		if (Input.GetMouseButtonUp(0))
		{
			pressed = wiping = false;
		}
		remainingPixels -= painting.GetLastAmountClearedPixels();
	}

	/// <summary>
	/// From 1 (untouched) to 0 (all wiped); 0 when the image had nothing visible.
	/// </summary>
	public float GetRemainingPercentage()
	{
		return totalPixels > 0 ? remainingPixels / (float)totalPixels : 0f;
	}
}
