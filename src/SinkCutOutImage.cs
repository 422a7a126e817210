/*
 * Lets a sprite be erased by stamping. Initialize samples the main texture into a smaller RGBA
 * mask, counts its non-transparent pixels, caches the stamp's alpha as a bool grid, and gives the
 * mask and a replacement shader to the shared material. CutOutAt maps a world point into texture
 * pixels, centres the stamp there, and clears the mask under opaque stamp pixels while
 * decrementing remaining; GetRemainingPercentage divides remaining by the starting count.
 * Initialize must precede CutOutAt, Reset and GetRemainingPercentage, which use its mask, ratios
 * and totals. StartFadeOut drives an alpha fade in Update.
 */
using UnityEngine;

public class SinkRect
{
	public int xMin;
	public int yMin;
	public int xMax;
	public int yMax;
	public SinkRect(int x0, int y0, int x1, int y1)
	{
		xMin = x0;
		yMin = y0;
		xMax = x1;
		yMax = y1;
	}
	/// <summary>
	/// The float coordinates are truncated toward zero, so 2.7 becomes 2 and -1.5 becomes -1.
	/// </summary>
	public SinkRect(float x0, float y0, float x1, float y1)
	{
		xMin = (int)x0;
		yMin = (int)y0;
		xMax = (int)x1;
		yMax = (int)y1;
	}
	public int Width
	{
		get
		{
			return xMax - xMin;
		}
	}
	public int Height
	{
		get
		{
			return yMax - yMin;
		}
	}
	public void Log(string name)
	{
		Debug.Log (name + " : xMin" + xMin + " yMin: " + yMin + " xMax: " + xMax + "yMax : " + yMax + "width : "+ Width + " height: "+ Height);
	}
}
public class SinkCutOutImage : MonoBehaviour {
	public int maskTexSizeX = 512;
	public int maskTexSizeY = 256;
	public Texture2D stampTex;

	private Texture2D mainTex;

	private Texture2D maskTex;
	private Vector3 screenPosition;
	private int remaining;
	private Color zeroColor;
	private int total;
	/// <summary>
	/// Set from the stamp texture in Initialize and used to clamp the stamp loop bounds.
	/// </summary>
	private Vector2 stampDimensions = Vector3.zero;
	public Shader shader;
	bool initialized = false;
	private float xRatio;
	private float yRatio;
	private tk2dSprite sprite;
	private int initialTotal;
	private bool[,] stampMask;
	private float fadeOutTime;
	private float accFadeOutTime;
	private Color color;
	public void StartFadeOut(float time)
	{
		fadeOutTime = time;
		// The counter starts at -time and Update counts it up to 0; the fade runs only while it is
		// negative.
		accFadeOutTime = -time;
	}
	void Start()
	{
		zeroColor = Color.black;
		zeroColor.a = 0f;
		accFadeOutTime = 0f;
		color = Color.white;
		sprite = GetComponent<tk2dSprite>();
		// Setting the colour on sharedMaterial affects every renderer that uses the same material.
		renderer.sharedMaterial.SetColor("_Color", color);
	}
	public void Initialize()
	{
		mainTex = renderer.sharedMaterial.mainTexture as Texture2D;


		// The mask is no larger than the main texture, so every mask pixel has a main pixel to cut it.
		maskTex = new Texture2D(Mathf.Min(maskTexSizeX, mainTex.width), Mathf.Min(maskTexSizeY, mainTex.height), TextureFormat.RGBA32, false);
		remaining = maskTex.width * maskTex.height;
		initialTotal = remaining;

		// Float division: a 1024-wide main texture over a 512-wide mask gives 2, and 700 over 512
		// gives 1.367.
		xRatio = (float)mainTex.width / maskTex.width;
		yRatio = (float)mainTex.height / maskTex.height;

		for (int y = 0; y < maskTex.height; y ++)
		{
			for (int x = 0; x < maskTex.width; x ++)
			{
				var pixel = mainTex.GetPixel((int)(x * xRatio), (int)(y * yRatio));
				// Pixels that are already transparent are excluded, so remaining counts only
				// cleanable pixels; a 512×256 mask with 30000 transparent samples starts at
				// 101072.
				if (pixel.a == 0f)
				{
					remaining--;
				}
				maskTex.SetPixel(x, y, pixel);
			}
		}
		maskTex.wrapMode = TextureWrapMode.Clamp;
		maskTex.Apply();

		stampDimensions = new Vector2(stampTex.width, stampTex.height);
		stampMask = new bool[stampTex.width,stampTex.height];
		for (int x = 0; x < stampTex.width; x ++)
		{
			for (int y = 0; y < stampTex.height; y ++)
			{
				var pixel = stampTex.GetPixel(x, y);
				// Any alpha above zero makes a stamp pixel cut.
				if (pixel.a > 0f)
				{
					stampMask[x,y] = true;
				}
				else
				{
					stampMask[x,y] = false;
				}
			}
		}
		// Fixed denominator for GetRemainingPercentage.
		total = remaining;
		renderer.sharedMaterial.SetTexture("_MaskTex", maskTex);
		renderer.sharedMaterial.shader = shader;
		initialized = true;
	}

