/*
 * A slot on a toy that accepts one part of its part type when the part's collider enters its
 * trigger. The part snaps to the slot, which becomes occupied. If the part also belongs to this
 * slot's toy, the parent toy's count rises, the part is marked correct and CheckToys is
 * dispatched. Otherwise the part is marked wrong. Leaving a free slot of the matching type and toy
 * lowers the parent's count.
 */
using UnityEngine;

public class FixToyPartTrigger : DispatchingMonoBehaviour {
    public FixToysParts.Parts partTrigger;
    public FixToysParts.Toys toysID;
    public FixToysBehaviour parentToy;
    
    public bool isOccupied;
    
    private Game14Step1 game14step1;
    
    void Start() {
        game14step1 = UnityObjectHelper.FindObjectByType<Game14Step1>();
        AddEventListener(game14step1.gameObject);
        
        // Every FixToysBehaviour in the scene listens for CheckToys, not just parentToy.
        var toys = new System.Collections.Generic.List<FixToysBehaviour>(UnityObjectHelper.FindObjectsByTypeAsList<FixToysBehaviour>());
        toys.ForEach((body) => { AddEventListener(body.gameObject); });
    }
    
    void Update() {
       
    }
    
    void OnTriggerEnter(Collider other) {
        FixToyPartsCollider triggerPart = other.GetComponent<FixToyPartsCollider>();
        
        if (triggerPart != null) {
            FixToysParts toysPart = triggerPart.GetToyPart();
            
            if (toysPart.partType == partTrigger && isOccupied == false) {
                
                Debug.Log("Touch collider");
                
                toysPart.MovePartToTrigger(transform.position);
                isOccupied = true;
                // Lets the part reach back to the FixToyPartTrigger on this slot's object.
                toysPart.attachedToTrigger = GetComponent<FixToyPartTrigger>();

                if (toysPart.toysType == toysID) {
                    parentToy.OnAttached();
                    toysPart.SetIsCorrectPartToTrue();

                    // Once the toys are instantiated, a correct part sparks and rotates back to
                    // its starting rotation.
                    if (game14step1.IsToysInstatiate()) {
                        toysPart.StartPartSpark();
                        toysPart.RotatePartToInitialPos();
                    }
                    
                    DispatchMessage("CheckToys");
                    toysPart.EnableAttachSound();
                } else {
                    toysPart.SetIsCorrectPartToFalse();
                    
                    // Once instantiated, a wrong part shakes and the slot is freed at once; before
                    // that, a wrong part keeps the slot occupied.
                    if (game14step1.IsToysInstatiate()) {
                        toysPart.ShakeItem();
                        isOccupied = false;
                    }
                }
            }
        }
    }
    
    void OnTriggerExit(Collider other) {
        FixToyPartsCollider triggerPart = other.GetComponent<FixToyPartsCollider>();
        
        if(triggerPart != null) {
            FixToysParts toysPart = triggerPart.GetToyPart();
            
            // The isOccupied test means a part leaving the slot it is snapped into does not lower
            // the count while the slot is still marked occupied.
            if (toysPart != null && toysPart.partType == partTrigger  && 
                toysPart.toysType == toysID && isOccupied == false) {
                
                parentToy.DetachPart();
            }
        }
    }
    
    public void SetIsOccupiedToTrue() {
        isOccupied = true;
    }
    
    public void SetIsOccupiedToFalse() {
        isOccupied = false;
    }
}
