/*
 * At Awake, registers with HouseAnimalManager which animals are allowed for one minigame. Any None
 * entries left in the Inspector list are dropped first.
 */
using UnityEngine;
using System.Collections.Generic;

public class HouseLimitedMinigame : MonoBehaviour {
	public MinigameType minigame;
	public List<AnimalType> availableAnimals = new List<AnimalType>();

	#region Event Actions

	private void Awake(){
		availableAnimals = CleanUpAnimals();
		HouseAnimalManager.GetManager().AddLimitedMinigameAnimals( minigame, availableAnimals );
	}
	
	#endregion
	
	private List<AnimalType> CleanUpAnimals(){
		List<AnimalType> cleanAnimals = availableAnimals.FindAll( delegate(AnimalType animal) {
			return animal != AnimalType.None; 
		});
		return cleanAnimals;
	}
}
