using UnityEngine;

/// <summary>
/// Each instance will force start each minigame for the selected animal
/// </summary>
public class MinigameTestButton : MonoBehaviour {
	
	public MinigameType minigameType;
	public AnimalType animalType;

	private void Start() {
		
	}

	/// <summary>
	/// Loads the chosen minigame for whichever animal was last set by TestAnimalButton.
	/// </summary>
	private void OnTouchAndRelease(UnityInputDetectorTouch touch) {
		HouseLoader.LoadGameForAnimal(minigameType,animalType);
	}
	/// <summary>
	/// Raises the test animal selected event.
	/// </summary>
	/// <param name="selectedAnimalType">Selected animal type.</param>
	public void OnTestAnimalSelected(AnimalType selectedAnimalType) {
		// Called by name through TestAnimalButton's message dispatch.
		animalType = selectedAnimalType;
	}
}
