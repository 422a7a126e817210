/*
 * Checks that house progress and settings outlive a restart. A first run under a fresh prefs
 * folder sets the period to Noon, sets the chores and the last played and completed chore, and
 * saves. A second Host.Reset on the same folder rebuilds the managers, which must read all of it
 * back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[Collection("Host")]
public class FoundationTests
{
	[Fact]
	public void ProgressIsKeptAcrossRestarts()
	{
		// A new folder per run, so no earlier save can be loaded.
		string prefs = Path.Combine(Path.GetTempPath(), "foundation-" + Guid.NewGuid().ToString("N"));
		var chores = new List<MinigameType> { MinigameType.Minigame1MakeBed, MinigameType.Minigame7Laundry, MinigameType.Minigame20SetClock };
		Host.Reset(prefs);
		HouseManager house = HouseManager.GetManager();
		Assert.Equal(HouseTimePeriod.None, house.GetTimePeriod());
		house.SwitchToNextTimePeriod();
		// From None, the first switch gives Morning and the second gives Noon.
		Assert.Equal(HouseTimePeriod.Noon, house.SwitchToNextTimePeriod());
		house.SetNewCurrentMinigames(chores);
		house.SetLastPlayedMinigame(MinigameType.Minigame7Laundry);
		house.SetLastCompletedMinigame(MinigameType.Minigame7Laundry);
		PersistentData.GetData().soundEnabled = false;
		PersistentData.GetData().Save();

		Host.Reset(prefs);
		house = HouseManager.GetManager();
		Assert.Equal(HouseTimePeriod.Noon, house.GetTimePeriod());
		Assert.Equal(chores, house.GetCurrentMinigames());
		Assert.Equal(new[] { MinigameType.Minigame7Laundry }, HouseSavingManager.LoadCompletedMinigames());
		Assert.Equal(MinigameType.Minigame7Laundry, house.GetRecentlyCompletedMinigame());
		// Remaining chores keep the list's order without the completed one: MakeBed, Laundry,
		// SetClock minus Laundry.
		Assert.Equal(new[] { MinigameType.Minigame1MakeBed, MinigameType.Minigame20SetClock }, house.GetRemainingMinigames());
		Assert.False(PersistentData.GetData().soundEnabled);
		// Settings never touched read back with their defaults: music on, no rewards data.
		Assert.True(PersistentData.GetData().musicEnabled);
		Assert.Equal("", PersistentData.GetData().rewardsData);

		// The day goes on from the saved period: Afternoon, Evening, then round to Morning.
		house.SwitchToNextTimePeriod();
		house.SwitchToNextTimePeriod();
		Assert.Equal(HouseTimePeriod.Morning, house.SwitchToNextTimePeriod());
		Directory.Delete(prefs, true);
	}
}
