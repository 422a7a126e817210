/*
 * Parents a CleanupAnimal under this transform at local zero. A null argument is ignored and keeps
 * any animal attached earlier.
 */
using UnityEngine;


public class CleanupAnimalPoint : MonoBehaviour {
	private CleanupAnimal animal;

	public void AttachAnimal(CleanupAnimal animal) {
		if (animal != null) {
			this.animal = animal;
			this.animal.transform.parent = this.transform;
			this.animal.transform.localPosition = Vector3.zero;
		}
	}

	public CleanupAnimal GetAttachedAnimal() {
		return animal;
	}

	public bool HasAnimal() {
		bool result = false;
		if (animal != null) {
			result = true;
		}
		return result;
	}
}
