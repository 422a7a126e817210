/*
 * Registers this scene object's minigame list for its time period with the shared
 * HouseWorkListManager in Awake, after removing None entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class HouseWorkList : MonoBehaviour
{
	public HouseTimePeriod timePeriod = HouseTimePeriod.Morning;
	public List<MinigameType> minigamesToDo = new List<MinigameType>();

	private void Awake()
	{
		minigamesToDo = CleanUpMinigamesToDo();
		// The manager keeps only the first list registered for a period, so a second HouseWorkList
		// with the same period changes nothing.
		HouseWorkListManager.GetManager().AddWorkListMinigames(timePeriod, minigamesToDo);
	}



	private List<MinigameType> CleanUpMinigamesToDo()
	{
		List<MinigameType> cleanUpList = minigamesToDo.FindAll((MinigameType minigame) => 
		                                                       {
			return minigame != MinigameType.None;
		});

		return cleanUpList;
	}
}
