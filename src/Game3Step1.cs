/*
 * Sets up and runs a breakfast feeding step. PrepareStep finds the house animal, gives it
 * breakfast components and animation clips, and attaches it to an animal point. It spawns a bread
 * slice from a prefab and registers this object as listener on the food slots, cup, bowl, slice,
 * sparks and the optional next button. StartStep picks an animal-point animation by animal type
 * and shows the idle pose. The handlers then chain the finish: a finished action shows the next
 * button, pressing it starts the sparks, and the end of the sparks completes the step.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Game3Step1 : MonoBehaviour
{
	private GameStepManager stepManager;

	/// <summary>
	/// Template particle systems in the step; InstantiateChewParticles clones them onto the mouth,
	/// while EnableChewingParticle plays only the first template where it stands.
	/// </summary>
	private ParticleSystem chewingEffect_1;
	private ParticleSystem chewingEffect_2;
	private ParticleSystem chewingEffect_3;

	public Material chewMaterial_1;
	public Material chewMaterial_2;
	public Material chewMaterial_3;

	public Texture[] appleTextures;
	public Texture[] bananaTextures;
	public Texture[] cakeTextures;
	public Texture[] breadTextures;
	public Texture[] muesliTextures;

	private List<BreakfastPutFoodOnSlot> food;

	private BreakfastBowlBehaviour bowl;
	private BreakfastCoffeeCupBehaviour cup;
	private BreakfastBreadSliceBehaviour breadSlice;
	public GameObject breadSlicePrefab;
	private BreakfastAnimalBehaviour animal;
	private BreakfastAnimalPoint animalPoint;
	private HouseAnimalAnimationsHolder animationsHolder;
	private CompleteButton nextButton;
	private AreaSparks areaSparks;

	/// <summary>
	/// Found by name anywhere in the scene; kept disabled until the complete button is pressed.
	/// </summary>
	private GameObject colliderFront;

	private void PrepareStep()
	{
		// Resets this step's animation to its start before anything else is placed.
		AnimationHelper.SetToPercentage(animation, 0.0f);
    	stepManager = UnityObjectHelper.FindObjectByType<GameStepManager> ();
		// animationsHolder must be set before FindAndPrepareHouseAnimal runs, because that method
		// reads the clips from it.
		animationsHolder = UnityObjectHelper.FindObjectByType<HouseAnimalAnimationsHolder>();
		animal = FindAndPrepareHouseAnimal();
		animal.AddEventListener(gameObject);
		animalPoint = GetComponentInChildren<BreakfastAnimalPoint>();
		animalPoint.AttachAnimal(animal);

		food = new List<BreakfastPutFoodOnSlot>(UnityObjectHelper.FindObjectsByTypeAsList<BreakfastPutFoodOnSlot>());
		food.ForEach(item => item.AddEventListener(gameObject));

		cup = GetComponentInChildren<BreakfastCoffeeCupBehaviour> ();
		cup.AddEventListener (gameObject);
		bowl = GetComponentInChildren<BreakfastBowlBehaviour> ();
		bowl.AddEventListener (gameObject);

		// Spawns the first slice as a child, so the GetComponentInChildren call right after it
		// finds a slice.
		RespawnBreadSlice ();
		breadSlice = GetComponentInChildren<BreakfastBreadSliceBehaviour> ();
		breadSlice.AddEventListener(gameObject);
		areaSparks = GetComponentInChildren<AreaSparks>();
		areaSparks.AddEventListener(gameObject);
		chewingEffect_1 = transform.FindChild("AnimalChewingEffect_1").GetComponent<ParticleSystem>();
		chewingEffect_2 = transform.FindChild("AnimalChewingEffect_2").GetComponent<ParticleSystem>();
		chewingEffect_3 = transform.FindChild("AnimalChewingEffect_3").GetComponent<ParticleSystem>();
		nextButton = UnityObjectHelper.FindObjectByType<CompleteButton>();

		// The next button is optional; the handlers check for null before using it.
		if(nextButton !=null)
        {
			nextButton.AddEventListener(gameObject);
		}

		colliderFront = GameObject.Find ("ColliderFront");

		colliderFront.collider.enabled = false;
	}

	private void StartStep()
    {
		// Both elephant types get the elephant animation and shrink from the 2x preparation scale
		// to 1.5x. Monkeys get their own animation. Every other type keeps 2x with the
		// small-animal animation.
		if (animal.GetComponent<HouseAnimal> ().animalType.Equals (AnimalType.Elephant)) {
			animation.Play ("elephantAnimalPoint");
			animal.transform.localScale = 1.5f * Vector3.one;
			ShowAnimalIdle ();
		} else if (animal.GetComponent<HouseAnimal> ().animalType.Equals (AnimalType.ElephantFemale)) {
			animation.Play ("elephantAnimalPoint");
			animal.transform.localScale = 1.5f * Vector3.one;
			ShowAnimalIdle ();
		} else if (animal.GetComponent<HouseAnimal> ().animalType.Equals (AnimalType.Monkey)) {
			animation.Play ("monkeyAnimaPoint");
			ShowAnimalIdle ();
		} 
		else {
			animation.Play ("smallAnimalPoint");
			ShowAnimalIdle ();
		}
	}

	private void RotateAnimalTowardsCamera(HouseAnimal animal)
	{
		// Builds a target from the animal's position and the camera's z through
		// Vector3Helper.ModifyZ and turns the animal's forward toward it; normalizing keeps only
		// the direction.
		Vector3 cameraPos = GetComponent<GameStepInfo>().camera.transform.position;
		cameraPos = Vector3Helper.ModifyZ(animal.transform.position, cameraPos.z);
		Vector3 forward = (cameraPos-animal.transform.position).normalized;
		animal.transform.forward = forward;		
	}

	private BreakfastAnimalBehaviour FindAndPrepareHouseAnimal()
	{
		HouseAnimal animal = UnityObjectHelper.FindObjectByType<HouseAnimal>();
		// Elephants are scaled down again to 1.5x in StartStep.
		animal.transform.localScale = 2 * Vector3.one;
		RotateAnimalTowardsCamera(animal);
		List<AnimationClip> clips = animationsHolder.GetAnimationsForAnimal(animal.animalType);
		animal.AddAnimationClips(clips);
		// Components are added at runtime; the returned reference is the BreakfastAnimalBehaviour
		// just added.
		animal.gameObject.AddComponent<BreakfastAnimalBehaviour>();
		animal.GetMouth().gameObject.AddComponent<BreakfastAnimalMouth>();
		
		return animal.GetComponent<BreakfastAnimalBehaviour>();
	}
	
	private void ShowAnimalIdle()
	{
		animal.ShowIdle();
	}

	private void ShowShakeHead()
	{
		// Skips the call while ShakeHead is already playing, so repeated requests do not restart
		// it.
		if(!animal.GetComponentInChildren<HouseAnimal>().IsPlayingAnimation("ShakeHead"))
        {
			animal.ShakeHead();
		}
	}

	void RespawnBreadSlice()
	{
		GameObject breadSliceObj = Instantiate(breadSlicePrefab)as GameObject;
		// Parenting under the step keeps each new slice inside this object's hierarchy.
		breadSliceObj.transform.parent = transform;
		BreakfastBreadSliceBehaviour breadSlice = breadSliceObj.GetComponent<BreakfastBreadSliceBehaviour>();
		breadSlice.FadeInBreadSlice(1.0f);
		breadSlice.AddEventListener(gameObject);
		// Cancels every pending delayed respawn. For example, if DelayBreadSliceSpawnTime ran
		// twice, the first invoke spawns one slice and removes the second.
		CancelInvoke("RespawnBreadSlice");
	}

	void DelayBreadSliceSpawnTime()
	{
		// A new slice appears 2.5 seconds after this call.
		Invoke("RespawnBreadSlice", 2.5f);
	}
	
	private void InstantiateChewParticles()
	{
		GameObject particles_1 = Instantiate(chewingEffect_1.gameObject,chewingEffect_1.transform.position, 
		                               chewingEffect_1.transform.rotation) as GameObject;
		particles_1.GetComponent<ParticleSystem>().Play();
		particles_1.transform.parent = animal.GetComponent<HouseAnimal>().GetMouth();
		// After parenting, a zero local position places each clone exactly at the mouth transform;
		// the same holds for the two clones below.
		particles_1.transform.localPosition = Vector3.zero;

		GameObject particles_2 = Instantiate(chewingEffect_2.gameObject,chewingEffect_2.transform.position, 
		                               chewingEffect_2.transform.rotation) as GameObject;
		particles_2.GetComponent<ParticleSystem>().Play();
		particles_2.transform.parent = animal.GetComponent<HouseAnimal>().GetMouth();
		particles_2.transform.localPosition = Vector3.zero;

		GameObject particles_3 = Instantiate(chewingEffect_3.gameObject,chewingEffect_3.transform.position, 
		                               chewingEffect_3.transform.rotation) as GameObject;
		particles_3.GetComponent<ParticleSystem>().Play();
		particles_3.transform.parent = animal.GetComponent<HouseAnimal>().GetMouth();
		particles_3.transform.localPosition = Vector3.zero;
	}

	private void OnCompleteButtonPressed()
	{
		areaSparks.StartSparks();
		animal.HappyOnce();
		// Re-enables the front collider that PrepareStep turned off.
		colliderFront.collider.enabled = true;
	}
	
	private void OnOneActionFinish()
	{
		if (nextButton!=null) {
			nextButton.ShowButton();
		}
	}
	
	private void OnCompleteGame()
	{
		areaSparks.StartSparks();
	}

	private void OnStopSparks(AreaSparks sparks)
    {
		// The step completes only when the sparks report they have stopped, whether the button or
		// OnCompleteGame started them.
		stepManager.StepComplete();
	}

	private void EnableChewingParticle(BreakfastAnimalBehaviour animal)
	{
		// Plays only the first of the three chewing effect templates, at its own place in the
		// step.
		chewingEffect_1.Play();
	}

	private void DisableChewingParticle(BreakfastAnimalBehaviour animal)
	{
		chewingEffect_1.Stop();
	}
}
