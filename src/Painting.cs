/*
 * Lets callers draw on a textured quad. World positions are converted into the quad's pixel grid
 * and strokes are forwarded to NativeTextureDrawer. MoveTo sets a stroke's start point; each
 * LineTo or RestoreLineTo draws from the last point to the new one, which then starts the next
 * segment. Update watches the stamp and the material's texture. When the texture changes during
 * play, Update sizes the drawer to it, can register it as the restore source, and puts the
 * drawer's texture on the material. InternalPaint and ImageAt do nothing outside play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(TexturePlane))]
[RequireComponent(typeof(NativeTextureDrawer))]
[RequireComponent(typeof(MeshRenderer))]
public class Painting : MonoBehaviour 
{
    public  bool                drawOnEmpty         = true;
    public  bool                modifyAlpha         = true;
    public  bool                cutOutMode          = false;
    private NativeTextureDrawer drawer;
    /// <summary>
    /// Stroke start in pixel units, measured from the transform's position. MoveTo sets it, and
    /// each drawn segment updates it.
    /// </summary>
    private Vector3             lastPoint           = Vector3.zero;
    /// <summary>
    /// Last stamp handed to the drawer, so SetStamp runs only when the stamp field changes.
    /// </summary>
    private Texture2D           prevStamp;
    public 	Texture2D           stamp;
    /// <summary>
    /// Texture last seen on the material. During play it is set to the drawer's own texture, so the
    /// swap is not treated as a new texture on the next frame.
    /// </summary>
    private Texture             prevTexture;
    private TexturePlane        plane;
    /// <summary>
    /// When true, a newly assigned texture is also given to the drawer as the source that the
    /// Restore methods draw back from.
    /// </summary>
    public bool enableRestoring;
	/// <summary>
	/// Copied to the drawer before every painted segment, so an inspector change applies to the
	/// next segment.
	/// </summary>
	public int linePixelInterval = 7;
	
    void Start () 
    {
        plane   = GetComponent<TexturePlane>();
        drawer  = GetComponent<NativeTextureDrawer>();
    }

    void OnEnable()
    {
        // Looks the drawer up again because OnEnable runs before Start has assigned the field.
        NativeTextureDrawer drawer = GetComponent<NativeTextureDrawer>();
        drawer.enabled = true;
    }

    void OnDisable()
    {
        NativeTextureDrawer drawer = GetComponent<NativeTextureDrawer>();
        drawer.enabled = false;
    }

    public void MoveTo(Vector3 worldMousePosition)
    {
        // Setting z to the quad's own depth leaves only the x and y offset. Dividing by the pixel
        // size turns that offset into pixels; for example, 0.5 units at a pixel size of 0.0025 is
        // 200 pixels.
        worldMousePosition.z    = transform.position.z;
        Vector3 localPoint      = worldMousePosition - transform.position;
        localPoint /= plane.GetPixelSize();
        lastPoint               = localPoint;
    }

    public void LineTo(Vector3 worldMousePosition)
    {
        InternalPaint(worldMousePosition, false);
    }

    public void PaintAt(Vector3 worldMousePosition)
    {
        InternalPaint(worldMousePosition, false);
        Debug.LogWarning("Painting.PaintAt will be removed, change to Painting.LineTo!");
    }

    public void RestorePaintAt(Vector3 worldMousePosition)
    {
        InternalPaint(worldMousePosition, true);
        Debug.LogWarning("Painting.RestorePaintAt will be removed, change to Painting.RestoreLineTo!");
    }

    public void RestoreLineTo(Vector3 worldMousePosition)
    {
        InternalPaint(worldMousePosition, true);
    }

    public float GetPixelSize()
    {
        return plane.GetPixelSize();
    }

    private void InternalPaint(Vector3 worldMousePosition, bool restore)
    {
        // Only play mode draws, because the drawer's texture is set up and put on the material
        // only during play, in Update.
        if (!Application.isPlaying)
        {
            return;
        }
		drawer.linePixelInterval = linePixelInterval;
        worldMousePosition.z    = transform.position.z;
        Vector3 localPoint      = worldMousePosition - transform.position;
        localPoint /= plane.GetPixelSize();

        if (restore)
        {
            drawer.DrawRestoreLine(lastPoint, localPoint);
        }
        else
        {
            drawer.DrawLine(lastPoint, localPoint, cutOutMode, drawOnEmpty, modifyAlpha);
        }

        // Each segment starts where the previous one ended, so several LineTo calls form one
        // continuous stroke.
        lastPoint = localPoint;
    }

    public void ImageAt(Texture2D texture, Vector3 worldMousePosition)
    {
        if (!Application.isPlaying)
        {
            return;
        }
        worldMousePosition.z    = transform.position.z;
        Vector3 localPoint      = worldMousePosition - transform.position;
        localPoint /= plane.GetPixelSize();
        drawer.DrawImage(new Vector2(localPoint.x, localPoint.y), texture, false, modifyAlpha);
    }

    void Update () 
    {
        // The stamp is forwarded only when it changes, not every frame.
        if (prevStamp != stamp)
        {
            prevStamp   = stamp;
            if (drawer != null)
            {
                drawer.SetStamp(stamp);
            }
        }
        // Reads the material's texture and compares it with prevTexture to detect a newly assigned
        // texture.
        Texture newTexture = renderer.sharedMaterial.mainTexture;
        if (prevTexture != newTexture)
        {
            prevTexture = newTexture;
            if (newTexture != null)
            {
                if (drawer != null)
                {
                    if (Application.isPlaying)
                    {
                        drawer.SetTextureSize(newTexture.width, newTexture.height);
                        if (enableRestoring)
                        {
                            drawer.SetRestoreTexture(newTexture as Texture2D);
                        }
                        // renderer.material gives this object its own material copy, so other
                        // objects using the shared material keep the source texture. Recording the
                        // drawer's texture as prevTexture stops the next frame from treating it as
                        // a new texture.
                        renderer.material.mainTexture = drawer.GetTexture();
                        prevTexture = renderer.material.mainTexture;
                    }
                    else
                    {
                        renderer.sharedMaterial.mainTexture = newTexture;
                    }
                }
            }
            else
            {
                if (drawer != null)
                {
                    renderer.sharedMaterial.mainTexture = newTexture;
                    // With no texture, the drawer is shrunk to 1x1.
                    drawer.SetTextureSize(1, 1);
                }
            }

            if (Application.isPlaying)
            {
                // Copies the new texture into the drawer's image at the origin. This also runs
                // when the texture was cleared, and a texture that is not a Texture2D arrives as
                // null.
                drawer.ReplaceDrawImage(Vector2.zero, newTexture as Texture2D);
            }
        }
    }

    /// <summary>
    /// Returns 0 until Start has found the drawer.
    /// </summary>
    public int GetLastAmountClearedPixels()
    {
        if (drawer == null)
        {
            return 0;
        }
        return drawer.GetLastAmountClearedPixels();
    }
}
