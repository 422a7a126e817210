/*
 * Gives the set-the-clock step two sleep poses on the animal's HouseAnimal, found on this object
 * or its children. Sleep plays outright, while the idle pose is cross-faded in.
 */
using UnityEngine;

public class SetClockAnimalBehaviour : MonoBehaviour {

	private HouseAnimal houseAnimal;

	void Start () {
		houseAnimal = GetComponentInChildren<HouseAnimal>();
		houseAnimal.AddEventListener(this.gameObject);
	}

	void Update () {
	
	}
	
	public void ShowSleep () {
		houseAnimal.PlayAnimation("Sleep");
	}
	
	public void ShowSleepIdle () {
		houseAnimal.CrossFadeAnimation("Sleep_idle");
	}
}
