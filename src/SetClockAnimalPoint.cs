/*
 * Holds the place where an animal of this type sits. AttachAnimal ignores null. Otherwise it
 * parents the animal here and moves it to this point's origin. HasAnimal reports whether an animal
 * was ever attached.
 */
using UnityEngine;

public class SetClockAnimalPoint : MonoBehaviour {

	private SetClockAnimalBehaviour animal;
	public AnimalType type;

	public void AttachAnimal(SetClockAnimalBehaviour animal) {
		if (animal != null) {
			this.animal = animal;
			this.animal.transform.parent = transform;
			this.animal.transform.localPosition = Vector3.zero;
		}
	}

	public SetClockAnimalBehaviour GetAttachAnimal() {
		return animal;
	}

	public bool HasAnimal() {
		bool hasAnimal = false;
		
		if (animal != null) {
			hasAnimal = true;
		}
		
		return hasAnimal;
	}
	
}
