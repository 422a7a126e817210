/*
 * Keeps one house animal as a child of this point at the point's origin, and reports whether one
 * is attached.
 */
using UnityEngine;

public class CleanWindowAnimalPoint : MonoBehaviour {
    private HouseAnimal animal;
    
    /// <summary>
    /// A null argument is ignored, so any animal attached earlier stays attached.
    /// </summary>
    public void AttachAnimal(HouseAnimal animal) {
        if (animal != null) {
            this.animal = animal;
            this.animal.transform.parent = transform;
            this.animal.transform.localPosition = Vector3.zero;
        }
    }
    
    public HouseAnimal GetAttachedAnimal() {
        return animal;
    }
    
    public bool HasAnimal() {
        bool hasAnimal = false;
        if (animal != null) hasAnimal = true;
        return hasAnimal;
    }
}
