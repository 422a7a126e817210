/*
 * Variant that dresses the animal in pyjama body and slippers when added, and resets its
 * appearance when the component is destroyed.
 */
using UnityEngine;

public class HouseFloorMinigameAnimalToDress : HouseFloorMinigameAnimal {
	#region Event Actions

	public override void Awake(){
		base.Awake();
		houseAnimal.ShowBodyPyjama();
		houseAnimal.ShowFeetSlippers();
	}
	
	#endregion

	private void OnDestroy(){
		houseAnimal.ResetAnimalAppearance();
	}
}
