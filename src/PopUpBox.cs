using UnityEngine;

/// <summary>
/// Keeps the count of minigames played to the end, saved in PlayerPrefs.
/// </summary>
public class PopUpBox : MonoBehaviour
{
	public static void AddMinigamePlayedTimes()
	{
		PlayerPrefs.SetInt("minigamePlayedTimes", PlayerPrefs.GetInt("minigamePlayedTimes", 0) + 1);
	}
}
