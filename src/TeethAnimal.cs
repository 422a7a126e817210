/*
 * Adapts the house animal to the tooth-brushing step. Start finds the HouseAnimal, brushing area
 * and mouth water on this object or its children, holds the mouth at the start of OpenMouth and
 * shows yellow teeth. Handlers named after brushing and gargling events switch animations:
 * brushing cross-fades to Brushing, a stop returns to the open-mouth idle, and completion also
 * whitens the teeth. OnGargleCompleted forwards OnAnimalGargleCompleted to this object's
 * listeners. OnDestroy resets the animal's appearance.
 */
using UnityEngine;

public class TeethAnimal : DispatchingMonoBehaviour {

	private HouseAnimal houseAnimal;
	private TeethBrushingArea brushingArea;
	private TeethMouthWater mouthWater;

	void Start () {
		houseAnimal = GetComponentInChildren<HouseAnimal>();
		houseAnimal.AddEventListener(this.gameObject);
		
		brushingArea = GetComponentInChildren<TeethBrushingArea>();
		brushingArea.AddEventListener(this.gameObject);
		
		mouthWater = GetComponentInChildren<TeethMouthWater>();
				
		houseAnimal.SetAnimationToPercentage("OpenMouth", 0);
		houseAnimal.AddEventListener(this.gameObject);
		
		ShowTeethYellow();
	}
	
	public void ShowOpenMouth () {
		houseAnimal.PlayAnimation("OpenMouth");
	}
	
	public void ShowOpenMouthIddle () {
		houseAnimal.CrossFadeAnimation("OpenMouthIdle");
	}

	public void ShowHappyOnce () {
		houseAnimal.CrossFadeAnimation("HappyOnce");
	}
	
	public void OnHappyOnceCompleted () {
		houseAnimal.CrossFadeAnimation("Idle");
	}

	public void ShowGargle () {
		houseAnimal.CrossFadeAnimation("Gargle");
		// The gargle animation and the mouth-water sound start together.
		mouthWater.PlayMouthWaterSound();
	}
	
	public void OnBrushing () {
		houseAnimal.CrossFadeAnimation("Brushing");
	}
	
	public void OnBrushingStoped () {
		ShowOpenMouthIddle();
	}

	public void OnBrushingCompleted () {
		ShowOpenMouthIddle();
		ShowTeethWhite();
	}

	public void ShowTeethWhite () {
		houseAnimal.ShowTeethWhite();
	}
	
	public void ShowTeethYellow () {
		houseAnimal.ShowTeethYellow();
	}

	public void OnSpitWater () {
		mouthWater.PlayMouthWaterParticles();
	}

	public void OnGargleCompleted() { 
		DispatchMessage("OnAnimalGargleCompleted", this);
	}
	
    public Vector3 GetMouthLocalPosition() {
		// The mouth offset is scaled by the x scale alone. A mouth at (0, 0.2, 0.1) on an animal
		// scaled 3 gives (0, 0.6, 0.3).
		return GetHouseAnimal().GetMouthLocalPosition() * transform.localScale.x;
	}
	
	/// <summary>
	/// Looks the HouseAnimal up on demand, so the getters that use it also work before Start has
	/// cached it.
	/// </summary>
	private HouseAnimal GetHouseAnimal () {
		if (houseAnimal == null) {
			houseAnimal = GetComponentInChildren<HouseAnimal>();
		}
		
		return houseAnimal;
	}
	
	public AnimalType GetAnimalType () {
		return GetHouseAnimal().animalType;
	}
	
	void OnDestroy () {
		houseAnimal.ResetAnimalAppearance();
	}
}
