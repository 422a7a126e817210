/*
 * Runs the grocery categorizing step. PrepareStep scales the scene's house animal, turns it toward
 * the camera, gives it its animation clips and a CategorizeAnimalScript, attaches it to the animal
 * point and subscribes to the bag manager. StartStep opens all doors and subscribes to the big
 * area sparks. StageCleared needs StartStep to have run first, because it uses areaSparks; when
 * the sparks stop, OnStopSparks completes the step through gm. mainCamera also serves as the drag
 * camera for grocery items.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Game6Step1 : DispatchingMonoBehaviour {
	private AreaSparks areaSparks;

	private GameStepManager gm;
	public Camera mainCamera;

	private HouseAnimalAnimationsHolder animationsHolder;
	private CategorizeAnimalScript animal;
	private CategorizeAnimalPoint animalPoint;

	private void PrepareStep () {
		// Must be set before FindAndPrepareHouseAnimal, which reads the animation clips from it.
		animationsHolder = UnityObjectHelper.FindObjectByType<HouseAnimalAnimationsHolder>();

		animal = FindAndPrepareHouseAnimal();
		animal.AddEventListener(gameObject);

		animalPoint = GetComponentInChildren<CategorizeAnimalPoint>();
		animalPoint.AttachAnimal(animal);

		CategorizeBagManager bagManager = UnityObjectHelper.FindObjectByType<CategorizeBagManager>();
		bagManager.AddEventListener(gameObject);
		bagManager.SetAnimal();
	}
	
	private void StartStep() {
		List<CategorizeDoorScript> doors = new List<CategorizeDoorScript>(UnityObjectHelper.FindObjectsByTypeAsList<CategorizeDoorScript>());
		doors.ForEach((CategorizeDoorScript door) => {
			door.OpenDoor();
		});

		gm = UnityObjectHelper.FindObjectByType<GameStepManager>();
		areaSparks = transform.FindChild("BigAreaSparks").GetComponent<AreaSparks>();
		areaSparks.AddEventListener(gameObject);
	}

	private void RotateAnimalTowardsCamera(HouseAnimal animal) {
		Vector3 cameraPosition = GetComponent<GameStepInfo>().camera.transform.position;
		cameraPosition = Vector3Helper.ModifyZ(animal.transform.position, cameraPosition.z);
		// The animal's forward axis is pointed from the animal toward the adjusted camera point.
		Vector3 dir = (cameraPosition - animal.transform.position).normalized;
		animal.transform.forward = dir;
	}

	private CategorizeAnimalScript FindAndPrepareHouseAnimal() {
		HouseAnimal houseAnimal = UnityObjectHelper.FindObjectByType<HouseAnimal>();
		ScaleAnimal(houseAnimal);
		// The animal's collider is turned off for this step.
		houseAnimal.collider.enabled = false;
		RotateAnimalTowardsCamera(houseAnimal);
		List<AnimationClip> animationList = animationsHolder.GetAnimationsForAnimal(houseAnimal.animalType);
		houseAnimal.AddAnimationClips(animationList);
		houseAnimal.gameObject.AddComponent<CategorizeAnimalScript>();
		// Returns the component added on the line above.
		return houseAnimal.GetComponent<CategorizeAnimalScript>();
	}

	private void ScaleAnimal(HouseAnimal animal) {
		// Elephants keep scale 1; every other animal is enlarged to 1.5.
		if(animal.animalType.Equals(AnimalType.Elephant) || animal.animalType.Equals(AnimalType.ElephantFemale)) {
			animal.transform.localScale = 1f * Vector3.one;
		} else {
			animal.transform.localScale = 1.5f * Vector3.one;
		}
	}

	private void CompleteStep() {
		gm.StepComplete();
		Debug.Log ("Step Completed");
	}

	private void StageCleared() {
		areaSparks.StartSparks();
		animal.ShowFinalHappy();
	}

	private void OnStopSparks(AreaSparks areaSparks) {
		CompleteStep();
	}
}
