/*
 * Registers the window animal as a listener in Start, then sends it ClimbLadder whenever this
 * object receives CallAnimalAnimation.
 */
using UnityEngine;

public class CleanWindowLadderScript : DispatchingMonoBehaviour {
    void Start() {
        CleanWindowAnimalScript animal = UnityObjectHelper.FindObjectByType<CleanWindowAnimalScript>();
        AddEventListener(animal.gameObject);
    }
    
    void CallAnimalAnimation() {
        DispatchMessage("ClimbLadder");
    }
}
