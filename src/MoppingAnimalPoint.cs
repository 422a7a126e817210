/*
 * Holds a single animal. AttachAnimal reparents a non-null animal to this transform at zero local
 * offset and ignores null; HasAnimal reports whether an animal is stored.
 */
using UnityEngine;

public class MoppingAnimalPoint : MonoBehaviour
{
	private MoppingAnimalScript animal;
	
	public void AttachAnimal(MoppingAnimalScript animal)
	{
		if (animal != null)
		{
			this.animal = animal;
			this.animal.transform.parent = transform;
			this.animal.transform.localPosition = Vector3.zero;
		}
	}
	
	public MoppingAnimalScript GetAttachedAnimal()
	{
		return animal;
	}
	
	public bool HasAnimal()
	{
		bool hasAnimal = false;
		
		if(animal!= null)
		{
			hasAnimal = true;
		}
		
		return hasAnimal;
	}
}
