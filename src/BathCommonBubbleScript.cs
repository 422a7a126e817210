/*
 * Tags a bubble prefab with the animal type it is made for.
 */
using UnityEngine;

public class BathCommonBubbleScript : MonoBehaviour {
	public AnimalType animalType;
}
