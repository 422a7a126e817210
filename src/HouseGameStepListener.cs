/*
 * When a minigame's steps are completed, records it as last completed, logs completion statistics
 * and returns to the main scene.
 */
using UnityEngine;

public class HouseGameStepListener : MonoBehaviour
{
	void Start()
	{
		
	}
	
	void OnStepsCompleted()
	{
		MinigameType minigame = HouseLoader.GetLoadedMinigameType();
		HouseManager.GetManager().SetLastCompletedMinigame(minigame);
		MinigameStatistics.GetInstance().OnMinigameCompleted();
		HouseLoader.LoadMain();
	}
}
