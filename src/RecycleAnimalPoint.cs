/*
 * Parents a RecycleAnimalScript under this transform at local zero. Passing null leaves the
 * current animal attached, and HasAnimal reports whether one is set.
 */
using UnityEngine;


public class RecycleAnimalPoint : MonoBehaviour {

	RecycleAnimalScript animal;
	
	public void AttachAnimal(RecycleAnimalScript animal) 
	{
		if(animal != null)
		{
			this.animal = animal;
			this.animal.transform.parent = this.transform;
			this.animal.transform.localPosition = Vector3.zero;
		}
	}
	
	public RecycleAnimalScript GetAttachedAnimal() 
	{
		return animal;
	}
	
	public bool HasAnimal () 
	{
		bool result = false;
		if (animal != null)
			result = true;
		return result;
	}
}
