/*
 * Picks a music clip name for a scene and remembers the latest pick for GetLastSuppliedClipName.
 */
using System.Collections.Generic;

public class HouseMusicSuplier
{
	private static Dictionary<string, int> trackCounts;
	private static string lastSupplied = string.Empty;
	
	public static string SupplyMusicClipForScene(string sceneName)
	{
		string music = string.Empty;
		// Intro and reward system share the splash track; main gets a numbered background track
		// from Mathf2.BetterRandomInt(1, 2), and every other scene gets a numbered minigame track.
		switch(sceneName)
		{
			case HouseLevelName.intro:
			case HouseLevelName.rewardSystem:
				music = "Music_SplashScreen";
				break;
			case HouseLevelName.main:
				music = "Music_Background";
				music += Mathf2.BetterRandomInt(1, 2);
				break;
			default:
				music = "Music_MiniGames";
				music += Mathf2.BetterRandomInt(1, 2);
				break;
		}
		lastSupplied = music;
		return music;
	}
	
	public static string GetLastSuppliedClipName()
	{
		return lastSupplied;
	}
}
