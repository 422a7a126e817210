/*
 * Runs the washing cycle twice. Each round opens the door, drags dirty clothes in, closes the
 * door, drags powder, presses power and washes. It then opens the door, shows the matching clean
 * clothes with particles and drags them out. Each stage receives this object and the name of the
 * next callback, so the methods form one chain. After the second round the door closes and the
 * step completes.
 */
using UnityEngine;

public class Game7Step2 : MonoBehaviour {
	public Transform animalParent;
	public LaundryWashingMachine washingMachine;
	public LaundryWashingMachineDoor washingMachineDoor;
	public LaundryDraggingClothes draggingClothes;
	public LaundryDraggingPowder draggingPowder;
	public LaundryWashingMachinePowerButton powerButton;

	public GameObject cleanWhiteClothesParent, cleanColoredClothesParent;
	
	private int finishedWashingStep;
	
	private void PrepareStep() {
		draggingClothes.SetClothes();
		finishedWashingStep = 0;

		// Keeps the same local offset values under this step's transform.
		var localOffset = animalParent.localPosition;
		animalParent.parent = transform;
		animalParent.localPosition = localOffset;
	}
	
	private void StartStep() {
		// A null target and name mean no callback when the door opens.
		washingMachineDoor.Open(null, null);
		draggingClothes.StartDraggingDirtyClothes(gameObject, "OnDirtyClothesDraggingComplete");
	}
	
	private void OnDirtyClothesDraggingComplete()
	{
		washingMachineDoor.Close(gameObject, "OnWashingMachineDoorClosed");
	}
	
	private void OnWashingMachineDoorClosed()
	{
		draggingPowder.StartDragging(draggingClothes.CurrentWashingClothType(), gameObject, "OnDraggingPowderComplete");
	}

	private void OnDraggingPowderComplete()
	{
		powerButton.StartPressPowerButton( gameObject, "OnPowerButtonPressed" );
	}

	private void OnPowerButtonPressed()
	{
		washingMachine.StartWork(
			draggingClothes.CurrentDraggingClothes(), gameObject, "OnWashingComplete" );
	}
	
	private void OnWashingComplete()
	{
		washingMachineDoor.Open(gameObject, "OnWashingDoorOpened");
		// Shows the clean clothes matching the current cloth type and hides the dirty ones.
		GetCleanColthes().transform.localPosition = Vector3.zero;
		GetCleanColthes().GetComponentInChildren<ParticleSystem>().Play();
		draggingClothes.CurrentDraggingClothes().SetActive( false );
	}
	private void OnWashingDoorOpened() {
		draggingClothes.StartDraggingCleanClothes(gameObject, "OnDraggingCleanClothesFinished");
	}
	
	private void OnDraggingCleanClothesFinished() {
		finishedWashingStep++;
		
		// The first finished round loops back to dragging dirty clothes; the second closes the
		// door after 0.5 s.
		if(!IsWashingComplete()) {
			draggingClothes.StartDraggingDirtyClothes(gameObject, "OnDirtyClothesDraggingComplete");
		} else {
			Invoke("CloseWashingMachineDoor", 0.5f);
		}
	}
	
	private bool IsWashingComplete() {
		// True from the second finished round onward.
		return finishedWashingStep >= 2;
	}

	private GameObject GetCleanColthes() {
		switch(draggingClothes.CurrentWashingClothType()) {
		case ClothType.White:
			return cleanWhiteClothesParent;
		case ClothType.Colored:
			return cleanColoredClothesParent;
		}
		// Any cloth type other than White or Colored gives null.
		return null;
	}
	
	private void CloseWashingMachineDoor() {
		washingMachineDoor.Close(gameObject, "OnWashingMachineDoorFinalClosed");
	}

	private void OnWashingMachineDoorFinalClosed() {
		Invoke("StepCompleted", 0.2f);
	}
	
	private void StepCompleted() {
		UnityObjectHelper.FindObjectByType<GameStepManager>().StepComplete();
	}
}
