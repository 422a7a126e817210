/*
 * First laundry step. PrepareStep seats the animal in the pop-out holder and starts the pop-out
 * after 1.5 s. Completion callbacks, passed as method names, then bring in the basket and begin
 * sorting. Update polls the sorting each frame; when it finishes, the animal returns to idle and
 * the step completes 0.2 s later.
 */
using UnityEngine;

public class Game7Step1 : MonoBehaviour {
	public LaundryAnimalPopOut animalPopingOut;
	public LaundrySortingClothes sortingClothes;
	public LaundryBasket basket;

	/// <summary>
	/// Drives Update: only Sorting polls, and the other states wait on callbacks.
	/// </summary>
	private LaundryStep1State state;
	
	private void PrepareStep() {
		PrePareAnimal();
		state = LaundryStep1State.AnimalPopOut;
		
		Invoke("PopingOut", 1.5f );
	}
	
	private void StartStep() {
		
	}
	
	private void PrePareAnimal() {
		HouseAnimal animal = UnityObjectHelper.FindObjectByType<HouseAnimal>();
		// The shadow is moved under the animal at zero offset, then the animal under the pop-out
		// holder.
		animalPopingOut.shadow.parent = animal.transform;
		animalPopingOut.shadow.localPosition = Vector3.zero;
		animal.transform.parent = animalPopingOut.transform;
		animal.transform.localPosition = Vector3.zero;
		animal.transform.localRotation = Quaternion.identity;
		// Default scale is 2; elephants use 1.5 for both the animal and its shadow.
		animal.transform.localScale = Vector3.one * 2f;
		
		if( animal.animalType == AnimalType.Elephant || animal.animalType == AnimalType.ElephantFemale ) {
			animal.transform.localScale = Vector3.one * 1.5f;
			animalPopingOut.shadow.localScale = new Vector3(1.5f, 1.5f, 1.5f);
		}
		
		animal.AddEventListener(animalPopingOut.gameObject);
		
		var animationClips = UnityObjectHelper.FindObjectByType<HouseAnimalAnimationsHolder>().GetAnimationsForAnimal(animal.animalType);
		animal.AddAnimationClips(animationClips);
		
		animal.PlayAnimation("Idle");
	}

	private void PopingOut () {
		// The callback string must match a method name on this object.
		animalPopingOut.StartPopingOut(gameObject, "OnAnimalMovingInComplete");
	}

	// Update is called once per frame
	void Update () {
		switch(state) {
		case LaundryStep1State.AnimalPopOut:
			break;
		case LaundryStep1State.Sorting:
			Sorting();
			break;
		case LaundryStep1State.WashingMachineOpeningDoor:
			break;
		}
	}

	void Sorting() {
		if(sortingClothes.IsSortingClothesFinished()) {
			OnWashingMachineDoorOpened();
			// Leaving Sorting stops Update from firing completion again on later frames.
			state = LaundryStep1State.WashingMachineOpeningDoor;
		}
	}
	
	private void OnAnimalMovingInComplete() {
        basket.MoveIn(gameObject, "OnBasketAppeared");
	}

    private void OnBasketAppeared()
    {
        animalPopingOut.ChangeAnimationToWorryingIdle();
        state = LaundryStep1State.Sorting;
		sortingClothes.StartSortingClothes();
    }
	
	private void OnWashingMachineDoorOpened() {
		animalPopingOut.ChangeAnimationToIdle();
		Invoke("StepComplete", 0.2f);
	}
	
	private void StepComplete() {
		UnityObjectHelper.FindObjectByType<GameStepManager>().StepComplete();
	}
}
