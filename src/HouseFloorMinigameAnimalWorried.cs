/*
 * Variant that keeps the base Awake but replaces the idle and camera-arrival animations with
 * worrying ones. After the Worrying animation completes, it cross-fades back to WorryingIdle.
 */
using UnityEngine;

public class HouseFloorMinigameAnimalWorried : HouseFloorMinigameAnimal {
	#region Event Actions

	public override void OnShowMinigame( HouseFloorMinigame minigame ){
		houseAnimal.PlayAnimation("WorryingIdle");
	}

	public override void OnCameraMovedToMinigame( HouseFloorMinigame minigame ){
		houseAnimal.CrossFadeAnimation("Worrying");
	}
	
	public virtual void OnWorryingCompleted(){
		houseAnimal.CrossFadeAnimation("WorryingIdle");
	}
	
	#endregion
}
