/*
 * Lazily created singleton that holds house progress: the time period, the current, previous and
 * completed minigame lists, the last played and last completed minigame, and the last shown floor
 * id. The constructor loads every value except the floor id from HouseSavingManager. The setters
 * save at once, except SetLastShownFloorId, which is kept only in memory and starts at 1. The list
 * getters return copies, so callers cannot change the stored lists. Time periods cycle through the
 * HouseTimePeriod values, skipping None.
 */
using UnityEngine;
using System.Collections.Generic;

public class HouseManager {
	private static HouseManager manager;
	
	private HouseTimePeriod timePeriod;
	private MinigameType lastPlayedMinigame;
	private MinigameType lastCompletedMinigame;
	
	private List<MinigameType> currentMinigames = new List<MinigameType>();
	private List<MinigameType> previousCurrentMinigames = new List<MinigameType>();
	private List<MinigameType> completedMinigames = new List<MinigameType>();
	private int lastShownFloorId = 1;
	
	#region Instantiate Singleton

	public HouseManager(){
		timePeriod = HouseSavingManager.LoadTimePeriod();
		currentMinigames = HouseSavingManager.LoadCurrentMinigames();
		previousCurrentMinigames = HouseSavingManager.LoadPreviousMinigames();
		completedMinigames = HouseSavingManager.LoadCompletedMinigames();
		lastPlayedMinigame = HouseSavingManager.LoadLastPlayedMinigame();
		lastCompletedMinigame = HouseSavingManager.LoadLastCompletedMinigame();
	}
	
	public static HouseManager GetManager(){
		// The first call creates the instance, which loads all saved state.
		if( manager == null ){
			manager = new HouseManager();
		}
		return manager;
	}
	
	#endregion

	public HouseTimePeriod GetTimePeriod(){
		HouseTimePeriod period = timePeriod;
		return period;
	}
	
	public HouseTimePeriod GetPreviousTimePeriod(){
		HouseTimePeriod period = GetPreviousTimePeriod( timePeriod );
		return period;
	}
	
	public HouseTimePeriod GetNextTimePeriod(){
		HouseTimePeriod period = GetNextTimePeriod( timePeriod );
		return period;
	}
	
	public void SetTimePeriod( HouseTimePeriod timePeriod ){
		this.timePeriod = timePeriod;
		HouseSavingManager.SaveTimePeriod( this.timePeriod );
	}
	
	public HouseTimePeriod SwitchToNextTimePeriod(){
		HouseTimePeriod nextPeriod = GetNextTimePeriod( timePeriod );
		SetTimePeriod( nextPeriod );
		
		return timePeriod;
	}
	
	/// <summary>
	/// With periods P0, P1, P2 after None is removed, P1 gives P2 and P2 wraps to P0. If the period
	/// is None or not found, FindIndex returns -1, which becomes 0, so the first period is
	/// returned.
	/// </summary>
	private HouseTimePeriod GetNextTimePeriod( HouseTimePeriod timePeriod ){
		HouseTimePeriod period = HouseTimePeriod.None;
		List<HouseTimePeriod> allTimePeriods = new List<HouseTimePeriod>( (HouseTimePeriod[]) System.Enum.GetValues( typeof(HouseTimePeriod) ) );
		allTimePeriods.Remove( HouseTimePeriod.None );
		
		int curTimePeriodIndex = allTimePeriods.FindIndex( delegate(HouseTimePeriod compareToTimePeriod) {
			return compareToTimePeriod == timePeriod;
		});

		curTimePeriodIndex++;
		curTimePeriodIndex %= allTimePeriods.Count;
		
		period = allTimePeriods[curTimePeriodIndex];

		return period;
	}
	
	private HouseTimePeriod GetPreviousTimePeriod( HouseTimePeriod timePeriod ){
		HouseTimePeriod period = HouseTimePeriod.None;
		List<HouseTimePeriod> allTimePeriods = new List<HouseTimePeriod>( (HouseTimePeriod[]) System.Enum.GetValues( typeof(HouseTimePeriod) ) );
		allTimePeriods.Remove( HouseTimePeriod.None );
		
		int curTimePeriodIndex = allTimePeriods.FindIndex( delegate(HouseTimePeriod compareToTimePeriod) {
			return compareToTimePeriod == timePeriod;
		});

		// Adding Count - 1 instead of subtracting 1 keeps the index non-negative before the
		// modulo. With three periods, index 0 gives 2. A period that is not found (-1) gives index
		// Count - 2.
		curTimePeriodIndex += allTimePeriods.Count - 1;
		curTimePeriodIndex %= allTimePeriods.Count;
		
		period = allTimePeriods[curTimePeriodIndex];

		return period;
	}
	
