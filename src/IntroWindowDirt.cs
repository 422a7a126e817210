/*
 * An erasable dirt layer on the window. CleanDirty raycasts the given ray against every collider
 * and, for hits on the Painting3D object, turns the hit's UV into texel coordinates and draws a
 * fully transparent line there. StartFadeOut fades the dirt over one second and dispatches
 * OnDirtyFadeOut after 1.1 seconds.
 */
using UnityEngine;

public class IntroWindowDirt : DispatchingMonoBehaviour
{
    private Painting3D painting;
    private Texture originTexture;
    private bool isCleaned;

    public float fadeOutPercentage;

    int effectCleanPixelNum = 80;

    private bool isPainting;

    private float remainingPixels;
    private float totalPixels;

    private void Start()
    {
        painting = GetComponentInChildren<Painting3D>();
        painting.enabled = true;
        isCleaned = false;
    }

    public void CleanDirty(Ray ray)
    {
        RaycastHit[] hits = Physics.RaycastAll(ray, float.MaxValue);
        for (var i = 0; i < hits.Length; i++)
        {
            if (hits[i].transform == painting.gameObject.transform)
            {
                DrawOnWindow(hits[i]);
            }
        }
    }

    private void DrawOnWindow(RaycastHit info)
    {
        if ((painting == null) || (painting.renderer == null) || (painting.renderer.sharedMaterial.mainTexture == null))
        {
            return;
        }

        Vector3 point = info.textureCoord;
        // UV runs from 0 to 1, so scaling turns it into texels. On a 512 by 256 texture, a UV of
        // (0.5, 0.25) becomes (256, 64).
        point.x *= painting.renderer.sharedMaterial.mainTexture.width;
        point.y *= painting.renderer.sharedMaterial.mainTexture.height;
        Color color = Color.white;
        color.a = 0;
        // Only the first hit since Start or StartPainting moves to its texel before drawing. Later
        // hits go straight to LineToTexel.
        if (!isPainting)
        {
            painting.MoveToTexel(point);
            isPainting = true;
        }
        painting.LineToTexel(point, color, color);
    }

    public void StartFadeOut()
    {
        // The extra 0.1 seconds lets the one-second fade finish before listeners get
        // OnDirtyFadeOut.
        Invoke("OnFadeOut", 1.1f);
        iTween.FadeTo(painting.gameObject, 0f, 1.0f);
    }

    private void OnFadeOut()
    {
        DispatchMessage("OnDirtyFadeOut", null);
    }

    private void Disable()
    {
        MeshCollider meshCollider = gameObject.GetComponentInChildren<MeshCollider>();
        meshCollider.enabled = false;
    }

    public void StartPainting()
    {
        isPainting = false;
    }
}
