/*
 * Finishes the second bed step once both the bear and all the pillows have reported being placed,
 * in either order. Each event sets its flag and retries, and completion runs one second later,
 * scheduled only once.
 */
using UnityEngine;

public class Game1Step2 : MonoBehaviour {
	
	private GameStepManager gameStepManager;
	
	private bool bearInPosition = false;
	private bool pillowsInPosition = false;
	
	private void PrepareStep() {
		gameStepManager = UnityObjectHelper.FindObjectByType<GameStepManager>();
		GetComponentInChildren<MakeBedPillowPlace>().AddEventListener(gameObject);
		GetComponentInChildren<MakeBedBear>().AddEventListener(gameObject);
	}
	
	private void StartStep() {
		
	}
	
	/// <summary>
	/// The flags are only ever set to true, so later repeats of either event just retry completion.
	/// </summary>
	private void OnBearPlacedOnBed(MakeBedBear bear) {
		bearInPosition = true;
		TryToCompleteStep();
	}
	
	private void OnAllPillowsAttached(MakeBedPillowPlace pillowPlace) {
		pillowsInPosition = true;
		TryToCompleteStep();
	}
	
	private void TryToCompleteStep() {
		if (AssertStepComplete() && (IsInvoking("CompleteStep") == false)) {
			Invoke("CompleteStep", 1.0f);
		}
	}
	
	private bool AssertStepComplete() {
		bool result = false;
		
		if (bearInPosition && pillowsInPosition) {
			result = true;
		}
		
		return result;
	}
	
	private void CompleteStep() {
		gameStepManager.StepComplete();		
	}
	
}
