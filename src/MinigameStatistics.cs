/*
 * Singleton that decides from scene names whether a minigame is being played and forwards start,
 * cancel and completion events to MiniGameInfoManager. TryBeginStatistics is called as a scene
 * loads. It remembers the scene and starts timing only when the name contains "minigame" in any
 * letter case. OnBackButtonPressed reports a cancel for a minigame scene and sets the flag
 * returned by IsGameCancelled; the next start clears that flag.
 */
using UnityEngine;

public class MinigameStatistics {
	private bool																isGameCancelled;
	
	private string														        currentScene;
	

	private bool   															    isMinigameStarted;
	
	private static MinigameStatistics											instance = null;
	
	public static MinigameStatistics GetInstance()
	{
		if (instance == null)
		{
			instance = new MinigameStatistics();
		}
		return instance;
	}
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	public void OnBackButtonPressed()
	{
		if (IsMinigame(currentScene)) 
		{
			OnMinigameCancelled();

			// The flag is set after the cancel is reported and stays true until OnMinigameStarted
			// clears it.
			isGameCancelled = true;
		}
	}

	public void TryBeginStatistics(string currentLoadingScene)
	{
		currentScene = currentLoadingScene;

		if (IsMinigame(currentLoadingScene))
		{
			OnMinigameStarted(currentLoadingScene);
		}
	}
	
	private bool IsMinigame(string scene)
	{
		bool isMinigame = false;
		// Example: "Level_MiniGame2" lowercases to "level_minigame2" and matches, while "Menu"
		// does not.
		if (scene.ToLower().Contains("minigame"))
		{
			isMinigame = true;
		}
		return isMinigame;
	}
	
	public void OnMinigameStarted(string loadingScene)
	{
		Debug.Log("******************" + loadingScene + " record started"); 

		currentScene = loadingScene;

		MiniGameInfoManager.GetInstance().OnGameStart (loadingScene);

		isGameCancelled = false;
	}

	public void OnMinigameCancelled()
	{
		Debug.Log("******************" + currentScene + " record cancelled"); 

		MiniGameInfoManager.GetInstance().OnGameCancelled ();
	}

	public void OnMinigameCompleted()
	{
		Debug.Log ("******************" + currentScene + " record finished");

		MiniGameInfoManager.GetInstance ().OnGameFinished ();

		// Completion also increases a play counter in PopUpBox; cancellation does not.
		PopUpBox.AddMinigamePlayedTimes ();
	}
	
	public bool IsGameCancelled()
	{
		return isGameCancelled;
	}
}
