/*
 * Finds animation clips by animal type among the HouseAnimalAnimationsContainer components on this
 * object and its children.
 */
using UnityEngine;
using System.Collections.Generic;

public class HouseAnimalAnimationsHolder : MonoBehaviour
{
	private List<HouseAnimalAnimationsContainer> animationContainers;

	void Awake()
	{
		animationContainers = new List<HouseAnimalAnimationsContainer>(GetComponentsInChildren<HouseAnimalAnimationsContainer>());
	}

	/// <summary>
	/// Builds the list here if Awake has not run yet. After that the same list is reused, so
	/// containers added later are not seen.
	/// </summary>
	private List<HouseAnimalAnimationsContainer> GetAnimationConteiners()
	{
		if(animationContainers == null)
		{
			animationContainers = new List<HouseAnimalAnimationsContainer>(GetComponentsInChildren<HouseAnimalAnimationsContainer>());
		}
		
		return animationContainers;
	}

	/// <summary>
	/// Returns the first container whose type matches, or null when none does. Later containers
	/// with the same type are never reached.
	/// </summary>
	private HouseAnimalAnimationsContainer FindAnimationContainerForAnimal(AnimalType animalType)
	{
		HouseAnimalAnimationsContainer animationContainer = 
			GetAnimationConteiners().Find(container =>
			{
				return container.animalType == animalType;
			});

		return animationContainer;
	}

	/// <summary>
	/// Returns a new list with the matching container's non-null clips, or an empty list when no
	/// container matches. Example: clips [A, null, B] give [A, B].
	/// </summary>
	public List<AnimationClip> GetAnimationsForAnimal(AnimalType animalType)
	{
		List<AnimationClip> animations = new List<AnimationClip>(); 

		HouseAnimalAnimationsContainer animationContainer =
			FindAnimationContainerForAnimal(animalType);

		if(animationContainer)
		{
			animations = animationContainer.animalAnimations.FindAll(
				(clip) => 
				{ 
					return clip != null; 
				});
		}

		return animations;
	}
}
