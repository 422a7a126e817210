/*
 * Plays idle, happy and head-shake clips on the child HouseAnimal, cross-fading even when that
 * clip is already playing. Start listens and begins idle.
 */
using UnityEngine;

public class RecycleAnimalScript : DispatchingMonoBehaviour {

	HouseAnimal houseAnimal;
	
	// Use this for initialization
	void Start () {
		houseAnimal = GetComponentInChildren<HouseAnimal>();
		houseAnimal.AddEventListener(gameObject);
		ShowIdle();
	}

	public void ShowIdle()
	{
		houseAnimal.CrossFadeAnimation("idle");
	}
	
	public void ShowHappy()
	{
		houseAnimal.CrossFadeAnimation("happy");
	}
	
	public void ShowShakeHead()
	{
		houseAnimal.CrossFadeAnimation("shake_head");
	}
}