	public void SetNewCurrentMinigames( List<MinigameType> currentMinigames ){
		// The old current list becomes the previous list. Both are copied, so the caller's list is
		// not shared. The completed list is left as it is.
		previousCurrentMinigames = new List<MinigameType>( this.currentMinigames );
		this.currentMinigames = new List<MinigameType>( currentMinigames );
		HouseSavingManager.SaveCurrentMinigames( this.currentMinigames );
		HouseSavingManager.SavePreviousMinigames( previousCurrentMinigames );
	}

	public void ClearCompletedMinigames(){
		completedMinigames.Clear();
		HouseSavingManager.SaveCompletedMinigames( completedMinigames );
	}
	
	public List<MinigameType> GetRemainingMinigames(){
		// Keeps the order of the current list. Completed entries that are not in the current list
		// have no effect.
		List<MinigameType> remainingMinigames = currentMinigames.FindAll( delegate(MinigameType minigame) {
			return !completedMinigames.Contains( minigame );
		});
		return remainingMinigames;
	}
	
	public List<MinigameType> GetCurrentMinigames(){
		List<MinigameType> currentMinigames = new List<MinigameType>( this.currentMinigames );
		return currentMinigames;
	}
	
	public List<MinigameType> GetPreviousCurrentMinigames(){
		List<MinigameType> previousCurrentMinigames = new List<MinigameType>( this.previousCurrentMinigames );
		return previousCurrentMinigames;
	}
	
	public List<MinigameType> GetCompletedMinigames(){
		List<MinigameType> completedMinigames = new List<MinigameType>( this.completedMinigames );
		return completedMinigames;
	}
	
	public MinigameType GetLastCompletedMinigame(){
		MinigameType minigame = lastCompletedMinigame;
		return minigame;
	}
	
	public MinigameType GetRecentlyCompletedMinigame(){
		MinigameType recentlyCompletedMinigame = MinigameType.None;
		// Gives a value only when the last game played is also the last one completed, meaning the
		// most recent play ended in completion; otherwise None.
		if( lastPlayedMinigame == lastCompletedMinigame && lastPlayedMinigame != MinigameType.None ){
			recentlyCompletedMinigame = lastCompletedMinigame;
		}
		return recentlyCompletedMinigame;
	}
	
	public void SetLastCompletedMinigame( MinigameType lastCompletedMinigame ){
		this.lastCompletedMinigame = lastCompletedMinigame;
		HouseSavingManager.SaveLastCompletedMinigame( this.lastCompletedMinigame );
		
		// Adds the minigame to the completed list without creating duplicates. The list is saved
		// only when it changes.
		if( !completedMinigames.Contains( lastCompletedMinigame ) ){
			completedMinigames.Add( lastCompletedMinigame );
			HouseSavingManager.SaveCompletedMinigames( completedMinigames );
		}
	}
	
	public bool AssertPlayingLastGameToComplete(){
		bool isPlayingForUnlock = false;
		if( !completedMinigames.Contains( lastPlayedMinigame ) ){
			// Compares counts, not contents, so completed entries that are not in the current list
			// also lower the remaining number.
			int remainingMinigamesNumber = currentMinigames.Count - completedMinigames.Count;
			if( remainingMinigamesNumber <= 1 ){
				isPlayingForUnlock = true;
			}
		}
		return isPlayingForUnlock;
	}

	public MinigameType GetLastPlayedMinigame(){
		MinigameType minigame = lastPlayedMinigame;
		return minigame;
	}
	
	public void SetLastPlayedMinigame( MinigameType lastPlayedMinigame ){
		this.lastPlayedMinigame = lastPlayedMinigame;
		HouseSavingManager.SaveLastPlayedMinigame( this.lastPlayedMinigame );
	}
	
	public bool AssertCurrentMinigamesCompleted(){
		bool areAllMinigamesCompleted = false;
		int allMinigamesNumber = currentMinigames.Count;
		int completedMinigamesNumber = completedMinigames.Count;
		// An empty current list never counts as all completed. As above, only the counts are
		// compared.
		if( allMinigamesNumber > 0 && allMinigamesNumber == completedMinigamesNumber ){
			areAllMinigamesCompleted = true;
		}
		return areAllMinigamesCompleted;
	}
	
	public int GetLastShownFloorId(){
		return lastShownFloorId;
	}
	
	public void SetLastShownFloorId( int lastShownFloorId ){
		this.lastShownFloorId = lastShownFloorId;
	}
}
