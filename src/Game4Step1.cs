using UnityEngine;

/// <summary>
/// Runs the dress-up step in order. It wires itself as listener to the closet, animal, cloth
/// manager, sparks and complete button, and prepares the animal before the cloth set, because
/// choosing the set reads the animal type. Closet messages then slide the animal and switch cloth
/// collisions. Dressing fully shows the complete button, and pressing it plays the delight
/// animation, locks the clothes and starts sparks. When the sparks stop, the step is reported
/// complete one second later.
/// </summary>
public class Game4Step1 : MonoBehaviour
{
	public AreaSparks areaSparks;
	private DressupAnimal animal;
	private DressupCloset closet;
	private DressupClothManager clothManager;
	private CompleteButton completeButton;
	
	private void StartStep()
	{
	}
	
	private void PrepareStep()
	{
		closet = UnityObjectHelper.FindObjectByType<DressupCloset>();
		closet.AddEventListener(gameObject);
		
		animal = UnityObjectHelper.FindObjectByType<DressupAnimal>();
		animal.AddEventListener(gameObject);
		// Must come before ToggleClothSet, which reads the animal type that PrepareAnimal sets up.
		animal.PrepareAnimal();
		
		clothManager = UnityObjectHelper.FindObjectByType<DressupClothManager>();
		clothManager.AddEventListener(gameObject);
		clothManager.ToggleClothSet();
		
		areaSparks.AddEventListener(gameObject);
		
		completeButton = UnityObjectHelper.FindObjectByType<CompleteButton>();
		completeButton.AddEventListener(gameObject);
	}
	
	private void OnClosetDrag(DressupCloset closet)
	{
		animal.OnClosetDrag(closet.OffsetToOrigin());
	}
	
	private void ClosetOpened(DressupCloset closet)
	{
		clothManager.OnClosetOpen();
	}
	
	private void OnClosetClose(DressupCloset closet)
	{
		clothManager.OnClosetClose();
	}
	
	private void OnDestroy()
	{
	}
	
	private void OnDressedAll()
	{
		completeButton.ShowButton();
	}
	
	private void OnCompleteButtonPressed()
	{
		OnCompleted();
	}
	
	private void OnCompleted()
	{
		animal.OnComplete();
		clothManager.OnComplete();
		areaSparks.StartSparks();
	}
	
	private void OnStopSparks()
	{
		// Waits one second after the sparks stop before telling the step manager.
		Invoke("StepCompeleted", 1);
	}
	
	private void StepCompeleted()
	{
		UnityObjectHelper.FindObjectByType<GameStepManager>().StepComplete();
	}
}
