/*
 * Controls the animal in the find-the-key scene. It starts it frozen at the first frame of
 * "Worrying" and exposes calls to show or hide its thinking cloud, switch its collider, and move
 * it between the worrying, happy and idle animations. Completion callbacks chain worrying into
 * worrying-idle and happy into idle.
 */
using UnityEngine;

public class FindKeyAnimal : MonoBehaviour {

	private FindKeyThinkingCloud thinkingCloud;
	HouseAnimal houseAnimal;

	// Use this for initialization
	void Start () {
		thinkingCloud = GetComponentInChildren<FindKeyThinkingCloud>();
		houseAnimal = GetHouseAnimal();
		// Only the mouth collider is turned off here; the body collider is controlled by
		// EnableAnimalCollider and DisableAnimalCollider.
		houseAnimal.DisableAnimalMouthCollider();
		houseAnimal.AddEventListener(gameObject);
		// Holds the animal at the start of "Worrying" (0%) until ShowAnimalWorried plays it.
		houseAnimal.SetAnimationToPercentage("Worrying",0f);
	}

	/// <summary>
	/// Looks up the child HouseAnimal on first use, so the public methods work even if called
	/// before Start.
	/// </summary>
	HouseAnimal GetHouseAnimal() {
		if(houseAnimal==null){
			houseAnimal=GetComponentInChildren<HouseAnimal>();
		}
		return houseAnimal;
	}
	
	public void ShowThinkingCloud() {
		thinkingCloud.ShowCloud();	
	}
	
	public void HideThinkingCloud() {
		thinkingCloud.HideCloud();
	}
	
	public void EnableAnimalCollider() {
		GetHouseAnimal().EnableAnimalCollider();
	}
	
	public void DisableAnimalCollider() {
		GetHouseAnimal().DisableAnimalCollider();
	}
	
	public void ShowAnimalWorried() {
		GetHouseAnimal().PlayAnimation("Worrying");
	}
	
	public void OnWorryingCompleted() {
		// Won't go to WorryingIdle if HappyOnce has begun by the time Worrying ends.
		if(!houseAnimal.IsPlayingAnimation("HappyOnce")){
				GetHouseAnimal().CrossFadeAnimation("WorryingIdle");
		}
	} 
	
	public void ShowAnimalHappy() {
		GetHouseAnimal().CrossFadeAnimation("HappyOnce");
	}
	
	public void OnHappyOnceCompleted() {
		GetHouseAnimal().CrossFadeAnimation("Idle");
	}
	
	public void SetEyesCamera(Camera eyesCamera) {	
		GetHouseAnimal().GetEyes().overrideCamera=eyesCamera;
	}
}
