/*
 * Paints onto a tk2d sprite. World positions are mapped into texel coordinates of the sprite's
 * atlas texture through tk2dUVCalculation, and strokes are sent to NativeTextureDrawer. MoveTo
 * sets the stroke start; LineTo and RestoreLineTo draw from it to the new point and then move it
 * there. Each frame, Update forwards stamp changes and checks the sprite's collection and id to
 * update the drawing bounds. When the material's texture changes during play, Update resizes the
 * drawer, puts its texture on a per-object material and dispatches OnPaintingTextureSet.
 */
using UnityEngine;

[RequireComponent(typeof(tk2dSprite))]
[RequireComponent(typeof(NativeTextureDrawer))]
public class tk2dPainting : DispatchingMonoBehaviour 
{
    int                         prevSpriteId;
    tk2dSpriteCollectionData    prevCollection;
    Texture     prevTexture;
    public Texture2D stamp;
    private Texture2D           prevStamp;
    private bool initialized = false;
    public  bool                cutOutMode = false;
    NativeTextureDrawer         drawer;
    /// <summary>
    /// Stroke start in texels of the whole atlas texture, not of the sprite's own rectangle.
    /// </summary>
    Vector3                     lastPoint = Vector3.zero;
    public bool drawOnEmpty = true;
    public bool modifyAlpha = true;
    /// <summary>
    /// Private but serialized, so it is set only in the inspector. When true, a newly assigned
    /// texture becomes the drawer's restore source.
    /// </summary>
    [SerializeField] private bool enableRestoring = false;
    private tk2dSprite sprite;

    void Start () 
    {
        // RequireComponent makes sure both components exist on this object.
        sprite  = GetComponent<tk2dSprite>();
        drawer  = GetComponent<NativeTextureDrawer>();
    }

    /// <summary>
    /// The stroke start is stored in sprite texel space through WorldToTexelPoint.
    /// </summary>
    public void MoveTo(Vector3 worldMousePosition)
    {
        worldMousePosition.z    = transform.position.z;
        lastPoint = WorldToTexelPoint(worldMousePosition);
    }

    /// <summary>
    /// The conversion goes through the sprite's transform and definition, so position, rotation,
    /// scale and the sprite's place in its atlas all affect the result.
    /// </summary>
    Vector3 WorldToTexelPoint(Vector3 worldMousePosition)
    {
        return tk2dUVCalculation.WorldToTexel(worldMousePosition, sprite);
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

    private void InternalPaint(Vector3 worldMousePosition, bool restore)
    {
        // Outside play mode nothing is drawn and lastPoint is left unchanged.
        if (!Application.isPlaying)
        {
            return;
        }
        worldMousePosition.z    = transform.position.z;
        Vector3 texelPoint = WorldToTexelPoint(worldMousePosition);

        if (restore)
        {
            drawer.DrawRestoreLine(lastPoint, texelPoint);
        }
        else
        {
            drawer.DrawLine(lastPoint, texelPoint, cutOutMode, drawOnEmpty, modifyAlpha);
        }

        // Each segment starts where the previous one ended, so several LineTo calls form one
        // continuous stroke.
        lastPoint = texelPoint;
    }

    public void ImageAt(Texture2D texture, Vector3 worldMousePosition)
    {
        if (!Application.isPlaying)
        {
            return;
        }
        worldMousePosition.z    = transform.position.z;

        Vector3 texelPoint = WorldToTexelPoint(worldMousePosition);

        drawer.DrawImage(new Vector2(texelPoint.x, texelPoint.y), texture, false, modifyAlpha);
    }

    /// <summary>
    /// Skips the play-mode check and the world conversion. texelPoint must already be in
    /// whole-texture texels, as WorldToTexel returns them.
    /// </summary>
    public void ImageAtTexel(Texture2D texture, Vector2 texelPoint)
    {
        drawer.DrawImage(texelPoint, texture, false, modifyAlpha);
    }

    /// <summary>
    /// Hands the drawer the texel rectangle of the current sprite within its atlas texture.
    /// </summary>
    private void UpdateDrawingBounds() {
        Vector2 min, max;
        tk2dUVCalculation.GetTexelBounds(out min, out max, GetComponent<tk2dSprite>());
        // The casts truncate toward zero; for example, 127.8 becomes 127.
        drawer.SetDrawingBounds((int)min.x, (int)min.y, (int)max.x, (int)max.y);
    }

    void Update () 
    {
        if (prevStamp != stamp)
        {
            prevStamp   = stamp;
            if (drawer != null)
            {
                drawer.SetStamp(stamp);
            }
        }

        // A change of either the collection or the sprite id means the sprite's atlas rectangle
        // may differ.
        bool updateBounds = false;
        if (prevCollection != sprite.collection) {
            updateBounds = true;
        }

        if (prevSpriteId != sprite.spriteId) {
            updateBounds = true;
        }

        if (updateBounds) {
            UpdateDrawingBounds();
        }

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
                        // renderer.material gives this object its own material copy, so the shared
                        // material keeps the source texture. Recording the drawer's texture as
                        // prevTexture stops the next frame from treating it as new.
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
                // Runs during play for both a new texture and a cleared one; a texture that is not
                // a Texture2D arrives as null.
                drawer.ReplaceDrawImage(Vector2.zero, newTexture as Texture2D);
                // Sends the new texture, which may be null, with the OnPaintingTextureSet message
                // through the base class's dispatch.
                DispatchMessage("OnPaintingTextureSet", newTexture);
            }
        }
    }

    public int GetLastAmountClearedPixels()
    {
        // Returns 0 until Start has found the drawer.
        if (drawer == null)
        {
            return 0;
        }
        return drawer.GetLastAmountClearedPixels();
    }
}