	/// <summary>
	/// Copies the sampled main texture back into the mask, re-uploads it, and sets remaining to the
	/// starting count total.
	/// </summary>
	public void Reset()
	{
		for (int y = 0; y < maskTex.height; y ++)
		{
			for (int x = 0; x < maskTex.width; x ++)
			{
				var pixel = mainTex.GetPixel((int)(x * xRatio), (int)(y * yRatio));
				if (pixel.a == 0f)
				{
					remaining--;
				}
				maskTex.SetPixel(x, y, pixel);
			}
		}
		maskTex.Apply();
		renderer.sharedMaterial.SetTexture("_MaskTex", maskTex);
		remaining = total;
		Debug.Log ("remaining " + GetRemainingPercentage());
	}
	void Update()
	{
		if (accFadeOutTime < 0f)
		{
			accFadeOutTime += Time.deltaTime;
			if (accFadeOutTime >= 0f)
			{
				accFadeOutTime = 0f;
			}
			// With fadeOutTime 0.5, the alpha is 1 at -0.5, 0.5 at -0.25, and 0 at 0.
			color.a = 1f - (accFadeOutTime + fadeOutTime)/fadeOutTime;
			renderer.sharedMaterial.SetColor("_Color", color);
			
		}
	}

	/// <summary>
	/// Edit the alphaMask so it is transparent at the cutter stamp
	/// </summary>
	/// <param name="worldPos">world position</param>
	public int CutOutAt(Vector3 worldPos)
	{
		Bounds spriteBounds = sprite.GetBounds();
		// Treats transform.position minus the bounds' extents as the sprite's lower-left corner,
		// so actualPos is the offset from that corner.
		Vector3 actualPos = worldPos - (transform.position - spriteBounds.extents);

		// Normalises the offset to 0..1 across the sprite's width and height and discards Z.
		Vector3 percentagePos = Vector3.Scale(actualPos, new Vector3(1.0f/spriteBounds.size.x, 1.0f/spriteBounds.size.y, 0f));
		Vector3 pos = new Vector3();

		
		// Converts the offset to main-texture pixels, then subtracts half the stamp size so the
		// stamp is centred on the point.
		pos.x = percentagePos.x * mainTex.width;
		pos.y = percentagePos.y * mainTex.height;
		pos.x -= stampTex.width/2f;
		pos.y -= stampTex.height/2f;

		// Trims stamp columns past the right or top edge; with a 1024-wide texture, a 64-wide
		// stamp and pos.x 1000, width is min(64, 24) = 24.
		int width = Mathf.Min((int)(stampDimensions.x), mainTex.width - (int)pos.x);
		int height = Mathf.Min((int)(stampDimensions.y), mainTex.height - (int)pos.y );
		width = Mathf.Max(width, 0);
		height = Mathf.Max(height , 0);
		// Skips stamp columns left of or below the texture; pos.x -10 gives xStart 10, capped at
		// the stamp size.
		int xStart = -(int)pos.x;
		int yStart = -(int)pos.y;
		if (xStart < 0)
		{
			xStart = 0;
		}
		if (yStart < 0)
		{
			yStart = 0;
		}
		xStart =Mathf.Min((int)(stampDimensions.x), xStart);
		yStart = Mathf.Min((int)(stampDimensions.y), yStart);

		bool stampBoolValue;
		bool maskTexBoolValue;
		int xPosStartInMainTex = (int)pos.x;
		int yPosStartInMainTex = (int)pos.y;
		int oldRemaining = remaining;
		int newX = 0;
		int newY = 0;
		for (int y = yStart; y < height; y ++)
		{
			for (int x = xStart; x < width; x++)
			{

				stampBoolValue = stampMask[x,y];
				
				if (stampBoolValue)
				{
					// Maps a main-texture pixel to its mask pixel; with ratio 2, main x 300
					// becomes mask x 150.
					newX = (int)((xPosStartInMainTex + x) /xRatio);
					newY = (int)((yPosStartInMainTex + y) /yRatio);
					// Only pixels that are still opaque are cleared and counted, so no pixel
					// lowers remaining twice.
					maskTexBoolValue = maskTex.GetPixel(newX, newY).a > 0f;
					if (maskTexBoolValue)
					{
						maskTex.SetPixel(newX, newY, zeroColor);
						remaining--;
					}
				}
			}
		}
		
		maskTex.Apply();

		// Returns how many mask pixels this call erased.
		return oldRemaining - remaining;
	}
	

	public float GetRemainingPercentage()
	{
		return (float)remaining / (float)total;
	}

	void OnDestroy ()
	{
		// Clears the main texture on the shared material when this object is destroyed.
		renderer.sharedMaterial.mainTexture = null;
	}
}
