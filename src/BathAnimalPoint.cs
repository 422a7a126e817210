/*
 * Holds one animal at this point, parenting it here and placing it at the local origin. A null
 * argument leaves any earlier animal attached.
 */
using UnityEngine;

public class BathAnimalPoint : MonoBehaviour {
	private BathAnimalScript animal;
	
	public void AttachAnimal(BathAnimalScript animal) {
		if(animal != null) {
			this.animal = animal;
			this.animal.transform.parent = this.transform;
			this.animal.transform.localPosition = Vector3.zero;
		}
	}
	
	public BathAnimalScript GetAttachedAnimal() {
		return animal;
	}
	
	public bool HasAnimal() {
		bool hasAnimal = false;
		if(animal != null) {
			hasAnimal = true;
		}
		return hasAnimal;
	}
	
}
