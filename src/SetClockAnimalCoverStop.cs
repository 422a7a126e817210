/*
 * Tags a cover stop with an animal type; the step enables the collider of the one whose type
 * matches the current animal.
 */
using UnityEngine;

public class SetClockAnimalCoverStop : MonoBehaviour {
	
	public AnimalType type;
	
}
