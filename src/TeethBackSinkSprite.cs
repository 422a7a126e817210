/*
 * Hides its renderer when an attached teeth animal's type is not in acceptedAnimalTypes. An empty
 * list hides it for every animal, and a match leaves it untouched.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeethBackSinkSprite : MonoBehaviour {

	public List<AnimalType> acceptedAnimalTypes = new List<AnimalType>();
	
	void Start () {
	}
	
	public void OnAnimalAttached(TeethAnimal animal)
	{
		if(!acceptedAnimalTypes.Contains(animal.GetAnimalType()))
		{
			renderer.enabled = false;
			return;
		}
	}
}
