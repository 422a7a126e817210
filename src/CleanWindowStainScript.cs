/*
 * Tracks how much of the stain is left and starts its fade animation below 10 percent. Start
 * disables the child Painting3D until GetTotalPixels, retried every 0.2 s until the texture
 * exists, has counted the pixels with alpha above zero. While wet is set by the cloth, Update
 * subtracts the painter's last cleared count. DestroyStain dispatches OnStainDestroy and then
 * destroys the stain.
 */
using UnityEngine;

public class CleanWindowStainScript : DispatchingMonoBehaviour {
    public bool wet;
    
    private int remainingPixels;
    private int totalPixels;
    private Painting3D stain;
    
    void Start() {
        stain = GetComponentInChildren<Painting3D>();
        stain.enabled = false;
        Invoke("GetTotalPixels", 0.2f);
    }
    
    void Update() {
        if (wet) {
            int lastPixelsCleared = stain.GetLastAmountClearedPixels();
            remainingPixels -= lastPixelsCleared;

            CalculateLeftPixels();
        }
    }
    
    private void GetTotalPixels() {
        if (stain == null || stain.renderer == null || stain.renderer.material.mainTexture == null) {
            Invoke("GetTotalPixels", 0.2f);
        } else {
            CancelInvoke("GetTotalPixels");
            Texture2D chosenStainImg = stain.renderer.material.mainTexture as Texture2D;
            // GetPixel requires the texture to be readable; every pixel is scanned once.
            for (int i = 0; i < chosenStainImg.width; i++) {
                for (int j = 0; j < chosenStainImg.height; j++) {
                    if (chosenStainImg.GetPixel(i, j).a > 0f) {
                        totalPixels++;
                    }
                }
            }
            remainingPixels = totalPixels;
            stain.enabled = true;
        }
    }
    
    private void CalculateLeftPixels() {
        // For example, 50 of 1000 pixels left gives 0.05, which is below 0.1, so Play is called
        // again on every wet frame while the value stays under 0.1.
        float percentage = remainingPixels * 1f / totalPixels;
        
        if (percentage < 0.1f) {
            StartFadeAnimation();
        }
    }
    
    public void StartFadeAnimation() {
        animation.Play();
    }
    
    public void DestroyStain() {
        DispatchMessage("OnStainDestroy");
        Destroy(gameObject);
    }
}
