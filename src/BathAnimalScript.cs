/*
 * Plays the bath poses on the HouseAnimal found among its children. A pose crossfades only when
 * that clip is not already playing, so calls repeated every frame do not restart it.
 */
using UnityEngine;
using SGEngine;

public class BathAnimalScript : DispatchingMonoBehaviour {
	
	private HouseAnimal houseAnimal;
	
	private void Start() {
		houseAnimal = GetComponentInChildren<HouseAnimal>();
		houseAnimal.AddEventListener(gameObject);
	}
	
	public void ShowSitIdle() {
		CrossFadeAnimation("sitdown_idle");
		// Going idle also stops the animal's current sound, so the brush or shower leaving the
		// animal ends any noise it was making.
		houseAnimal.animalSound.StopCurSound();
	}
	
	public void ShowSit() {
		CrossFadeAnimation("sit_down");
	}
	
	public void ShowSitHappy() {
		CrossFadeAnimation("sitdown_happy");
	}
	
	public void ShowShower() {
		CrossFadeAnimation("shower");
	}
	
	public void ShowShowerItch() {
		CrossFadeAnimation("shower_itch");
	}
	
	private void OnDestroy() {
		houseAnimal.ResetAnimalAppearance();
	}
	
	private void CrossFadeAnimation(string animation) {
		if(!houseAnimal.IsPlayingAnimation(animation)) {
			houseAnimal.CrossFadeAnimation(animation);
		}
	}
}
