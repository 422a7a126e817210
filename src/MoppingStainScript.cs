/*
 * Tracks how much of the stain remains. Once the painting's texture is available, it counts pixels
 * with alpha above zero and enables painting. Each frame it then subtracts the cleared pixels and
 * starts the fade animation when under ten percent remain. DestroyStain announces OnStainDestroy
 * and destroys the object.
 */
using UnityEngine;
using MiniGames;

public class MoppingStainScript : DispatchingMonoBehaviour {

	private int remainingPixels;
	private int totalPixels;
    private Painting3D stain;

	void Start () {
        stain = GetComponentInChildren<Painting3D>();
        stain.enabled = false;
        // The count is retried every 0.2 s until the renderer, material and texture exist.
        Invoke("GetTotalPixels", 0.2f);
	}

	void Update () {
		int numCleared = stain.GetLastAmountClearedPixels();
        remainingPixels -= numCleared;
        CalculateLeftPixels();
	}

    void GetTotalPixels()
    {
        if(stain == null || stain.renderer == null || stain.renderer.material.mainTexture == null)
        {
            Invoke("GetTotalPixels", 0.2f);
            return;
        }

        CancelInvoke("GetTotalPixels");
        Texture2D mainTexture = stain.renderer.material.mainTexture as Texture2D;
        for (int x = 0; x < mainTexture.width; x++) {
            for (int y = 0; y < mainTexture.height; y++) {
                Color textcolor = mainTexture.GetPixel(x, y);
                if (textcolor.a > 0)
                {
                    totalPixels++; 
                }
            }
        }
        remainingPixels = totalPixels;
        stain.enabled = true;
    }

    void CalculateLeftPixels()
    {
        // Example: 90 of 1000 pixels left gives 0.09 and starts the fade. Before counting, 0/0 is
        // NaN, which is never below 0.1.
        float percentLeft = remainingPixels*1.0f / totalPixels;
        if(percentLeft < 0.1f)
        {
            StartFadeAnimation();
        }
    }

	public void StartFadeAnimation()
	{
		animation.Play ();
	}
	
	public void DestroyStain()
	{
        DispatchMessage("OnStainDestroy", null);
        Object.Destroy(this.gameObject);
    }
}
