/*
 * Makes the background animal jump to its "JumpHeight" child and then smile before returning to
 * idle. JumpUp tweens with an overshooting ease, and its completion calls ShowHappy on this
 * object. OnGentleSmileCompleted crossfades back to Idle. Both handlers fetch the HouseAnimal
 * lazily on first use.
 */
using UnityEngine;

public class CleanWindowBGAnimalScript : MonoBehaviour {
    private HouseAnimal animal;
    
    void Start() {
		
    }
    
    public void JumpUp() {
        iTweenParams tweenParams = new iTweenParams();
        tweenParams.position = transform.FindChild("JumpHeight").position;
        tweenParams.speed = 1.5f;
        tweenParams.easeType = iTween.EaseType.easeOutBack;
        tweenParams.onComplete = "ShowHappy";
        tweenParams.onCompleteTarget = gameObject;
        
        iTween.MoveTo(gameObject, tweenParams.ToHash());
    }
    
    /// <summary>
    /// Registers this object as a listener on every call, so callers invoke it only while the
    /// cached field is empty.
    /// </summary>
    private HouseAnimal GetAnimal() {
        HouseAnimal animal = UnityObjectHelper.FindObjectByType<HouseAnimal>();
        animal.AddEventListener(gameObject);
        return animal;
    }
    
    private void ShowHappy() {
        if (!animal) {
            animal = GetAnimal();
        }
        animal.CrossFadeAnimation("GentleSmile");
    }
    
    private void OnGentleSmileCompleted() {
        if (!animal) {
            animal = GetAnimal();
        }
        animal.CrossFadeAnimation("Idle");
    }
}
