/*
 * Lazily created singleton that assigns an animal to each minigame of a period and saves the map
 * through HouseSavingManager. Minigames registered with AddLimitedMinigameAnimals draw only from
 * their own list, and all others draw from every AnimalType except None. Limited minigames are
 * assigned first, so they claim from their narrower choices before the regular ones take animals.
 * Animals are kept distinct only when there are more animal types than minigames.
 */
using UnityEngine;
using System.Collections.Generic;

public class HouseAnimalManager 
{
	private static HouseAnimalManager manager;

	private List<AnimalType> availableAnimalTypes;
	private RandomList<AnimalType> randomAnimalTypes;

	private Dictionary<MinigameType, AnimalType> minigameAnimalsDictionary = new Dictionary<MinigameType, AnimalType>();
	/// <summary>
	/// Per-minigame animal restrictions held in memory only; the first list registered for a
	/// minigame is kept.
	/// </summary>
	private Dictionary<MinigameType, RandomList<AnimalType>> limitedMinigameAnimalsDictionary = new Dictionary<MinigameType, RandomList<AnimalType>>();

	public HouseAnimalManager()
	{
		// Restores the last saved assignment, so GetAnimalTypeForMinigame answers before any new
		// draw.
		minigameAnimalsDictionary = HouseSavingManager.LoadMinigameAnimals();

		availableAnimalTypes = GetAvailableAnimalTypes();
		randomAnimalTypes = new RandomList<AnimalType>(availableAnimalTypes);
	}

	private List<AnimalType> GetAvailableAnimalTypes()
	{
		List<AnimalType> availableAnimalTypes = new List<AnimalType>((AnimalType[])System.Enum.GetValues(typeof(AnimalType)));
		availableAnimalTypes.Remove(AnimalType.None);
		
		return availableAnimalTypes;
	}

	public static HouseAnimalManager GetManager()
	{
		if(manager == null)
		{
			manager = new HouseAnimalManager();
		}

		return manager;
	}

	public void SetRandomAnimalsForMinigames(List<MinigameType> minigameTypes)
	{
		minigameAnimalsDictionary.Clear();

		List<MinigameType> limitedMinigameTypes;
		List<MinigameType> regularMinigameTypes;
		SortMinigameTypes(minigameTypes, out limitedMinigameTypes, out regularMinigameTypes);

		// Example: with three minigames, distinct animals are required only if more than three
		// non-None animal types exist; otherwise repeats are allowed.
		bool selectUniqueAnimals = availableAnimalTypes.Count > minigameTypes.Count;
		SetRandomAnimalsForLimitedMinigames(limitedMinigameTypes, selectUniqueAnimals);
		SetRandomAnimalsForRegularMinigames(regularMinigameTypes, selectUniqueAnimals);

		HouseSavingManager.SaveMinigameAnimals(minigameAnimalsDictionary);
	}

	private void SetRandomAnimalsForLimitedMinigames(List<MinigameType> limitedMinigameTypes, bool selectUniqueAnimals)
	{
		foreach(MinigameType limitedMinigameType in limitedMinigameTypes)
		{
			RandomList<AnimalType> animalsForMinigame;
			
			// The lookup succeeds here, since SortMinigameTypes put only types with a limited list
			// into this input.
			if(limitedMinigameAnimalsDictionary.TryGetValue(limitedMinigameType, out animalsForMinigame))
			{
				AnimalType selectedAnimal = animalsForMinigame.GetAny();
				// When every animal in the limited list is already taken, one of them is shared.
				bool hasFreeAnimal = animalsForMinigame.GetSource().Exists(animal => !minigameAnimalsDictionary.ContainsValue(animal));
				
				// Redraws until an unused animal comes up; hasFreeAnimal is checked once, before
				// the loop.
				while(selectUniqueAnimals && hasFreeAnimal && minigameAnimalsDictionary.ContainsValue(selectedAnimal))
				{
					selectedAnimal = animalsForMinigame.GetAny();
				}
				
				// Add throws on a repeated key, so the input list must not name a minigame twice.
				minigameAnimalsDictionary.Add(limitedMinigameType, selectedAnimal);
			}
		}
	}

	private void SetRandomAnimalsForRegularMinigames(List<MinigameType> regularMinigameTypes, bool selectUniqueAnimals)
	{
		foreach(MinigameType regularMinigameType in regularMinigameTypes)
		{
			AnimalType randomAnimal = randomAnimalTypes.GetAny();
			
			// Redraws from all animals until one not yet assigned, including animals already taken
			// by limited minigames.
			while(selectUniqueAnimals && minigameAnimalsDictionary.ContainsValue(randomAnimal))
			{
				randomAnimal = randomAnimalTypes.GetAny();
			}
			
			minigameAnimalsDictionary.Add(regularMinigameType, randomAnimal);
		}
	}

	public AnimalType GetAnimalTypeForMinigame(MinigameType minigameType)
	{
		AnimalType animalType = AnimalType.None;
		minigameAnimalsDictionary.TryGetValue(minigameType, out animalType);
		
		return animalType;
	}

	public void AddLimitedMinigameAnimals(MinigameType minigameType, List<AnimalType> minigameAnimals)
	{
		bool limitedAnimalListForMinigameTypeAlreadyExist = limitedMinigameAnimalsDictionary.ContainsKey(minigameType);
		
		if(!limitedAnimalListForMinigameTypeAlreadyExist)
		{
			RandomList<AnimalType> randomMinigameAnimals = new RandomList<AnimalType>(minigameAnimals);
			limitedMinigameAnimalsDictionary.Add(minigameType, randomMinigameAnimals);
		}
	}

	/// <summary>
	/// Splits by whether a limited list is registered, keeping input order within each list.
	/// </summary>
	private void SortMinigameTypes(List<MinigameType> minigameTypes, out List<MinigameType> limitedMinigameTypes, out List<MinigameType> regularMinigameTypes)
	{
		limitedMinigameTypes = new List<MinigameType>();
		regularMinigameTypes = new List<MinigameType>();
		
		foreach(MinigameType minigameType in minigameTypes)
		{
			if(limitedMinigameAnimalsDictionary.ContainsKey(minigameType))
			{
				limitedMinigameTypes.Add(minigameType);
			}
			else
			{
				regularMinigameTypes.Add(minigameType);
			}
		}
	}
}
