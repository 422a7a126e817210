/*
 * Holds one teeth animal, parenting it so that its mouth, rather than its pivot, is what lines up
 * with this point.
 */
using UnityEngine;

public class TeethAnimalPoint : MonoBehaviour {
	
	private TeethAnimal animal;
	
	public void AttachAnimal(TeethAnimal animal) 
	{
		if(animal != null)
		{
			this.animal = animal;
			this.animal.transform.parent = transform;
			Vector3 mouthVector = this.animal.GetMouthLocalPosition();
			// The animal is placed at the negated mouth offset so that x and y bring the mouth
			// onto this point. The value given to ModifyZ is the negated mouth z, so depth is
			// handled apart from x and y.
			mouthVector = Vector3Helper.ModifyZ(mouthVector, -mouthVector.z);
			this.animal.transform.localPosition = Vector3.zero - mouthVector;
			
		}
    }
	
	public TeethAnimal GetAttachedAnimal()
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
