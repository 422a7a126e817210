/*
 * Completes the bed-making step one second after the sheet lands on the bed. The IsInvoking check
 * stops repeated sheet events from scheduling completion twice.
 */
using UnityEngine;

public class Game1Step1 : MonoBehaviour {
	
	private GameStepManager gameStepManager;
	
	private void PrepareStep() {
		gameStepManager = UnityObjectHelper.FindObjectByType<GameStepManager>();
		GetComponentInChildren<MakeBedSheet>().AddEventListener(gameObject);
	}
	
	private void StartStep() {
		
	}
	
	private void CompleteStep() {
		gameStepManager.StepComplete();
	}
	
	private void OnSheetPlacedOnBed(MakeBedSheet sheet) {
		if (IsInvoking("CompleteStep") == false) {
			Invoke("CompleteStep", 1.0f);
		}
	}
}
