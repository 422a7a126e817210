/*
 * Builds a quad sized to the material's main texture, at twice orthoCameraHeight divided by
 * screenHeight world units per texel. Update rebuilds the mesh whenever the texture's size
 * changes. A color change forces a rebuild by clearing the remembered size, so the new vertex
 * colors are applied. Painting reads the resulting scale through GetPixelSize to convert world
 * offsets into texels.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class TexturePlane : MonoBehaviour 
{
    public Color color          = Color.white;
    public float orthoCameraHeight  = 1;
    public int screenHeight         = 768;

    /// <summary>
    /// World units per texel; it stays 0 until Update first sees a texture.
    /// </summary>
    float pixelSize             = 0;
    Color prevColor;
    Vector2 prevTextureSize;
    Mesh planeMesh;

    void Start () 
    {
        // Starts with a zero-sized quad. UpdateNow then sizes it at once if a texture is already
        // assigned.
        Resize(0,0);
        UpdateNow();
    }

    public float GetPixelSize()
    {
        return pixelSize;
    }

    void Update () 
    {
        if (prevColor != color)
        {
            prevColor       = color;
            // Clearing the remembered size makes the size comparison below fail, so the mesh is
            // rebuilt with the new color.
            prevTextureSize = Vector2.zero;
        }
        Texture stretchTexture   = renderer.sharedMaterial.mainTexture;
        if (stretchTexture == null)
        {
            return;
        }
        Vector2 textureSize     = new Vector2(stretchTexture.width, stretchTexture.height);
        if (textureSize != prevTextureSize)
        {
            prevTextureSize     = textureSize;
            // Example: orthoCameraHeight 1 and screenHeight 768 give 1/768*2, about 0.0026 units
            // per texel, so a 512 by 256 texture becomes a quad of about 1.33 by 0.67 units.
            pixelSize           = orthoCameraHeight / (float)screenHeight;
            pixelSize *= 2f;
            Debug.Log("resize");
            float realWidth     = textureSize.x * pixelSize;
            float realHeight    = textureSize.y * pixelSize;
            Resize(realWidth, realHeight);
        }


    }

    void Resize(float worldWidth, float worldHeight)
    {
        Mesh mesh           = new Mesh();
        // The quad's bottom-left corner is the transform position and it extends right and up,
        // matching the offset that Painting divides into pixels. The UVs below map each corner to
        // the matching texture corner.
        mesh.vertices       = new Vector3[]
        {
            new Vector3( 0, 0, 0),
            new Vector3( worldWidth, 0, 0),
            new Vector3( worldWidth, worldHeight, 0),
            new Vector3( 0, worldHeight, 0)
        };
        mesh.colors         = new Color[]
        {
            color,
            color,
            color,
            color,
            
        };
        // Both triangles list their corners clockwise as seen from a camera looking along +z,
        // which is the winding Unity treats as front-facing.
        mesh.triangles      = new int[]
        {
            2, 1, 0,
            3, 2, 0
        };
        mesh.uv             = new Vector2[]
        {
            new Vector2(0, 0),
            new Vector2(1, 0),
            new Vector2(1, 1),
            new Vector2(0, 1)
        };
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();

        GetComponent<MeshFilter>().mesh     = mesh;
        // The mesh made by the previous call is no longer used (Destroy is not allowed in edit mode).
        if (planeMesh != null && Application.isPlaying)
        {
            Destroy(planeMesh);
        }
        planeMesh           = mesh;

        //HACK TO UPDATE RENDERER
        GetComponent<MeshRenderer>().enabled    = false;
        GetComponent<MeshRenderer>().enabled    = true;
    }
    public void UpdateNow()
    {
        // Lets other code run the size check immediately instead of waiting for the next frame.
        Update();
    }
}
