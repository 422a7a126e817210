/*
 * Saves and loads house progress by turning enums into strings on PersistentData. Each Save writes
 * one field and then calls PersistentData.Save at once. Lists are written as names each followed
 * by "|". The minigame-to-animal map is written as "minigame;animal|" pairs, so two pairs become
 * "M1;A1|M2;A2|". Loading splits on the same separators and drops empty pieces, which removes the
 * trailing "|". It parses names with Enum.Parse and logs a warning for any piece that fails. Bad
 * list entries are skipped, and single values fall back to None.
 */
using System.Collections.Generic;
using UnityEngine;

public class HouseSavingManager
{
	public static void SaveMinigameAnimals(Dictionary<MinigameType, AnimalType> minigameAnimals)
	{
		string minigameAnimalsString = ParseMinigameAnimalsToString(minigameAnimals);
		PersistentData.GetData().minigameAnimalsData = minigameAnimalsString;
		PersistentData.GetData().Save();
	}

	/// <summary>
	/// Each entry, the last included, ends with "|". An empty dictionary gives an empty string.
	/// </summary>
	private static string ParseMinigameAnimalsToString(Dictionary<MinigameType, AnimalType> minigameAnimals)
	{
		string minigameAnimalsString = string.Empty;
		foreach(var animalData in minigameAnimals)
		{
			string minigameAnimalString = ParseMinigameAnimalToString(animalData);
			minigameAnimalsString = minigameAnimalsString + minigameAnimalString + "|";
		}

		return minigameAnimalsString;
	}

	private static string ParseMinigameAnimalToString(KeyValuePair<MinigameType, AnimalType> minigameAnimal)
	{
		string minigameAnimalString = string.Empty;

		MinigameType minigameType = minigameAnimal.Key;
		AnimalType animalType = minigameAnimal.Value;
		string minigameTypeString = minigameType.ToString();
		string animalTypeString = animalType.ToString();
		// Enum names become the stored text, so renaming an enum member makes older saved entries
		// fail to parse on load.
		minigameAnimalString = minigameTypeString + ";" + animalTypeString;

		return minigameAnimalString;
	}

	public static void SaveCurrentMinigames(List<MinigameType> currentMinigames)
	{
		string currentMinigamesString = ParseMinigamesToString(currentMinigames);
		PersistentData.GetData().currentMinigamesData = currentMinigamesString;
		PersistentData.GetData().Save();
	}

	public static void SavePreviousMinigames(List<MinigameType> previousMinigames)
	{
		string previousMinigamesString = ParseMinigamesToString(previousMinigames);
		PersistentData.GetData().previousMinigamesData = previousMinigamesString;
		PersistentData.GetData().Save();
	}

	public static void SaveCompletedMinigames(List<MinigameType> completedMinigames)
	{
		string completedMinigamesString = ParseMinigamesToString(completedMinigames);
		PersistentData.GetData().completedMinigamesData = completedMinigamesString;
		PersistentData.GetData().Save();
	}

	private static string ParseMinigamesToString(List<MinigameType> minigames)
	{
		string minigamesString = string.Empty;
		foreach(var minigame in minigames)
		{
			string minigameString = minigame.ToString();
			minigamesString = minigamesString + minigameString + "|";
		}

		return minigamesString;
	}

	public static void SaveTimePeriod(HouseTimePeriod timePeriod)
	{
		string timePeriodString = timePeriod.ToString();
		PersistentData.GetData().timePeriod = timePeriodString;
		PersistentData.GetData().Save();
	}

	public static void SaveLastPlayedMinigame(MinigameType lastPlayedMinigame)
	{
		string lastMinigameString = lastPlayedMinigame.ToString();
		PersistentData.GetData().lastPlayedMinigame = lastMinigameString;
		PersistentData.GetData().Save();
	}

	public static void SaveLastCompletedMinigame(MinigameType lastCompletedMinigame)
	{
		string lastCompletedMinigameString = lastCompletedMinigame.ToString();
		PersistentData.GetData().lastCompletedMinigame = lastCompletedMinigameString;
		PersistentData.GetData().Save();
	}

	public static Dictionary<MinigameType, AnimalType> LoadMinigameAnimals()
	{
		string minigameAnimalsString = PersistentData.GetData().minigameAnimalsData;
		Dictionary<MinigameType, AnimalType> minigameAnimalsDict = ReadMinigameAnimalsFromString(minigameAnimalsString);

		return minigameAnimalsDict;
	}

