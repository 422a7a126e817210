/*
 * Relays messages named after its methods to the window animal script and the panda hand. Start
 * registers this object with the cloth and the panda hand, and the handlers use all three
 * references without null checks. HandCloth lowers this object, silences the ladder, shows the
 * cloth in the hand and makes it clickable; OnClothTaken then closes the hand.
 */
using UnityEngine;

public class CleanWindowAnimationHandler : MonoBehaviour {
    private CleanWindowAnimalScript animal;
    private CleanWindowClothScript cloth;
    private PandaHand pandaHand;
    
    void Start() {
        animal = UnityObjectHelper.FindObjectByType<CleanWindowAnimalScript>();
        cloth = UnityObjectHelper.FindObjectByType<CleanWindowClothScript>();
        cloth.AddEventListener(gameObject);
        pandaHand = UnityObjectHelper.FindObjectByType<PandaHand>();
        pandaHand.AddEventListener(gameObject);
    }
    
    void DetachBucket() {
        animal.DetachBucket();
    }
    
    void HandCloth() {
        MoveDown();
        StopLadderSound();
        pandaHand.Show(cloth.gameObject);
        // The cloth's collider is switched on only here, once the hand shows it.
        cloth.collider.enabled = true;
    }
    
    void OnClothTaken() {
        pandaHand.Take();
        cloth.OffscreenPrevention(true);
    }
    
    /// <summary>
    /// Tweens over 5 s to the current position with y altered by ModifyY(-1f); x and z are
    /// unchanged.
    /// </summary>
    private void MoveDown() {
        Vector3 target = Vector3Helper.ModifyY(transform.position, -1f);
        iTween.MoveTo(gameObject, target, 5f);
    }
    
    void PlayLadderSound() {
        animal.PlayLadderSound();
    }
    
    void StopLadderSound() {
        animal.StopLadderSound();
    }
}
