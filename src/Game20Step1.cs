/*
 * Runs the set-the-clock step. PrepareStep finds the house animal and gives it a
 * SetClockAnimalBehaviour. It parents the animal to the point of its type, enables the cover stop
 * of that type, and registers this object as listener of the hour pointer and the alarm clock's
 * sparks. StartStep needs PrepareStep to have run first, since it uses the animal. It shows the
 * animal sleeping idle and, half a second later, spawns the thinking clouds that pick the target
 * hour. A correct hour starts the sparks and puts the animal to sleep; when the sparks stop, the
 * step manager is told the step is complete.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Game20Step1 : DispatchingMonoBehaviour {

	private GameStepManager stepManager;
	private SetClockThinkingBubbles thinkingClouds;
	private SetClockHourPointer hourPointer;
	private SetClockAnimalBehaviour animal;
	private List<SetClockAnimalPoint> animalPoint;
	private HouseAnimalAnimationsHolder animationsHolder;
	private AreaSparks areaSparks;
	private List<SetClockAnimalCoverStop> animalCoverStop;
	/// <summary>
	/// Set by the SetIsFinishedToTrue message, which the hour pointer dispatches right after
	/// OnSettingCorrectTime. So the first correct setting still runs that handler, and any later
	/// one does nothing.
	/// </summary>
	private bool isFinished;
	private GameObject frontCollider;

    void PrepareStep() {
		stepManager = UnityObjectHelper.FindObjectByType<GameStepManager>();
		animationsHolder = UnityObjectHelper.FindObjectByType<HouseAnimalAnimationsHolder>();
		
		//Should find all animal points and animal
		animal = FindAndPrepareHouseAnimal();
		// Poses the animal at the very start of Sleep_idle before the step begins.
		animal.GetComponent<HouseAnimal>().SetAnimationToPercentage("Sleep_idle", 0);
		
		animalPoint = new List<SetClockAnimalPoint>(UnityObjectHelper.FindObjectsByTypeAsList<SetClockAnimalPoint>());
		CheckAnimalPoint();
		
		//should rotate the animal
		SetRotation();
		
		//should find animalCoverStop
		animalCoverStop = new List<SetClockAnimalCoverStop>(UnityObjectHelper.FindObjectsByTypeAsList<SetClockAnimalCoverStop>());
		CheckCoverStop();
		
		thinkingClouds = GetComponentInChildren<SetClockThinkingBubbles>();
		
		hourPointer = GetComponentInChildren<SetClockHourPointer>();
		hourPointer.AddEventListener (this.gameObject);
		
		areaSparks = GameObject.Find("AlarmClock").GetComponentInChildren<AreaSparks>();
		areaSparks.AddEventListener(this.gameObject);
	    
		frontCollider = GameObject.Find("FrontCollider");
		// Kept off until the correct time is set, when OnSettingCorrectTime turns it back on.
		frontCollider.collider.enabled = false;
    }

    void StartStep() {
		animal.ShowSleepIdle();
		Invoke("SpawnThinkingClouds", 0.5f);
    }

    /// <summary>
    /// Scales the animal to 1.5 and clears its rotation. It then loads the clips this animal type
    /// needs and adds the step behaviour to the same object, so the returned component sits on the
    /// animal itself.
    /// </summary>
    private SetClockAnimalBehaviour FindAndPrepareHouseAnimal() {
		HouseAnimal animal = UnityObjectHelper.FindObjectByType<HouseAnimal>();
		animal.transform.localScale = 1.5f * Vector3.one;
		animal.transform.localRotation = Quaternion.identity;
		List<AnimationClip> animationClips = animationsHolder.GetAnimationsForAnimal(animal.animalType);
		animal.AddAnimationClips(animationClips);
		animal.gameObject.AddComponent<SetClockAnimalBehaviour>();
		SetClockAnimalBehaviour animalBehaviour = animal.GetComponent<SetClockAnimalBehaviour>();
		
		return animalBehaviour;
	}

	/// <summary>
	/// List.Find yields null when no point has the animal's type, so the scene must hold a point
	/// matching every animal this step can meet.
	/// </summary>
	private void CheckAnimalPoint() {
		AnimalType type = animal.GetComponent<HouseAnimal>().animalType;
		SetClockAnimalPoint matchingPoint = animalPoint.Find(delegate(SetClockAnimalPoint point) {
			return point.type.Equals(type);
		});

		matchingPoint.AttachAnimal(animal);
	}

	/// <summary>
	/// Only the cover stop whose type matches the current animal gets its collider enabled; the
	/// others keep whatever state the scene gives them.
	/// </summary>
	private void CheckCoverStop() {
		AnimalType type = animal.GetComponent<HouseAnimal>().animalType;
		SetClockAnimalCoverStop matchingCover = animalCoverStop.Find(delegate(SetClockAnimalCoverStop cover) {
			return cover.type.Equals(type);
		});
		matchingCover.collider.enabled = true;
	}

	private void SetRotation() {
		animal.transform.localRotation = Quaternion.identity;
	}
	
	private void SpawnThinkingClouds() {
		thinkingClouds.AnimateThinkingClouds();
	}

	void OnSettingCorrectTime () {
		if (!isFinished) {
			areaSparks.StartSparks();
			animal.ShowSleep();
			frontCollider.collider.enabled = true;
		}
	}
	
	void OnStopSparks (AreaSparks sparks) {
		stepManager.StepComplete();
	}

	void SetIsFinishedToTrue () {
		isFinished = true;
	}
}
