/*
 * Sizes and places an animal's shadow from inspector-tuned values, one scale and one offset per
 * animal type. Any type without a case gets scale one and offset zero.
 */
using UnityEngine;

public class HouseAnimalShadow : MonoBehaviour
{
	/// <summary>
	/// Defaults of scale one and offset zero leave an untuned type full size and centered on its
	/// parent.
	/// </summary>
	public Vector3 elephantMaleScale = Vector3.one;
	public Vector3 elephantFemaleScale = Vector3.one;
	public Vector3 monkeyScale = Vector3.one;
	public Vector3 pigScale = Vector3.one;
	public Vector3 raccoonScale = Vector3.one;

	public Vector3 elephantMaleOffset = Vector3.zero;
	public Vector3 elephantFemaleOffset = Vector3.zero;
	public Vector3 monkeyOffset = Vector3.zero;
	public Vector3 pigOffset = Vector3.zero;
	public Vector3 raccoonOffset = Vector3.zero;

	//Unity methods
	
	private void Start()
	{
	
	}

	public void ApplyScaleAndOffsetByAnimalType(AnimalType animalType)
	{
		Transform shadowTransform = transform;

		shadowTransform.localScale = GetScaleByAnimalType(animalType);
		// The offset is local, relative to the shadow's parent animal.
		shadowTransform.localPosition = GetOffsetByAnimalType(animalType);
	}

	public Vector3 GetScaleByAnimalType(AnimalType animalType)
	{
		Vector3 scale = Vector3.one;

		switch(animalType)
		{
		case AnimalType.Elephant:
			scale = elephantMaleScale;
			break;
		case AnimalType.ElephantFemale:
			scale = elephantFemaleScale;
			break;
		case AnimalType.Monkey:
			scale = monkeyScale;
			break;
		case AnimalType.Pig:
			scale = pigScale;
			break;
		case AnimalType.Raccoon:
			scale = raccoonScale;
			break;
		}

		return scale;
	}
	
	public Vector3 GetOffsetByAnimalType(AnimalType animalType)
	{
		Vector3 offset = Vector3.zero;
		
		switch(animalType)
		{
		case AnimalType.Elephant:
			offset = elephantMaleOffset;
			break;
		case AnimalType.ElephantFemale:
			offset = elephantFemaleOffset;
			break;
		case AnimalType.Monkey:
			offset = monkeyOffset;
			break;
		case AnimalType.Pig:
			offset = pigOffset;
			break;
		case AnimalType.Raccoon:
			offset = raccoonOffset;
			break;
		}
		
		return offset;
	}
}
