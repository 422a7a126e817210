/*
 * Parents one CategorizeAnimalScript under this point at its origin and hands it back when asked.
 */
using UnityEngine;

public class CategorizeAnimalPoint : MonoBehaviour 
{
	private CategorizeAnimalScript animal;
	
	public void AttachAnimal(CategorizeAnimalScript animal)
	{
		// A null argument is ignored, so any animal attached earlier stays.
		if(animal != null)
		{
			this.animal = animal;
			this.animal.transform.parent = transform;
			this.animal.transform.localPosition = Vector3.zero;
		}
	}
	
	public CategorizeAnimalScript GetAttachedAnimal()
	{
		return animal;
	}
	
	public bool HasAnimal()
	{
		bool answer = false;
		if(animal != null)
			answer = true;
		
		return answer;
	}
}
