/*
 * Holds at most one breakfast animal. AttachAnimal ignores null, otherwise reparents the animal
 * under this transform at the local origin and remembers it, and the other two methods report what
 * is held.
 */
using UnityEngine;

public class BreakfastAnimalPoint : MonoBehaviour {	
	
	private BreakfastAnimalBehaviour animal;
	
	public void AttachAnimal(BreakfastAnimalBehaviour animal) 
	{
		if(animal != null)
		{
			this.animal = animal;
			this.animal.transform.parent = transform;
			this.animal.transform.localPosition = Vector3.zero;
			
		}
    }
	
	public BreakfastAnimalBehaviour GetAttachAnimal()
	{
		return animal;
	}
	
	public bool HasAnimal()
	{
		bool hasAnimal = false;
		
		if(animal != null)
		{
			hasAnimal = true;
		}
		
		return hasAnimal;
	}
}
