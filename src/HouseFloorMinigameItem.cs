/*
 * Stores, per animal type, the local Euler rotation applied when this item is placed in an
 * animal's hand. The values are set in the Inspector.
 */
using UnityEngine;

public class HouseFloorMinigameItem : MonoBehaviour {
	public Vector3 elephantRotation;
	public Vector3 elephantFemaleRotation;
	public Vector3 monkeyRotation;
	public Vector3 pigRotation;
	public Vector3 raccoonRotation;

	#region Event Actions
	
	private void Start(){
	}
	
	#endregion

	public Vector3 GetRotationForAnimal( AnimalType animalType ){
		// Any animal type without its own field, including None, falls through and gets a zero
		// rotation.
		Vector3 rotation = Vector3.zero;
		switch( animalType ){
			case AnimalType.Elephant:
			rotation = elephantRotation;
			break;
			
			case AnimalType.ElephantFemale:
			rotation = elephantFemaleRotation;
			break;
			
			case AnimalType.Monkey:
			rotation = monkeyRotation;
			break;
			
			case AnimalType.Pig:
			rotation = pigRotation;
			break;
			
			case AnimalType.Raccoon:
			rotation = raccoonRotation;
			break;
		}
		return rotation;
	}
}
