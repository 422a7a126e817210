/*
 * Marks a spot that an animal can be parented to. Attaching moves the animal onto the point, can
 * reset its local rotation, and records it so it can later be destroyed.
 */
using UnityEngine;

public class HouseAnimalPoint : MonoBehaviour
{
    public bool applyRotation;

	private HouseAnimal animal;

	public void AttachAnimal(HouseAnimal animal)
	{
        // A null animal is ignored and leaves any previous attachment recorded.
        if (animal != null)
        {
            this.animal = animal;

            Transform animalTransform = this.animal.transform;
            animalTransform.transform.parent = transform;
            animalTransform.transform.localPosition = Vector3.zero;

            if (applyRotation)
            {
                animalTransform.transform.localRotation = Quaternion.Euler(Vector3.zero);
            }
        }
	}

	public HouseAnimal GetAttachedAnimal()
	{
		return animal;
	}
	
	public void DestroyAttachedAnimal()
	{
		if(HasAnimal())
		{
			// Destroy completes at the end of the frame. Clearing the reference now makes
			// HasAnimal return false at once.
			Destroy(animal.gameObject);
			
			animal = null;
		}
	}

	public bool HasAnimal()
	{
        bool hasAnimal = animal != null;
        
        return hasAnimal;
    }
}