	private static Dictionary<MinigameType, AnimalType> ReadMinigameAnimalsFromString(string minigameAnimalsString)
	{
		Dictionary<MinigameType, AnimalType> minigameAnimals = new Dictionary<MinigameType, AnimalType>();

		// RemoveEmptyEntries drops the empty piece after the trailing "|", so "M1;A1|" yields one
		// entry.
		string[] minigameAnimalDataSplit = minigameAnimalsString.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
		foreach(string minigameAnimalData in minigameAnimalDataSplit)
		{
			try
			{
				// A piece with no animal part throws when reading index 1, and a repeated minigame
				// makes Add throw. Both are caught below, logged and skipped. For a duplicate, the
				// first entry is kept.
				var minigameAnimal = ReadMinigameAnimalFromString(minigameAnimalData);
				MinigameType minigameType = minigameAnimal.Key;
				AnimalType animalType = minigameAnimal.Value;

				// Pairs whose minigame parsed as None are dropped silently, without a warning.
				if(minigameType != MinigameType.None)
				{
					minigameAnimals.Add(minigameType, animalType);
				}
			}
			catch
			{
				Debug.LogWarning("Error while reading a minigame's animal. Current string: " + minigameAnimalData);
			}
		}

		return minigameAnimals;
	}

	private static KeyValuePair<MinigameType, AnimalType> ReadMinigameAnimalFromString(string minigameAnimalString)
	{
		// Empty pieces are removed, so "M1;;A1" still reads as minigame M1 and animal A1.
		string[] animalDataSplit = minigameAnimalString.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
		string minigameTypeString = animalDataSplit[0];
		string animalTypeString = animalDataSplit[1];

		MinigameType minigameType = (MinigameType)System.Enum.Parse(typeof(MinigameType), minigameTypeString);
		AnimalType animalType = (AnimalType)System.Enum.Parse(typeof(AnimalType), animalTypeString);
		KeyValuePair<MinigameType, AnimalType> minigameAnimal = new KeyValuePair<MinigameType, AnimalType>(minigameType, animalType);
		return minigameAnimal;
	}

	public static List<MinigameType> LoadCurrentMinigames()
	{
		string currentMinigamesString = PersistentData.GetData().currentMinigamesData;
		List<MinigameType> currentMinigames = ReadMinigamesFromString(currentMinigamesString);

		return currentMinigames;
	}

	public static List<MinigameType> LoadPreviousMinigames()
	{
		string previousMinigamesString = PersistentData.GetData().previousMinigamesData;
		List<MinigameType> previousMinigames = ReadMinigamesFromString(previousMinigamesString);

		return previousMinigames;
	}

	public static List<MinigameType> LoadCompletedMinigames()
	{
		string completedMinigamesString = PersistentData.GetData().completedMinigamesData;
		List<MinigameType> completedMinigames = ReadMinigamesFromString(completedMinigamesString);

		return completedMinigames;
	}

	/// <summary>
	/// Each bad name is skipped alone. For example, "M1|junk|M2|" loads M1 and M2 and logs one
	/// warning.
	/// </summary>
	private static List<MinigameType> ReadMinigamesFromString(string minigamesString)
	{
		List<MinigameType> minigames = new List<MinigameType>();

		string[] minigameDataSplit = minigamesString.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
		foreach(string minigameData in minigameDataSplit)
		{
			try
			{
				MinigameType minigameType = (MinigameType)System.Enum.Parse(typeof(MinigameType), minigameData);
				minigames.Add(minigameType);
			}
			catch
			{
				Debug.LogWarning("Error while reading minigames. Current string: " + minigameData);
			}
		}

		return minigames;
	}

	/// <summary>
	/// A missing (null) or unknown string makes Enum.Parse throw, and this returns None.
	/// </summary>
	public static HouseTimePeriod LoadTimePeriod()
	{
		HouseTimePeriod timePeriod = HouseTimePeriod.None;
		string timePeriodString = PersistentData.GetData().timePeriod;
		try
		{
			timePeriod = (HouseTimePeriod)System.Enum.Parse(typeof(HouseTimePeriod), timePeriodString);
		}
		catch
		{
			Debug.LogWarning("Error while reading a time period. Current string: " + timePeriodString);
			timePeriod = HouseTimePeriod.None;
		}

		return timePeriod;
	}

	public static MinigameType LoadLastPlayedMinigame()
	{
		string lastMinigameString = PersistentData.GetData().lastPlayedMinigame;
		MinigameType lastMinigame = ReadMinigameFromString(lastMinigameString);

		return lastMinigame;
	}

	public static MinigameType LoadLastCompletedMinigame()
	{
		string lastCompletedMinigameString = PersistentData.GetData().lastCompletedMinigame;
		MinigameType lastCompletedMinigame = ReadMinigameFromString(lastCompletedMinigameString);

		return lastCompletedMinigame;
	}

	/// <summary>
	/// Shared by both last-minigame loaders. Any parse failure, including a null string, returns
	/// None.
	/// </summary>
	private static MinigameType ReadMinigameFromString(string minigameString)
	{
		MinigameType minigameType = MinigameType.None;
		try
		{
			minigameType = (MinigameType)System.Enum.Parse(typeof(MinigameType), minigameString);
		}
		catch
		{
			Debug.LogWarning("Error while reading a minigame. Current string: " + minigameString);
			minigameType = MinigameType.None;
		}

		return minigameType;
	}
}
