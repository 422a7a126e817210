/*
 * Holds the animation clips for one animal type and hides its own renderer as soon as it wakes.
 */
using UnityEngine;
using System.Collections.Generic;

public class HouseAnimalAnimationsContainer : MonoBehaviour 
{
	public AnimalType animalType;
	public List<AnimationClip> animalAnimations = new List<AnimationClip>();

	void Awake()
	{
		renderer.enabled = false;
	}
}
