/*
 * Holds one inspector-assigned prefab per animal plus a shared shadow prefab, and builds animal
 * instances. InstantiateAnimalByType clones the prefab for a type, then clones the shadow, parents
 * it under the animal and sizes it from the clone's own animalType.
 */
using UnityEngine;
using System.Collections.Generic;

public class HouseAnimalPrefabsHolder : MonoBehaviour
{
	public HouseAnimal elephant;
	public HouseAnimal elephantFemale;
	public HouseAnimal monkey;
	public HouseAnimal pig;
	public HouseAnimal raccoon;

	public HouseAnimalShadow shadow;

	public HouseAnimal GetAnimalPrefabByType(AnimalType animalType)
	{
		HouseAnimal animalPrefab = null;

		// Types without a case, such as None, leave null, and InstantiateAnimalByType needs a type
		// handled here.
		switch(animalType)
		{
		case AnimalType.Elephant:
			animalPrefab = elephant;
			break;
		case AnimalType.ElephantFemale:
			animalPrefab = elephantFemale;
			break;
		case AnimalType.Monkey:
			animalPrefab = monkey;
			break;
		case AnimalType.Pig:
			animalPrefab = pig;
			break;
		case AnimalType.Raccoon:
			animalPrefab = raccoon;
			break;
		}

		return animalPrefab;
	}

	public List<HouseAnimal> GetAnimalPrefabs()
	{
		// Fixed order: elephant, female elephant, monkey, pig, raccoon, whatever each inspector
		// slot holds.
		List<HouseAnimal> animalPrefabs = new List<HouseAnimal>();

		animalPrefabs.Add(elephant);
		animalPrefabs.Add(elephantFemale);
		animalPrefabs.Add(monkey);
		animalPrefabs.Add(pig);
		animalPrefabs.Add(raccoon);

		return animalPrefabs;
	}

	public HouseAnimal InstantiateAnimalByType(AnimalType animalType)
	{
		HouseAnimal animalPrefab = GetAnimalPrefabByType(animalType);
		GameObject clonedGO = (GameObject)Instantiate(animalPrefab.gameObject);

		HouseAnimal clonedHouseAnimal = clonedGO.GetComponent<HouseAnimal>();
		AttachShadowToAnimal(clonedHouseAnimal);

		return clonedHouseAnimal;
	}

	private void AttachShadowToAnimal(HouseAnimal animal)
	{
		HouseAnimalShadow shadow = InstantiateAnimalShadow();
		Transform shadowTransform = shadow.transform;

		// Parented first, so zero local position and rotation center the shadow on the animal; the
		// per-type offset then replaces that position.
		shadowTransform.parent = animal.transform;
		shadowTransform.localPosition = Vector3.zero;
		shadowTransform.localRotation = Quaternion.Euler(Vector3.zero);

		// Uses the clone's own animalType field, not the type passed to InstantiateAnimalByType.
		shadow.ApplyScaleAndOffsetByAnimalType(animal.animalType);
	}

	private HouseAnimalShadow InstantiateAnimalShadow()
	{
		GameObject clonedGO = (GameObject)Instantiate(shadow.gameObject);
		HouseAnimalShadow clonedHouseAnimalShadow = clonedGO.GetComponent<HouseAnimalShadow>();
		
		return clonedHouseAnimalShadow;
	}
}
