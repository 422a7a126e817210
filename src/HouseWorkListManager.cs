/*
 * Lazily created singleton that keeps the minigames offered for each time period as a RandomList,
 * filled by HouseWorkList objects. SelectRandomMinigamesForPeriod draws distinct minigames from
 * one period's list, using the None period's list for any period that was never registered.
 */
using UnityEngine;
using System.Collections.Generic;

public class HouseWorkListManager
{
	private static HouseWorkListManager manager;

	//these are the minigames available for a given timeperiod
	private Dictionary<HouseTimePeriod, RandomList<MinigameType>> workListDictionary = new Dictionary<HouseTimePeriod, RandomList<MinigameType>>();

	public static HouseWorkListManager GetManager()
	{
		if(manager == null)
		{
			manager = new HouseWorkListManager();
		}

		return manager;
	}

	/// <summary>
	/// The first registration for a period wins, and later calls for that period are ignored.
	/// </summary>
	public void AddWorkListMinigames(HouseTimePeriod timePeriod, List<MinigameType> minigamesToDo)
	{
		bool exists = workListDictionary.ContainsKey(timePeriod);
		if(!exists)
		{
			RandomList<MinigameType> minigamesForTimePeriod = new RandomList<MinigameType>(minigamesToDo);
			workListDictionary.Add(timePeriod, minigamesForTimePeriod);
		}
	}

	public List<MinigameType> SelectRandomMinigamesForPeriod(HouseTimePeriod timePeriod, int amountOfMinigames)
	{
		List<MinigameType> selectedMinigames = new List<MinigameType>();

		RandomList<MinigameType> minigamesForTimePeriod = GetMinigamesForPeriod(timePeriod);
		// The request is capped at the list size. For example, asking for 3 from a 2-entry list
		// returns 2.
		amountOfMinigames = Mathf.Min(amountOfMinigames, minigamesForTimePeriod.GetSource().Count);

		// Draws repeat until enough distinct minigames are collected, and repeated draws are
		// discarded.
		while (selectedMinigames.Count < amountOfMinigames)
		{
			MinigameType minigame = minigamesForTimePeriod.GetAny();
			if(!selectedMinigames.Contains(minigame))
			{
				selectedMinigames.Add(minigame);
			}
		}

		return selectedMinigames;
	}

	private RandomList<MinigameType> GetMinigamesForPeriod(HouseTimePeriod timePeriod)
	{
		RandomList<MinigameType> minigamesForTimePeriod;
		if(!workListDictionary.TryGetValue(timePeriod, out minigamesForTimePeriod))
		{
			// A None list must be registered, or this indexer throws KeyNotFoundException for an
			// unknown period.
			minigamesForTimePeriod = workListDictionary[HouseTimePeriod.None];
		}

		return minigamesForTimePeriod;
	}
}
