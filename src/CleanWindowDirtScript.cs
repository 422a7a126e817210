/*
 * Turns off the child ClearImage once its remaining percentage is 0.1 or lower; Update keeps
 * checking every frame after that.
 */
using UnityEngine;

public class CleanWindowDirtScript : DispatchingMonoBehaviour {
    private ClearImage img;
    
    void Start() {
        img = transform.GetComponentInChildren<ClearImage>();
    }
    
    void Update() {
        if (img.GetRemainingPercentage() <= 0.1f) {
            FinishStain();
        }
    }
    
    private void FinishStain() {
        img.enabled = false;
    }
}
