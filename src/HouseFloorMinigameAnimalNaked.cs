/*
 * Variant that shows the animal's body naked as soon as it is added, and resets the animal's
 * appearance when the component is destroyed.
 */
using UnityEngine;

public class HouseFloorMinigameAnimalNaked : HouseFloorMinigameAnimal {
	#region Event Actions

	public override void Awake(){
		base.Awake();
		houseAnimal.ShowBodyNaked();
	}
	
	#endregion

	private void OnDestroy(){
		houseAnimal.ResetAnimalAppearance();
	}
}
