/*
 * Added at runtime to a spawned animal by name. It plays Idle when the minigame is shown and
 * cross-fades to GentleSmile when the camera arrives. It returns to Idle when the animal reports
 * that the smile has completed, which needs the listener registered in Awake.
 */
using UnityEngine;

public class HouseFloorMinigameAnimal : MonoBehaviour {
	protected HouseAnimal houseAnimal;

	#region Event Actions

	public virtual void Awake(){
		houseAnimal = GetComponentInChildren<HouseAnimal>();
		houseAnimal.AddEventListener( gameObject );
		houseAnimal.GetEyes().normalizedOffset = 0.8f;
	}

	public virtual void OnShowMinigame( HouseFloorMinigame minigame ){
		houseAnimal.PlayAnimation("Idle");
	}

	public virtual void OnCameraMovedToMinigame( HouseFloorMinigame minigame ){
		houseAnimal.CrossFadeAnimation("GentleSmile");
	}

	public virtual void OnGentleSmileCompleted(){
		houseAnimal.CrossFadeAnimation("Idle");
	}
	
	#endregion
}
