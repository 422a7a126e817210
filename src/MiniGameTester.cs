using UnityEngine;

/// <summary>
/// Lets a minigame scene opened on its own run its steps, creating the step manager that
/// HouseLoader would; HouseLoader turns testers off for the whole game.
/// </summary>
public class MiniGameTester : MonoBehaviour
{
	public static bool allowTesters = true;
	
	void Start()
	{
		if(allowTesters)
		{
			gameObject.AddComponent<GameStepManager>().Initialize(0);
		}
	}
}
